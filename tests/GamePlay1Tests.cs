/*
 * Plays the game end to end: each test opens a Play, drives it with typed commands through Do, and
 * checks the text dump from Show, the log, and the game's singletons. A second Play built from the
 * first one's Save folder and Server stands for the next launch, so saved data and the server
 * account carry over between them. Label, Sec and Flies parse the dump, while Until and SprayUntil
 * advance frames in fixed steps until a text or condition appears or a frame budget runs out.
 * Static switches on the billing bridge and the ad classes are changed only inside try/finally and
 * set back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The game's jobs G1-G14, played from the start with typed commands.
public class GamePlay1Tests
{
    // First run: Start opens the tutorial over the paused run; three pages close it and play goes on.
    static void Begin(Play p) => p.Do("click Start", "click HelpNext", "click HelpNext", "click HelpNext");

    /// <summary>
    /// Takes the line indented by two spaces as "name: value" and returns the value with trailing
    /// spaces or a carriage return trimmed; the dot stops at the newline, so only that line is
    /// read, and Regex.Escape makes names with brackets match literally. Null means the label is
    /// not on screen, which G13 asserts for a bought skin's cost; "\n  Coins: 120\n" gives "120".
    /// </summary>
    static string Label(string show, string name)
    {
        Match m = Regex.Match(show, "\n  " + Regex.Escape(name) + ": (.*)");
        return m.Success ? m.Groups[1].Value.TrimEnd() : null;
    }

    // "MM : SS : CC" in seconds.
    static float Sec(string time)
    {
        // "01 : 02 : 50" splits into 1, 2 and 50, giving 60 + 2 + 0.5 = 62.5 seconds.
        string[] t = time.Split(" : ");
        return int.Parse(t[0]) * 60 + int.Parse(t[1]) + int.Parse(t[2]) / 100f;
    }

    /// <summary>
    /// Reads the count from the dump's "flies: N alive" text, so "flies: 2 alive" gives 2.
    /// </summary>
    static int Flies(string show) => int.Parse(Regex.Match(show, @"flies: (\d+) alive").Groups[1].Value);

    // Runs frames until `show` holds the text; returns the last `show`.
    static string Until(Play p, string text, int maxFrames)
    {
        string s = p.Show();
        // The text is checked before any frame runs, so a dump that already holds it comes back at
        // once; otherwise frames pass ten at a time, so maxFrames 90 allows nine steps, 90 frames
        // in all. The last dump is returned whether or not the text turned up, and the caller's
        // assertions decide.
        for (int f = 0; !s.Contains(text) && f < maxFrames; f += 10)
        {
            p.Do("frames 10");
            s = p.Show();
        }
        return s;
    }

    // Holds a finger on the fire pad and drags the aim onto the first fly that `show` lists, run
    // after run, until done(show); lifts the finger and returns the last `show`.
    static string SprayUntil(Play p, Func<string, bool> done, int maxFrames)
    {
        string s = p.Show();
        for (int f = 0; s.Contains("Logo") && f < 150; f += 10)
        {
            p.Do("frames 10"); // a touch on the logo would only hide it
            s = p.Show();
        }
        // The press at (400, 100) lands on the fire pad and stays held for the whole loop; the aim
        // offsets below are added to this point.
        p.Do("touch down 400 100");
        for (int f = 0; !done(s) && f < maxFrames; f += 2)
        {
            // Each two-frame step reads the first signed "aim: drag (x, y)" offset and moves the
            // finger to 400 + x, 100 + y, so drag (-30, 45) moves it to (370, 145).
            Match m = Regex.Match(s, @"aim: drag \((-?\d+), (-?\d+)\)");
            // Checked before the drag so that step restarts instead of moving; the frame budget
            // keeps counting across runs.
            if (s.Contains("state: paused, round over"))
            {
                p.Do("touch up", "click CloseRevive", "click Restart", "touch down 400 100"); // a fly got through first: next run
            }
            else if (m.Success)
            {
                p.Do("touch move " + (400 + int.Parse(m.Groups[1].Value)) + " " + (100 + int.Parse(m.Groups[2].Value)));
            }
            p.Do("frames 2");
            s = p.Show();
        }
        p.Do("touch up");
        return s;
    }

    // A coin pack paid for: the billing bridge answers paid for this purchase only.
    internal static void PaidPack(Play p, string pack)
    {
        // The finally puts the answer back to "0" even if a click throws, so later tests, G14
        // among them, meet the unpaid default.
        AndroidJavaObject.billingAnswer = "1";
        try { p.Do("click CoinTab", "click " + pack, "click PropTab"); }
        finally { AndroidJavaObject.billingAnswer = "0"; }
    }

    /// <summary>
    /// Scans the whole log so far, so an exception logged at any point in the run fails the test.
    /// </summary>
    static void AssertNoException(Play p) => Assert.DoesNotContain("[Exception]", p.Log.ToString());

    [Fact]
    public void G1_StartCopiesDataSetsUpSdksSignsUpThenLogsInAndAsksOwnRank()
    {
        using var p = new Play();
        foreach (string file in new[] { "Prop.bytes", "Iap.bytes", "User.bytes" })
        {
            Assert.True(File.Exists(Path.Combine(p.Save, file)), file);
        }
        foreach (string sdk in new[] { "TalkingData OnStart", "Vungle.init", "Admob.showBannerRelative", "UnityAds.Initialize" })
        {
            Assert.Contains(sdk, p.Log.ToString());
        }
        Assert.StartsWith("screens: Logo StartPanel MainMenuPanel", p.Show());
        Assert.Single(p.Server.Users);
        // A second Play on the same save folder and server stands for the next launch; the server
        // must still hold one account, matched by id, and the rank asked for comes back as "1".
        using (var again = new Play(p.Save, p.Server))
        {
            Assert.Single(p.Server.Users); // the saved account logs in, no second sign-up
            Assert.Equal(p.Server.Users[0].Id.ToString(), UserData.getUserData().getUserID());
            Assert.Equal("1", UserData.getUserData().getRankNum());
            AssertNoException(again);
        }
        AssertNoException(p);
    }

    [Fact]
    public void G2_StartShowsGamePanelRunsTimerSpawnsFliesOpensMission()
    {
        using var p = new Play();
        Begin(p);
        string s = p.Show();
        Assert.Contains("GamePanel", s);
        Assert.Contains("state: playing", s);
        // Finds the fire pad as the Z3Input under the UI root and checks that its renderer is
        // drawn once play starts.
        Assert.True(Z3UI.singleton.gameObject.GetComponentInChildren<Z3Input>().GetComponent<Renderer>().enabled); // the fire pad
        p.Do("frames 45");
        s = p.Show();
        Assert.StartsWith("00 : 01 : ", Label(s, "TimeLabel"));
        Assert.InRange(Flies(s), 1, 2);
        Assert.Contains("TalkingData OnBegin: 1", p.Log.ToString());
        AssertNoException(p);
    }

    [Fact]
    public void G3_DragOnFirePadSpraysAimsSwaysCameraRaisesVolumeUsesWater()
    {
        using var p = new Play();
        Begin(p);
        p.Do("frames 90");
        MyActor me = MyActor.singleton;
        ParticleEmitter water = ((MyActor1)me).bullet.GetComponent<ParticleEmitter>();
        AudioSource sound = me.bulletSound.GetComponent<AudioSource>();
        Transform cam = Camera.main.transform.parent;
        // Camera pitch and the water left are read before the drag, so the assertions below
        // measure what 30 frames of spraying changed.
        float cameraY = cam.forward.y, left = me.water;
        p.Do("touch down 400 100", "touch move 400 300", "frames 30");
        Assert.True(water.particleCount > 0);
        Assert.True(water.particles.Average(q => q.velocity.normalized.y) > 0.5f); // aimed up
        Assert.True(cam.forward.y > cameraY + 0.05f);
        Assert.True(sound.volume > 0.6f); // louder than level spraying (0.5)
        Assert.True(left - me.water > 1.8f); // 2 a second while firing, idle 0.5
        p.Do("touch up", "frames 45");
        Assert.True(Vector3.Angle(water.transform.forward, me.transform.forward) < 5); // aim eased back
        AssertNoException(p);
    }

    [Fact]
    public void G4_HitFliesTearPartsKillAndScoreCombos()
    {
        using var p = new Play();
        Begin(p);
        bool hits = false, score = false, dead = false;
        // Each flag latches with |= once its sign shows in any dump, because hit labels, score
        // popups and death effects come and go; the single & evaluates all three every step, where
        // && would stop updating the later flags while an earlier one is false. The condition
        // holds once all three have been seen, not necessarily in the same frame.
        SprayUntil(p, s => (hits |= Regex.IsMatch(s, @"hitsNum \(3D\): \d+ Hits"))
            & (score |= Regex.IsMatch(s, @"hitScoreText\(Clone\) \(3D\): \+\d+"))
            & (dead |= GameObject.Find("deadEffect(Clone)") != null // a fly dies and falls apart
                && App.singleton.temp.Cast<Transform>().Any(t => t.name == "head")), 1500);
        Assert.True(hits);
        Assert.True(score);
        Assert.True(dead);
        AssertNoException(p);
    }

    [Fact]
    public void G5_FliesSpawnWanderWarnAndDiveAtTheTarget()
    {
        using var p = new Play();
        Begin(p);
        p.Do("frames 40");
        string s = p.Show();
        Assert.InRange(Flies(s), 1, 2);
        Transform fly = EnemyCreator.singleton.enemyRoot.GetChild(0);
        Vector3 at = fly.position;
        p.Do("frames 30");
        Assert.True(Vector3.Distance(at, fly.position) > 0.5f);
        Transform warned = null;
        // Searches up to 1800 frames, five at a time, for a fly carrying a fly2CommodeEffect
        // child, then expects its BiaoQing child and the flyWarning clip.
        for (int f = 0; f < 1800 && warned == null; f += 5)
        {
            if (p.Show().Contains("round over"))
            {
                p.Do("frames 60", "click CloseRevive", "click Restart"); // a fly whose time is up can touch the target before its warning
            }
            p.Do("frames 5");
            warned = EnemyCreator.singleton.enemyRoot.Cast<Transform>().FirstOrDefault(t => t.Find("fly2CommodeEffect") != null);
        }
        Assert.NotNull(warned);
        Assert.NotNull(warned.Find("BiaoQing"));
        Assert.Equal("flyWarning", warned.GetComponent<AudioSource>().clip.name);
        s = Until(p, "round over", 600);
        Assert.Contains("round over", s);
        AssertNoException(p);
    }

    [Fact]
    public void G5_FliesSpawnedBetweenTheLastTwoTimeLevelsGetSpeedsBetweenTheirs()
    {
        using var p = new Play();
        Begin(p);
        MyActor.singleton.timer = 180; // halfway from the level at 120 s (speed 6) to the last, at 240 s (speed 7)
        for (int f = 0; EnemyCreator.singleton.enemyRoot.childCount == 0 && f < 60; f++) p.Do("frames 1");
        // The expected speed uses the timer as it stands after the wait, so frames run past 180 s
        // still count, and a precision of 2 decimal places absorbs float rounding.
        Assert.Equal(6 + (MyActor.singleton.timer - 120) / 120, EnemyCreator.singleton.enemyRoot.GetComponentInChildren<Z3Actor>().maxVel, 2);
    }

    [Fact]
    public void G6_KillsChargeDoubleAndStar_DoubleDoublesDamageFor10s_StarKillsAll()
    {
        // A first Play does the shopping: a paid Coins4 pack funds ten clicks each of
        // UpgradeDouble and UpgradeStar, and the run then starts in a second Play on the same save
        // and server so that those levels apply.
        using var shop = new Play();
        shop.Do("click Shop");
        PaidPack(shop, "Coins4");
        for (int i = 0; i < 10; i++)
        {
            shop.Do("click UpgradeDouble", "click UpgradeStar"); // top levels: each kill charges half
        }
        using var p = new Play(shop.Save, shop.Server);
        Begin(p);
        int hurt = MyActor.singleton.hurt;
        Assert.Contains("Pause Star(off) Double(off)", p.Show());
        // Both buttons show "(off)" until charged; " Star Double" followed by a space or newline
        // matches only once neither carries the suffix.
        string s = SprayUntil(p, t => Regex.IsMatch(t, @" Star Double[ \n]"), 1800);
        for (int f = 0; Flies(s) == 0 && f < 600; f += 5)
        {
            p.Do("frames 5");
            s = p.Show();
        }
        Assert.Matches(@" Star Double[ \n]", s);
        // Names of the flies alive before Star, taken from the dump's "  enemyN at" lines.
        var alive = Regex.Matches(s, @"\n  (enemy\d+) at").Select(m => m.Groups[1].Value).ToList();
        Assert.NotEmpty(alive);
        p.Do("click Double");
        Assert.Equal(hurt * 2, MyActor.singleton.hurt);
        Assert.Equal("waterDouble", GameUI.singleton.m_fireMaterial.mainTexture.name);
        p.Do("click Star", "frames 31");
        s = p.Show();
        Assert.DoesNotContain(alive, n => s.Contains(n + " at"));
        // Double was pressed 31 + 180 = 211 frames ago and still doubles damage; 90 frames later,
        // at 301, it has ended and the fire texture is water again.
        p.Do("frames 180");
        Assert.Equal(hurt * 2, MyActor.singleton.hurt);
        p.Do("frames 90");
        Assert.Equal(hurt, MyActor.singleton.hurt);
        Assert.Equal("water", GameUI.singleton.m_fireMaterial.mainTexture.name);
        AssertNoException(p);
    }

    [Fact]
    public void G6_DoublePressedAgainWhileItRunsOnlyPushesItsEndBack()
    {
        using var p = new Play();
        Begin(p);
        int hurt = MyActor.singleton.hurt;
        for (int press = 0; press < 2; press++)
        {
            while (!GameUI.singleton.m_DoublePropItem.m_Button.isEnabled) GameUI.singleton.propTimeAdd(); // as kills charge it
            p.Do("click Double", "frames 60");
        }
        Assert.Equal(hurt * 2, MyActor.singleton.hurt);
        // The second press came 60 frames after the first, so here the count is 60 + 230 = 290
        // frames after the second press (350 after the first) and damage is still doubled; at 310
        // it is back. A press while Double runs therefore restarts its window from the second
        // press rather than adding a whole second period.
        p.Do("frames 230");
        Assert.Equal(hurt * 2, MyActor.singleton.hurt); // until 10 s from the second press
        p.Do("frames 20");
        Assert.Equal(hurt, MyActor.singleton.hurt);
        AssertNoException(p);
    }

    [Fact]
    public void G7_FlyAtTargetEndsRound_ResultScreenPaysAndSavesCoinsAndBestTime()
    {
        // Both ad sources report not ready, so the round ends straight on the result screen; the
        // finally sets them back to true for other tests.
        Vungle.adReady = Advertisement.adReady = false; // no revive offer
        try
        {
            using var p = new Play();
            Begin(p);
            SprayUntil(p, s => Regex.IsMatch(s, @"hitScoreText\(Clone\) \(3D\): \+\d+"), 1800); // a combo scored
            string s = Until(p, "GameOverPanel", 1500);
            Assert.Contains("state: paused, round over", s);
            int coins = int.Parse(Label(s, "CoinsEarned"));
            Assert.True(coins > 0);
            Assert.Equal(coins.ToString(), Label(s, "Coins"));
            float time = Sec(Label(s, "Time")), best = Sec(Label(s, "BestTime"));
            Assert.True(time > 9 && best > time - 0.02f); // hundredths may round apart
            Assert.Contains("TalkingData OnFailed: 1, eatshift", p.Log.ToString());
            Assert.Contains("Admob.showInterstitial", p.Log.ToString());
            AssertNoException(p);
            // Reopening checks that the coins and best time were saved and that the server holds
            // the same score.
            using var again = new Play(p.Save, p.Server);
            Assert.Equal(coins.ToString(), UserData.getUserData().getMoney());
            Assert.InRange(Sec(UserData.getUserData().getScoreTime()), best - 0.02f, best + 0.02f);
            Assert.Equal(UserData.getUserData().getScore(), p.Server.Users[0].Score.ToString());
        }
        finally
        {
            Vungle.adReady = Advertisement.adReady = true;
        }
    }

    [Fact]
    public void G8_ReviveByAdOnceKeepsTime_DeclineShowsResult()
    {
        using var p = new Play();
        Begin(p);
        string s = Until(p, "RevivePanel", 1500);
        Assert.Contains("state: paused, round over", s);
        p.Do("click ReviveAd", "frames 1");
        s = p.Show();
        Assert.Contains("GamePanel", s);
        Assert.Contains("state: playing", s);
        Assert.True(Sec(Label(s, "TimeLabel")) > 9); // the run's time goes on
        s = Until(p, "round over", 1500);
        // After the revived run ends, 90 frames pass without a second offer and the result screen
        // comes instead.
        s = Until(p, "GameOverPanel", 90); // no second offer in this run
        Assert.DoesNotContain("RevivePanel", s);
        // Restart begins a fresh run, which gets its own offer; declining it with CloseRevive
        // shows the result with a Time label.
        p.Do("click Restart");
        s = Until(p, "RevivePanel", 1500);
        p.Do("click CloseRevive");
        s = p.Show();
        Assert.Contains("GameOverPanel", s);
        Assert.NotNull(Label(s, "Time"));
        AssertNoException(p);
    }

    [Fact]
    public void G9_PauseAndResume_SuspendPausesReturnResumes()
    {
        using var p = new Play();
        Begin(p);
        p.Do("frames 30", "click Pause");
        string s = p.Show();
        Assert.Contains("PausePanel", s);
        Assert.Contains("state: paused", s);
        // Of the 90 frames since play began, only the 60 outside the pause advance the clock,
        // which is why the next check expects two seconds.
        p.Do("frames 30", "click Resume", "frames 30");
        s = p.Show();
        Assert.Contains("GamePanel", s);
        Assert.Contains("state: playing", s);
        Assert.StartsWith("00 : 02 : ", Label(s, "TimeLabel")); // frozen while paused
        // A suspend pauses on its own; return resumes it, and 30 more frames make 90 played, read
        // as three seconds.
        p.Do("suspend", "frames 30");
        Assert.Contains("state: paused", p.Show());
        p.Do("return", "frames 30");
        s = p.Show();
        Assert.Contains("state: playing", s);
        Assert.StartsWith("00 : 03 : ", Label(s, "TimeLabel"));
        AssertNoException(p);
    }

    [Fact]
    public void G9_APauseThePlayerChoseStaysAPauseAcrossASuspend()
    {
        using var p = new Play();
        Begin(p);
        // Suspend and return arrive while the player's own pause is up; return must not resume
        // play, so the pause panel stays until Resume.
        p.Do("frames 30", "click Pause", "suspend", "return", "frames 30");
        string s = p.Show();
        Assert.Contains("PausePanel", s);
        Assert.Contains("state: paused", s);
        p.Do("click Resume");
        Assert.Contains("state: playing", p.Show());
        AssertNoException(p);
    }

    [Fact]
    public void G10_RestartBeginsANewRun_MenuEndsIt()
    {
        using var p = new Play();
        Begin(p);
        // Restart from the pause menu clears the flies and sets the clock to zero at once, with no
        // frame run.
        p.Do("frames 90", "click Pause", "click Restart");
        string s = p.Show();
        Assert.Contains("GamePanel", s);
        Assert.Contains("state: playing", s);
        Assert.Equal(0, Flies(s));
        Assert.StartsWith("00 : 00 : ", Label(s, "TimeLabel"));
        Assert.Contains("TalkingData OnBegin: 11", p.Log.ToString());
        p.Do("frames 60", "click Pause", "click Menu");
        s = p.Show();
        Assert.Contains("StartPanel", s);
        Assert.Contains("state: menu", s);
        Assert.Equal(0, Flies(s));
        AssertNoException(p);
    }

    [Fact]
    public void G11_HelpPagesThroughAndCloses_TutorialOnlyOnFirstRun()
    {
        using var p = new Play();
        p.Do("click Help");
        Assert.Contains("HelpPanel", p.Show());
        Texture page() => GameUI.singleton.m_HelpTexture.mainTexture;
        Assert.Equal("help0", page().name);
        p.Do("click HelpNext");
        Assert.Equal("help1", page().name);
        p.Do("click HelpNext", "click HelpNext");
        Assert.Contains("StartPanel", p.Show());
        // On the first run Start brings up the tutorial and holds play paused.
        p.Do("click Start");
        string s = p.Show();
        Assert.Contains("HelpPanel", s);
        Assert.Contains("state: paused", s);
        using var again = new Play(p.Save, p.Server);
        again.Do("click Start", "frames 2");
        s = again.Show();
        Assert.Contains("GamePanel", s);
        Assert.Contains("state: playing", s);
        AssertNoException(again);
    }

    [Fact]
    public void G12_ShopUpgrades_MoneyNotEnough_LevelMax_AppliedAtNextStart()
    {
        using var p = new Play();
        int hurt = MyActor.singleton.hurt;
        p.Do("click Shop", "click UpgradeAttack");
        Assert.Equal("Money Not Enough", Label(p.Show(), "Message"));
        PaidPack(p, "Coins4");
        for (int i = 0; i < 10; i++)
        {
            p.Do("click UpgradeAttack");
        }
        p.Do("click UpgradeDouble", "click UpgradeStar");
        string s = p.Show();
        Assert.Equal("10", Label(s, "AttackLevel"));
        Assert.Equal("Level Max", Label(s, "Message2"));
        // At level 10 attack shows Level Max, and its upgrade button leaves the dump.
        Assert.DoesNotContain("UpgradeAttack", s);
        Assert.Equal("1", Label(s, "DoubleLevel"));
        Assert.Equal("1", Label(s, "StarLevel"));
        Assert.Equal("200", Label(s, "StarCost"));
        Assert.Equal((30000 - 14300 - 200).ToString(), Label(s, "ShopCoins"));
        AssertNoException(p);
        // In the next launch the top attack level doubles the base damage read at the start of the
        // first launch.
        using var again = new Play(p.Save, p.Server);
        Assert.Equal(hurt * 2, MyActor.singleton.hurt); // the top attack bonus, +100%
        again.Do("click Shop");
        Assert.Equal("10", Label(again.Show(), "AttackLevel"));
    }

    [Fact]
    public void G13_SkinBoughtWithCoinsThenSwitchedOffAndOn_ToiletWearsIt()
    {
        using var p = new Play();
        p.Do("click Shop");
        PaidPack(p, "Coins1");
        p.Do("click Skin1");
        string s = p.Show();
        Assert.Equal("500", Label(s, "ShopCoins"));
        Assert.Null(Label(s, "Skin1Cost"));
        UITexture skin1 = GameObject.Find("Skin1").GetComponent<UITexture>();
        Assert.Equal("skinOn", skin1.mainTexture.name);
        // Clicking an owned skin switches it off and on without charging, as the unchanged 500
        // shows.
        p.Do("click Skin1");
        Assert.Equal("skinOff", skin1.mainTexture.name);
        Assert.Equal("500", Label(p.Show(), "ShopCoins"));
        p.Do("click Skin1", "click Menu");
        Begin(p);
        Assert.Equal("closestool1", Zoo3.singleton.closestool.m_Mesh.material.mainTexture.name);
        AssertNoException(p);
        using var again = new Play(p.Save, p.Server);
        Assert.Equal("1_10", UserData.getUserData().getClosestool());
    }

    [Fact]
    public void G14_CoinPackGoesToBillingWhichAnswersUnpaid_CoinsUnchanged()
    {
        using var p = new Play();
        // With the billing answer left at "0", the pack request and charge request are logged but
        // no coins arrive, either on screen or in saved data.
        p.Do("click Shop", "click CoinTab", "click Coins2");
        string log = p.Log.ToString();
        Assert.Contains("Android buyGoods(2%coin_pack_2)", log);
        Assert.Contains("TalkingData OnChargeRequest", log);
        Assert.Contains("BuyOver!!!", log);
        Assert.Equal("0", Label(p.Show(), "ShopCoins"));
        Assert.Equal("0", UserData.getUserData().getMoney());
        AssertNoException(p);
    }
}
