/*
 * Drives the whole game through typed commands such as click, frames, scroll, tap and type, and
 * checks its screens, labels, log lines and save files. G2 holds the shared steps. Until advances
 * one frame at a time until a condition holds, Settle waits for the static request queue to drain,
 * and the readers parse the text of `show`, whose first line lists the open screens. A test either
 * passes its own GameServer to Play or lets Play start one. Static state such as Vungle.adReady
 * and the Facebook test sign-in is seen by every test, so it is put back in a finally block or
 * cleared by Play's Dispose.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Steps and readings shared by the game tests G15-G28 and the network rule tests.
static class G2
{
    // Runs frames one at a time until done holds, at most max. A frame lets 2 ms of real time pass
    // while a request waits, and a cold first answer can take a few hundred frames.
    public static bool Until(Play p, Func<bool> done, int max = 900)
    {
        // The condition is checked before each frame, so when it already holds no frame runs at
        // all, and at most max frames pass.
        for (int i = 0; i < max && !done(); i++) p.Do("frames 1");
        // The condition is checked once more after the loop, so a condition that first holds on
        // the last allowed frame still counts as met.
        return done();
    }

    // Frames until the game's request queue is empty, as the start does while the game comes up.
    public static void Settle(Play p) => Until(p, () => NetWorkController.httpResponseList.Count == 0);

    /// <summary>
    /// This is a plain substring match over the whole screen text, which is why callers end cell
    /// names with a colon: "GlobalCell_20:" does not match "GlobalCell_200:".
    /// </summary>
    public static bool Shows(Play p, string text) => p.Show().Contains(text);

    // The screens line of `show`.
    public static string Screens(Play p) => p.Show().Split('\n')[0];

    // A label's text as `show` prints it ("  Name: text").
    public static string Label(Play p, string name) =>
        p.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);

    // Log lines that end with text.
    public static int Lines(Play p, string text) => p.Log.ToString().Split('\n').Count(l => l.TrimEnd().EndsWith(text));

    // Coins as the shop shows them; back to the start menu afterwards.
    public static string Coins(Play p)
    {
        p.Do("click Shop");
        // Label returns null when the shop shows no such line, so a caller comparing the result
        // with "0" fails rather than throws.
        string coins = Label(p, "ShopCoins");
        // Going back to Menu leaves the caller on the start menu, where its next clicks expect to
        // be.
        p.Do("click Menu");
        return coins;
    }

    // A server that has stopped: its address refuses connections until a new GameServer takes the port.
    public static GameServer Gone(out int port)
    {
        // A server is started only to claim a free port, and then stopped.
        var gone = new GameServer();
        // The port is read before Dispose so that a test can later bring the same address back
        // with new GameServer(port).
        port = new Uri(gone.Url).Port;
        gone.Dispose();
        // The stopped server is returned only for its Url, which Play hands to Game.Start, so the
        // game talks to an address that refuses connections.
        return gone;
    }

    /// <summary>
    /// Player i gets Id 100+i, sid "s"+i, name "p"+two digits and score 5,000,000 − i·1000, so rank
    /// follows i: p01 has 4,999,000 and p24 has 4,976,000. Only player 7 (Fid "fb7") gets the
    /// image.
    /// </summary>
    public static void AddPlayers(GameServer server, int n, string image = "")
    {
        // Holds the same lock the server holds while answering, so the players appear between two
        // replies, never in the middle of one.
        lock (server.Users)
            for (int i = 1; i <= n; i++)
                server.Users.Add(new GameServer.Player { Id = 100 + i, Sid = "s" + i, Name = "p" + i.ToString("00"), Score = 5000000 - i * 1000, Fid = "fb" + i, Image = i == 7 ? image : "" });
    }

    // Starts a run past the first-run tutorial and plays until a fly reaches the target.
    public static void PlayRoundToTheEnd(Play p)
    {
        // Three HelpNext taps page through the first-run tutorial that Start opens.
        p.Do("click Start", "click HelpNext", "click HelpNext", "click HelpNext");
        // The round plays itself, so only frames pass here. The revive panel is the screen that
        // marks its end.
        Assert.True(Until(p, () => Screens(p).Contains("RevivePanel"), 1200), "no fly reached the target");
    }
}

public class GamePlay2Jobs
{
    [Fact]
    public void G15_VideoAdPaysThirtyCoinsAndItsButtonWaitsForAnAd()
    {
        // The flag is cleared before Play starts, so the start menu is built with the ad button
        // disabled.
        Vungle.adReady = false;
        // adReady is static, so the finally block sets it back to true for the other tests that
        // click VideoAd and expect to be paid.
        try
        {
            using (var p = new Play())
            {
                Assert.Contains("VideoAd(off)", p.Show());
                // Clicking the disabled button prints this line and pays nothing, which the "0"
                // read on the next line confirms.
                Assert.Equal("VideoAd is disabled", p.Do("click VideoAd").Trim());
                // Setting the flag alone does not change the button. It is only checked again once
                // the start menu is entered again, which the trip through the shop does.
                Vungle.adReady = true;
                Assert.Equal("0", G2.Coins(p));  // back on the start menu, the button looks again
                Assert.DoesNotContain("VideoAd(off)", p.Show());
                p.Do("click VideoAd");
                Assert.Equal("Get 30 TRUMPCOIN By VungleADS", G2.Label(p, "Message"));
                // One watched ad pays 30 coins.
                Assert.Equal("30", G2.Coins(p));
            }
        }
        finally { Vungle.adReady = true; }
    }

    [Fact]
    public void G16_LeaderboardShowsBestTimeLoadsPagesAsItScrollsAndCachesAvatars()
    {
        // A three-byte file serves as the avatar, and the game gets its file URI.
        string avatar = Path.Combine(World.TempDir(), "a.png");
        File.WriteAllBytes(avatar, new byte[] { 1, 2, 3 });
        using (var server = new GameServer())
        {
            G2.AddPlayers(server, 24, new Uri(avatar).AbsoluteUri);
            // Users[7] is the eighth player (Fid fb8), so the avatar download that fails belongs
            // to fb8.
            server.Users[7].Image = new Uri(avatar + ".gone").AbsoluteUri;  // fb8's avatar fails to load
            using (var p = new Play(null, server))
            {
                p.Do("click Leaderboard");
                // The first reply fills cells 1 to 20, so the first page holds 20 rows.
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_20:")));
                string s = p.Show();
                // No round has been played yet, so the best time is still zero.
                Assert.Contains("MyBest: 00:00:00", s);
                Assert.Contains("GlobalCell_1: 1 st | p01 |", s);
                Assert.DoesNotContain("GlobalCell_21", s);
                // The FBLogin button stays while no Facebook account is signed in.
                Assert.Contains("FBLogin", s);
                // The cache file is named after the player's Fid and given a .jpg suffix, whatever
                // type the source file has.
                string cached = Path.Combine(p.Save, "UserHead", "fb7.jpg");
                Assert.True(G2.Until(p, () => File.Exists(cached), 3000));  // the file is read off the game's thread
                // The cached file holds the source bytes unchanged.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(cached));
                // A download that fails leaves no cache file behind.
                Assert.False(File.Exists(Path.Combine(p.Save, "UserHead", "fb8.jpg")));

                // Scrolling 15% down the bar asks for the second page.
                p.Do("scroll GlobalScrollBar 0.15");
                // Cells reach 40 although only 24 players exist, so the rows past the last player
                // are still drawn.
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_40:")));
                // p24 is cell 24, so rank numbers carry on from the first page.
                Assert.Contains("GlobalCell_24: 24 st | p24 |", p.Show());

                // The friends board stays closed while the sign-in is declined ...
                p.Do("click FriendsTab", "frames 5");
                // No friends rows appear, because the test Facebook account declines the sign-in.
                Assert.DoesNotContain("LocalCell", p.Show());
                // ... and opens on the second tap after a sign-in, with the friends' rows.
                Facebook.Unity.FB.TestLogIn("fb90", "Ann", new[] { "fb2", "fb3" });
                p.Do("click FriendsTab");
                // The first tap signs in. Settle lets that exchange with the server finish before
                // the second tap asks for the board.
                G2.Settle(p);
                p.Do("click FriendsTab");
                G2.Settle(p);
                s = p.Show();
                // Among the friends, fb2 (p02, score 4,998,000) ranks first and fb3 second.
                Assert.Contains("LocalCell_1: 1 st | p02 |", s);
                // The signed-in player, Ann, ranks third, below both friends.
                Assert.Contains("LocalCell_3: 3 st | Ann |", s);
                // MyTime prints its digits with spaced colons, unlike the MyBest format.
                Assert.Contains("MyTime: 00 : 00 : 00", s);
                // The loading panel has closed once the friends reply has been built.
                Assert.DoesNotContain("LoadingPanel", s.Split('\n')[0]);
            }
        }
    }

    [Fact]
    public void G17_FacebookShareInviteAndLoginSendProfileAndFriendsToTheServer()
    {
        using (var p = new Play())
        {
            // The test Facebook account cancels both dialogs, and each cancel writes one log line.
            p.Do("click Share", "click Invite");
            Assert.Equal(2, G2.Lines(p, "Cancel {\"cancelled\":true}"));
            p.Do("click Leaderboard", "click FBLogin");
            // Without a test sign-in, tapping FBLogin leaves the button in place.
            Assert.Contains("FBLogin", p.Show());
            Facebook.Unity.FB.TestLogIn("fb1", "Ann", new[] { "fb2", "fb3" });
            p.Do("click FBLogin");
            G2.Settle(p);
            // Single holds because the sign-in fills in the account made at start rather than
            // adding a second one.
            GameServer.Player me = p.Server.Users.Single();
            Assert.Equal(("fb1", "Ann"), (me.Fid, me.Name));
            // The friends' ids reach the server exactly as the sign-in gave them.
            Assert.Equal(new[] { "fb2", "fb3" }, me.Friends);
        }
    }

    [Fact]
    public void G18_SmsShareAndBackKeyGoThroughTheAndroidBridge()
    {
        using (var p = new Play())
        {
            // Each action should reach the Android bridge exactly once, which the two counts below
            // check.
            p.Do("click SMS", "key escape");
            Assert.Equal(1, G2.Lines(p, "[Log] Android sendSMS(SMS分享)"));
            Assert.Equal(1, G2.Lines(p, "[Log] Android backKeyDown()"));
        }
    }

    [Fact]
    public void G19_RatingPaysFiftyOnceAfterEightMissionsAndFanPageOpens()
    {
        using (var p = new Play())
        {
            p.Do("click FanPage");
            // One click on FanPage opens the page once.
            Assert.Equal(1, G2.Lines(p, "OpenURL https://www.game-fanpage.example/"));
            // Leaving the app and coming back after Rate is what triggers the reward check. Here
            // no reward follows.
            p.Do("click Rate", "suspend", "return");
            Assert.Equal("0", G2.Coins(p));  // too early: the first mission is still open
            p.Do("click Start", "click HelpNext", "click HelpNext", "click HelpNext");
            // Eight pause-and-restart cycles begin the run again each time. This is the play the
            // reward waits for.
            for (int i = 0; i < 8; i++) p.Do("click Pause", "click Restart");
            p.Do("click Pause", "click Menu");
            // Two full rate cycles: the first pays and the second must not, so the total stays at
            // 50 and does not reach 100.
            for (int i = 0; i < 2; i++)
            {
                p.Do("click Rate");
                G2.Settle(p);  // the server says whether rating pays
                p.Do("suspend", "return");
            }
            // The page has been opened four times: once by FanPage, once by the early Rate, and
            // twice in the loop, so Rate opens the same page.
            Assert.Equal(4, G2.Lines(p, "OpenURL https://www.game-fanpage.example/"));
            Assert.Equal("Get 50 TRUMPCOIN By Evaluate", G2.Label(p, "Message"));
            Assert.Equal("50", G2.Coins(p));
        }
    }

    [Fact]
    public void G20_SoundSwitchesMuteAndUnmute()
    {
        using (var p = new Play())
        {
            p.Do("click MusicBg");
            // Both sound buttons set the same "sound off" mark in the show output.
            Assert.Contains("sound off", p.Show());
            p.Do("click MusicBg");
            Assert.DoesNotContain("sound off", p.Show());
            p.Do("click Sound");
            Assert.Contains("sound off", p.Show());
        }
    }

    [Fact]
    public void G21_NameTypedInIsKeptInPlayerInfoAcrossStarts()
    {
        using (var server = new GameServer())
        {
            string save;
            using (var p = new Play(null, server))
            {
                // The save folder is kept so the second start can read it.
                save = p.Save;
                p.Do("frames 80", "tap NameField", "type Zed");  // once the logo has gone
                Assert.Contains("NameText (3D): Zed", p.Show());
            }
            // A start and a quit with nothing in between: the name must survive a read followed by
            // a write.
            using (var p = new Play(save, server)) { }  // reads the name and writes it again on quit
            // The name is stored as element text in playerInfo.xml.
            Assert.Contains(">Zed<", File.ReadAllText(Path.Combine(save, "playerInfo.xml")));
        }
    }

    [Fact]
    public void G21_AnEmptyNameKeepsTheCurrentOneAndIsSaved()
    {
        using (var p = new Play())
        {
            // "type" with no text submits an empty name.
            p.Do("frames 80", "tap NameField", "type");
            // The default name "player A" stays and is written to the file.
            Assert.Contains(">player A<", File.ReadAllText(Path.Combine(p.Save, "playerInfo.xml")));
            // The empty entry is handled without any log line saying that a message went
            // unreceived.
            Assert.DoesNotContain("has no receiver", p.Log.ToString());
        }
    }

    [Fact]
    public void G22_OnlinePlayerCountComesFromTheServer()
    {
        using (var server = new GameServer())
        {
            // Two players are added to the one account the game registers at start.
            G2.AddPlayers(server, 2);
            using (var p = new Play(null, server))
            {
                Assert.True(G2.Until(p, () => G2.Shows(p, "Online: "), 40));
                // 3 is the two added players plus the game's own account.
                Assert.Equal("Current online 3 people", G2.Label(p, "Online"));
            }
        }
    }

    [Fact]
    public void G23_MessageHidesAfterTwoSecondsAndLoadingShowsWhileTheBoardLoads()
    {
        using (var p = new Play())
        {
            // With 0 coins, the upgrade is refused with a message dialog.
            p.Do("click Shop", "click UpgradeAttack");
            Assert.Equal("Money Not Enough", G2.Label(p, "Message"));
            // After 55 frames the dialog is still up, and 10 frames later it is gone, which
            // brackets the two-second hide.
            p.Do("frames 55");
            Assert.Contains("Dialog", G2.Screens(p));
            p.Do("frames 10");
            Assert.DoesNotContain("Dialog", G2.Screens(p));

            p.Do("click Menu", "click Leaderboard");
            // The loading panel shows within 40 frames of opening the board.
            Assert.True(G2.Until(p, () => G2.Screens(p).Contains("LoadingPanel"), 40));
            Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_1:")));
            // The panel closes once the first page has been built.
            Assert.DoesNotContain("LoadingPanel", G2.Screens(p));
        }
    }

    [Fact]
    public void G24_RequestsToAMissingServerAreRetriedThenPausedAndSentWhenItIsBack()
    {
        // The game starts against an address that refuses connections, so its sign-up fails.
        var gone = G2.Gone(out int port);
        using (var p = new Play(null, gone))
        {
            // Sign-up failures: eleven spend the budget of ten, then sending pauses for 20 s.
            Assert.Equal(11, G2.Lines(p, "error:Connection refused"));
            // 450 more frames inside the pause log no further tries.
            p.Do("frames 450");
            Assert.Equal(11, G2.Lines(p, "error:Connection refused"));
            // The same port is served again, so the queued sign-up can now reach a server.
            using (var back = new GameServer(port))
            {
                // Up to 1500 frames are allowed for the pause to end and the sign-up to be
                // retried.
                Assert.True(G2.Until(p, () => p.Log.ToString().Contains("success : EN_NETWORK_REGISTER"), 1500));
                // All those retries still produce exactly one account on the server.
                Assert.Single(back.Users);
                // Game time passed the 20-second pause before the sign-up succeeded.
                Assert.True(Time.time > 20);
            }
        }
    }

    [Fact]
    public void G25_CoinsAreSavedEncryptedAndReadBackAtTheNextStart()
    {
        using (var server = new GameServer())
        {
            string save;
            using (var p = new Play(null, server))
            {
                save = p.Save;
                // The save file is read before and after a paid ad.
                string before = File.ReadAllText(Path.Combine(save, "User.bytes"));
                p.Do("click VideoAd");
                string after = File.ReadAllText(Path.Combine(save, "User.bytes"));
                // Earning coins rewrites the file straight away.
                Assert.NotEqual(before, after);
                // The plain word "money" does not appear in the saved text.
                Assert.DoesNotContain("money", after);
            }
            using (var p = new Play(save, server))
            {
                // The second start reads the 30 coins back from the same save folder.
                Assert.Equal("30", G2.Coins(p));
                // No second sign-up: the saved account is reused.
                Assert.Single(server.Users);  // logged in with the saved account
            }
        }
    }

    [Fact]
    public void G26_AnalyticsRecordMissionsRewardsAndPurchases()
    {
        using (var p = new Play())
        {
            // The run starts and one Restart ends it, which the begin and failed lines for mission
            // 1 record.
            p.Do("click Start", "click HelpNext", "click HelpNext", "click HelpNext", "click Pause", "click Restart");
            // Four ads bring 4 × 30 = 120 coins, enough for the 100-coin upgrade that the next
            // step buys.
            p.Do("click Pause", "click Menu", "click VideoAd", "click VideoAd", "click VideoAd", "click VideoAd");
            p.Do("click Shop", "click UpgradeAttack", "click CoinTab", "click Coins1");
            // PaidPack is the step from the first game tests that is run for the Coins1 pack.
            GamePlay1Tests.PaidPack(p, "Coins1");
            Assert.Equal(1, G2.Lines(p, "TalkingData OnBegin: 1"));
            Assert.Equal(1, G2.Lines(p, "TalkingData OnFailed: 1, eatshift"));
            Assert.Equal(1, G2.Lines(p, "TalkingData OnBegin: 11"));
            // Each of the four ads logs one reward of 30.
            Assert.Equal(4, G2.Lines(p, "TalkingData OnReward: 30, ShowVungle"));
            Assert.Equal(1, G2.Lines(p, "TalkingData OnPurchase: AttackUpdate, 1, 100"));
            Assert.Equal(2, G2.Lines(p, "USD, 1000, GooglePlay"));  // the coin packs' charge requests
            Assert.Contains("TalkingData OnChargeSuccess", p.Log.ToString());
            Assert.DoesNotContain("oderid maybe error", p.Log.ToString());  // the paid one matches its request
        }
    }

    [Fact]
    public void G27_BannerAtStartAndInterstitialAfterTheResult()
    {
        using (var p = new Play())
        {
            // The banner is requested once, at start.
            Assert.Equal(1, G2.Lines(p, "Admob.showBannerRelative Banner BOTTOM_CENTER 0"));
            G2.PlayRoundToTheEnd(p);
            G2.Settle(p);  // the best time goes up before the server stops
            // No interstitial is shown while the revive panel is open.
            Assert.DoesNotContain("Admob.showInterstitial", p.Log.ToString());
            p.Do("click CloseRevive");
            Assert.Contains("GameOverPanel", G2.Screens(p));
            // Closing the revive panel opens the game-over screen and exactly one interstitial.
            Assert.Equal(1, G2.Lines(p, "Admob.showInterstitial True"));
        }
    }

    [Fact]
    public void G28_LogoTapsAwayAndTheResultScreenShares()
    {
        using (var p = new Play())
        {
            // The logo is the first screen after start.
            Assert.Contains("Logo", G2.Screens(p));
            p.Do("tap Logo", "frames 16");  // the fade takes half a second; untouched it waits two first
            Assert.DoesNotContain("Logo", G2.Screens(p));
            G2.PlayRoundToTheEnd(p);
            G2.Settle(p);
            // One frame after Screenshot, the sharing menu is open and the picture has been
            // written.
            p.Do("click CloseRevive", "click Screenshot", "frames 1");
            Assert.Contains("SNSMenu", G2.Screens(p));
            // Exactly one photo file lands in the save folder.
            Assert.Single(Directory.GetFiles(p.Save, "photo*.png"));
            p.Do("click CloseSNS");
            // CloseSNS shuts the sharing menu.
            Assert.DoesNotContain("SNSMenu", G2.Screens(p));
        }
    }
}
