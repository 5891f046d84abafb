/*
 * Switches the game's screens by turning a fixed set of panel objects on and off, and moves the
 * App through its play, pause and quit states with each switch. Button handlers such as OnStart,
 * OnRestart, OnPause and OnResume each set the panels to a known pattern and then start, stop or
 * resume the run. showGameOver and showGameADOver end a run; the revive path keeps the score so
 * CloseADGameOver can finish it later. The class also counts runs in the "Mission" preference for
 * analytics calls, runs two power-ups whose double-damage deadline is checked in Update, and keeps
 * the player name as an XML object array in persistent storage.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// Only one instance may exist: Awake throws if another has already registered, so other scripts
/// reach the UI through GameUI.singleton.
/// </summary>
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Screen changes below set these panels together through GOUtil.visible; the help, shop and
    /// leaderboard screens leave the loading panel as it is.
    /// </summary>
    public GameObject startPanelObj;
    public GameObject gamePanelObj;
    public GameObject pausePanelObj;
    /// <summary>
    /// Shows the run timer: MyActor writes getTimerStr output here each frame while the game is not
    /// over, and empties it in clear.
    /// </summary>
    public UILabel scoreLabel;
    public GameObject helpPanelObj;
    public GameObject gameoverPanelObj;
    public GameObject rankPanelObj;
    public GameObject shopPanelObj;
    public GameObject mainmenuPanelObj;
    public GameObject bornPanelObj;

    public GameObject loadingPanelObj;

    public UILabel globalRank;
    /// <summary>
    /// Run-end mode shared with MyActor: showGameOver skips pausing when it equals 2 and sets it to
    /// 1 instead, and MyActor.clear keeps its elapsed timer when it equals 2.
    /// </summary>
    public static int m_GameADOverMode = 0;

    /********* SaveGamePlay *********/
    /*Global variables*/
    public bool startBySaveEnable = false;
    public static GameUI singleton
    {
        get
        {
            return _singleton;
        }
    }
    private static GameUI _singleton = null;

    /// <summary>
    /// Registration happens in Awake, so the singleton is set before any other script's Start reads
    /// it. init runs at once, so OtherSDK.singleton must already exist here.
    /// </summary>
    protected void Awake()
    {
        if (_singleton != null) throw new System.Exception();
        _singleton = this;
        init();
    }

    /// <summary>
    /// Shows the start and main-menu panels, hides every other panel, initialises the SDK wrapper,
    /// then loads the saved player name and audio setting from disk.
    /// </summary>
    protected void init()
    {
        GOUtil.visible(startPanelObj, true);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);
        OtherSDK.singleton.Init();

        showStartBySaveButton();
        readPlayerInfo();
    }

    /// <summary>
    /// Searches the scene with FindObjectOfType on every read and gives null when no such component
    /// exists; OnGotoMenu keeps the result in a local and checks it for null.
    /// </summary>
    public GameInfoSerialize gameInfoSerialize
    {
        get
        {
            return (FindObjectOfType(typeof(GameInfoSerialize)) as GameInfoSerialize);
        }
    }

    /// <summary>
    /// Score of a run whose end was deferred to the revive panel; CloseADGameOver hands it to
    /// showGameOver, which clears it.
    /// </summary>
    private ScoreInfo _pendingScoreInfo = null;
    /// <summary>
    /// A non-null scoreInfo credits and saves the earned money, clears the pending score and fills
    /// the labels. A null scoreInfo still shows the game-over screen but pays nothing and leaves
    /// the labels unchanged. Every call also shows an interstitial ad.
    /// </summary>
    public void showGameOver(ScoreInfo scoreInfo)
    {
        if (m_GameADOverMode != 2)
        {
            App.singleton.pause();
        }
        else {
            m_GameADOverMode = 1;
        }
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, true);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);

        if (scoreInfo != null)
        {
            _pendingScoreInfo = null;
            bool moneyAdded = UserData.addMoneyByPlay(scoreInfo.money);
            GameDataManager.SaveDataThread();
            OtherSDK.singleton.TDGAGiveSomething(scoreInfo.money, "PlayGame");
        }
        showGameOverInfo(scoreInfo);
        bBorned = false;

        // Each finished run advances the counter by one: a stored 3 is reported as mission 3 over
        // and 4 is written back. A missing key counts as 1.
        int numMission = PlayerPrefs.GetInt("Mission", 1);
        PlayerPrefs.SetInt("Mission", numMission + 1);
        OtherSDK.singleton.TDGAMissionOver(numMission.ToString(), "eatshift");

        OtherSDK.singleton.PlayInterstitialAD();
    }

    /// <summary>
    /// Defers the game-over screen: pauses play, keeps the score and shows only the born panel.
    /// From there, BornCallBack restarts the run and CloseADGameOver ends it through showGameOver
    /// with the kept score.
    /// </summary>
    public void showGameADOver(ScoreInfo scoreInfo)
    {
        _pendingScoreInfo = scoreInfo;
        App.singleton.pause();
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, false);
        GOUtil.visible(bornPanelObj, true);
        GOUtil.visible(loadingPanelObj, false);
    }

    public GameObject m_gameover_LoginFBObj;
    public UILabel m_gameover_GlobalLabel;
    public UILabel m_gameover_MoneyLabel;

    public UILabel m_gameover_HighScore;
    public UILabel m_gameover_MyScore;
    public UILabel m_gameover_MyMoney;
    /// <summary>
    /// The stored high score is an integer string scaled by 0.00001 into seconds for getTimerStr:
    /// 6512345 becomes 65.12345 s and displays as "01 : 05 : 12".
    /// </summary>
    private void showGameOverInfo(ScoreInfo info)
    {
        if (info == null)
        {
            return;
        }
        // int.Parse throws if the stored score is empty or not a number.
        int highScore = int.Parse(UserData.getUserData().getScore());
        m_gameover_HighScore.text = MyActor.getTimerStr(highScore * 0.00001f);
        m_gameover_MoneyLabel.text = info.money.ToString();
        m_gameover_MyScore.text = info.scoreStr;
        m_gameover_MyMoney.text = UserData.getUserData().getMoney();


        // When the social login check passes, the login button is hidden and the global rank
        // shown, with "NONE" for a missing or empty rank; otherwise the login button takes the
        // rank label's place.
        if (OtherSDK.singleton.facebookCheck())
        {
            m_gameover_LoginFBObj.SetActive(false);
            m_gameover_GlobalLabel.gameObject.SetActive(true);
            string rank = UserData.getUserData ().getRankNum ();
            if (string.IsNullOrEmpty (rank)) {
                m_gameover_GlobalLabel.text = "NONE";
            } else {
                m_gameover_GlobalLabel.text = rank;
            }
        }
        else
        {
            m_gameover_LoginFBObj.SetActive(true);
            m_gameover_GlobalLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to the start menu. Only a paused run is ended: if save-to-continue is on and a
    /// GameInfoSerialize component exists, its state is saved to memory first, then App.quit ends
    /// the run. When the game is not paused, only the panels change.
    /// </summary>
    private void OnGotoMenu()
    {
        GOUtil.visible(startPanelObj, true);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);

        if (App.singleton.isPause)
        {
            if (startBySaveEnable)
            {
                GameInfoSerialize gameInfoSerialize = this.gameInfoSerialize;
                if (gameInfoSerialize != null)
                {
                    gameInfoSerialize.saveToMemory();
                    showStartBySaveButton();
                }
            }
            App.singleton.quit();
        }
    }
    /// <summary>
    /// A running game is paused and a paused one quit, so play always starts from a stopped run;
    /// then both power-ups are reset. The old mission number is reported as over, and the new one
    /// starts under the number joined with "1": mission 4 starts as "41".
    /// </summary>
    private void OnRestart()
    {
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, true);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);
        isStartBySave = false;
        if (App.singleton.isPlaying)
        {
            App.singleton.pause();
        }
        if (App.singleton.isPause)
        {
            App.singleton.quit();
        }
        App.singleton.play();
        m_StarPropItem.init();
        m_DoublePropItem.init();

        int numMission = PlayerPrefs.GetInt("Mission", 1);
        PlayerPrefs.SetInt("Mission", numMission + 1);
        OtherSDK.singleton.TDGAMissionOver(numMission.ToString(), "eatshift");
        OtherSDK.singleton.TDGAMissionStart(numMission + "1");
    }
    /// <summary>
    /// Pauses play and shows the pause panel while the main menu stays visible.
    /// </summary>
    private void OnPause()
    {
        App.singleton.pause();
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, true);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);

    }
    private void OnResume()
    {
        App.singleton.resume();
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, true);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);
    }

    /// <summary>
    /// These two change only the App state, never the panels, and each runs only from the matching
    /// state, so a call in the wrong state does nothing.
    /// </summary>
    public void OnSharePause()
    {
        if (App.singleton.isPlaying)
        {
            App.singleton.pause();
        }
    }
    public void OnShareResume()
    {
        if (App.singleton.isPause)
        {
            App.singleton.resume();
        }
    }

    /// <summary>
    /// Unlike OnRestart, this does not advance the Mission counter; it only reports the current
    /// number as started. The counter moves when the run ends in showGameOver or is restarted.
    /// </summary>
    private void OnStart()
    {
        isStartBySave = false;

        m_StarPropItem.init();
        m_DoublePropItem.init();

        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, true);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
        GOUtil.visible(loadingPanelObj, false);

        if (App.singleton.isPlaying)
        {
            App.singleton.pause();
        }
        if (App.singleton.isPause)
        {
            App.singleton.quit();
        }
        App.singleton.play();

        int numMission = PlayerPrefs.GetInt("Mission", 1);
        OtherSDK.singleton.TDGAMissionStart(numMission.ToString());
    }
    public bool isStartBySave;
    private void OnStartBySave()
    {
        OnStart();
    }

    public bool isFirstPlay = true;

    /// <summary>
    /// Public route to the private OnHelp handler.
    /// </summary>
    public void firstHelp()
    {
        OnHelp();
    }

    /// <summary>
    /// Pauses a running game before showing help, so that OnClickHelp can use App.isPause to choose
    /// between resuming play and going back to the start menu after the last page.
    /// </summary>
    private void OnHelp()
    {
        if (App.singleton.isPlaying)
        {
            App.singleton.pause();
        }
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, true);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, false);
        GOUtil.visible(bornPanelObj, false);

    }

    public UITexture m_HelpTexture;

    public Texture[] HelpTextures;

    /// <summary>
    /// Index of the next page to show. After each full cycle, page 0 is left on screen and the
    /// index reset to 1, so help reopens on page 0.
    /// </summary>
    private int m_HelpNum = 1;
    /// <summary>
    /// Each click shows the next page. With 3 textures, clicks show pages 1 and 2, and the third
    /// click resets to page 0 and closes help. HelpTextures must hold at least one texture.
    /// </summary>
    private void OnClickHelp()
    {
        if (m_HelpNum < HelpTextures.Length)
        {
            m_HelpTexture.mainTexture = HelpTextures[m_HelpNum++];
        }
        else {
            m_HelpNum = 1;
            m_HelpTexture.mainTexture = HelpTextures[0];
            // Help opened over a paused run (the first-run tutorial among them) resumes it;
            // otherwise help returns to the start menu.
            if (App.singleton.isPause)
            {
                GOUtil.visible(startPanelObj, false);
                GOUtil.visible(gamePanelObj, true);
                GOUtil.visible(mainmenuPanelObj, false);
                App.singleton.resume();
            }
            else
            {
                GOUtil.visible(mainmenuPanelObj, true);
                GOUtil.visible(startPanelObj, true);
                GOUtil.visible(gamePanelObj, false);
            }
            GOUtil.visible(pausePanelObj, false);
            GOUtil.visible(helpPanelObj, false);
            GOUtil.visible(gameoverPanelObj, false);
            GOUtil.visible(rankPanelObj, false);
            GOUtil.visible(shopPanelObj, false);
            GOUtil.visible(bornPanelObj, false);
        }
    }

    /// <summary>
    /// ///////道具系统////////
    /// </summary>
    public PropItem m_StarPropItem;
    public PropItem m_DoublePropItem;
    public Material m_fireMaterial;
    public Texture m_fireTex;
    public Texture m_fireDoubleTex;
    public GameObject m_starProp;
    /// <summary>
    /// Length of the double-damage effect in seconds, measured against Time.time.
    /// </summary>
    public float m_DoublePropTime = 10;
	/// <summary>
	/// MyActor.initPlayerData calls this with the spawn rates it works out from upgrade levels;
	/// each PropItem gets its own rate.
	/// </summary>
	public void PropInit(float doubleRate, float starRate){
		m_StarPropItem.RateInit(starRate);
		m_DoublePropItem.RateInit(doubleRate);
	}
    /// <summary>
    /// Uses up a star item and spawns a copy of the m_starProp prefab.
    /// </summary>
    private void OnProp_Star()
    {
        m_StarPropItem.useProp();
       GameObject.Instantiate(m_starProp);
    }

    /// <summary>
    /// Doubles MyActor's damage for m_DoublePropTime seconds and swaps in the double fire texture.
    /// Example: hurt 20 becomes 40 until Time.time passes the end time, when Update calls
    /// DoubleFireOver and it drops back to 20.
    /// </summary>
    private void OnProp_Double()
    {
        m_DoublePropItem.useProp();
        // Using it again while active only pushes the end time back.
        if (m_fDoubleEndTime == -1)
        {
            MyActor.singleton.hurt = MyActor.singleton.hurt * 2;
        }
        m_fDoubleEndTime = Time.time + m_DoublePropTime;
        m_fireMaterial.mainTexture = m_fireDoubleTex;
    }
    /// <summary>
    /// Undoes OnProp_Double by halving hurt and restoring the normal fire texture; Update calls it
    /// once, when the deadline passes.
    /// </summary>
    private void DoubleFireOver()
    {
        MyActor.singleton.hurt = (int)(MyActor.singleton.hurt * 0.5f);
        m_fireMaterial.mainTexture = m_fireTex;
    }

    public void propTimeAdd()
    {
        m_StarPropItem.propTimeAdd();
        m_DoublePropItem.propTimeAdd();
    }
    /**************** 加载和保存游戏进度 *****************/
    public void showStartBySaveButton()
    {
    }

    /**************** 排行榜 ***************/

    private void OnLeaderboard()
    {
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, true);
        GOUtil.visible(shopPanelObj, false);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
    }
    private void OnFaceBookLogin()
    {
        OtherSDK.singleton.facebookCheckAndLogin();
    }
    private void OnShareItem()
    {
        OtherSDK.singleton.facebookShare();
    }
    private void OnShareSMSItem()
    {
        // Hands the method name "sendSMS" and a label to OtherSDK.CallForAndroid.
        OtherSDK.singleton.CallForAndroid("sendSMS", "SMS分享");
    }
    /// <summary>
    /// Tries the first ad provider, falls back to Unity Ads, and does nothing when neither is
    /// ready. It passes false, while OnShowADBornItem passes true for the revive ad.
    /// </summary>
    private void OnShowADItem()
    {
        if (OtherSDK.singleton.isVungleReady())
        {
            OtherSDK.singleton.PlayVungleAD(false);
        }
        else if (OtherSDK.singleton.isUnity3DADSReady())
        {
            OtherSDK.singleton.PlayUnity3DADS(false);
        }
    }
    private void OnShowADBornItem()
    {
        if (OtherSDK.singleton.isVungleReady())
        {
            OtherSDK.singleton.PlayVungleAD(true);
        }
        else if (OtherSDK.singleton.isUnity3DADSReady())
        {
            OtherSDK.singleton.PlayUnity3DADS(true);
        }
    }
    /// <summary>
    /// Set by BornCallBack just before its restart and cleared in showGameOver, so it stays true
    /// from a revive until that run's game over.
    /// </summary>
    public bool bBorned = false;
    /// <summary>
    /// Restarts after a revive: OnRestart quits the run that showGameADOver left paused, starts
    /// play again and advances the Mission counter.
    /// </summary>
    public void BornCallBack() {
        bBorned = true;
        OnRestart();
    }

    private void CloseADGameOver()
    {
        showGameOver(_pendingScoreInfo);
    }

    private void OnURLItem()
    {
        Application.OpenURL("https://www.game-fanpage.example/");
    }

    private void onShop()
    {
        GOUtil.visible(startPanelObj, false);
        GOUtil.visible(gamePanelObj, false);
        GOUtil.visible(pausePanelObj, false);
        GOUtil.visible(helpPanelObj, false);
        GOUtil.visible(gameoverPanelObj, false);
        GOUtil.visible(rankPanelObj, false);
        GOUtil.visible(shopPanelObj, true);
        GOUtil.visible(mainmenuPanelObj, true);
        GOUtil.visible(bornPanelObj, false);
    }

    public string playerInfoFileName = "playerInfo.xml";
    /// <summary>
    /// Set by onWebEvaluate while the rating reward is still unclaimed; OnApplicationFocus uses it
    /// up when the app regains focus after the browser opens.
    /// </summary>
    bool bGoWeb = false;
    /// <summary>
    /// Each arming of bGoWeb gives at most one reward of 50, and only if the hidden-control flag is
    /// on and addMoneyByPlay succeeds. The reward then sets "goweb" to "true", so onWebEvaluate
    /// never arms it again.
    /// </summary>
    private void OnApplicationFocus(bool bFocus)
    {
        if (bFocus && bGoWeb)
        {
            bGoWeb = false;
            if (UserData.getUserData().getHiddenControl() && UserData.addMoneyByPlay(50))
            {
                PlayerPrefs.SetString("goweb", "true");
                GameDataManager.SaveDataThread();
                OtherSDK.singleton.TDGAGiveSomething(50, "Evaluate");
                DialogUI.singleton.showDialog("Get 50 TRUMPCOIN By Evaluate", 1);
            }
        }
    }

    /// <summary>
    /// Arms the reward only after more than 8 missions (a stored Mission of 9 or more) and while
    /// "goweb" is still "false"; the page opens in every case.
    /// </summary>
    private void onWebEvaluate()
    {
        if (PlayerPrefs.GetInt("Mission", 1) > 8 && PlayerPrefs.GetString("goweb", "false").Equals("false"))
        {
            bGoWeb = true;
            if (UserData.getUserData().getHiddenControl())
            {
            }
        }
        Application.OpenURL("https://www.game-fanpage.example/");
    }

    private void OnBgSound()
    {
    }
    /// <summary>
    /// This and OnMusicEnable both set the global AudioListener volume, so music and sound effects
    /// cannot be switched separately.
    /// </summary>
    private void OnAudioEnable(NSlideButton b)
    {
        if (b.isSelect)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
    private void OnMusicEnable(NChangeButton b)
    {
        if (b.isSelect)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }

    private string _playerName = string.Empty;
    public string playerName
    {
        get
        {
            return _playerName;
        }
        set
        {
            _playerName = value;
        }
    }
    /// <summary>
    /// An empty entry keeps the current name, or sets "player A" when there is none; the result is
    /// written to disk at once.
    /// </summary>
    private void OnNameEnter(TextField field)
    {
        if (field.editText.Length == 0)
        {
            if (playerName.Length == 0)
            {
                playerName = "player A";
            }
        }
        else
        {
            playerName = field.editText;
        }
        savePlayerInfo();
    }
    public string getPlayerInfoFileName()
    {
        return Application.persistentDataPath + "/" + playerInfoFileName;
    }
    /// <summary>
    /// Reads an XML object array: index 0 is the name, and an optional index 1 is the audio flag
    /// applied through the "MusicBg" slide button. Without a file the name becomes "player A" and
    /// isFirstPlay stays true. A failed read or cast deletes the file, so the next launch starts
    /// without it.
    /// </summary>
    private void readPlayerInfo()
    {
        
        if (!File.Exists(getPlayerInfoFileName()))
        {
            playerName = "player A";
            return;
        }
        FileStream stream = new FileStream(getPlayerInfoFileName(), FileMode.Open);
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(object[]));
            object[] playerInfo = (object[])serializer.Deserialize(stream);
            playerName = (string)playerInfo[0];
            if (playerInfo.Length >  1)
            {
                bool audioEnable = (bool)playerInfo[1];
                // Needs an active object named "MusicBg" with an NSlideButton; otherwise the
                // general catch below runs and the file is deleted.
                NSlideButton b = GameObject.Find("MusicBg").GetComponent<NSlideButton>();
                b.isSelect = audioEnable;
                OnAudioEnable(b);
            }
            isFirstPlay = false;
        }
        catch (SerializationException e)
        {
            print("Failed to deserialize. Reason: " + e.Message);
            stream.Close();
            File.Delete(getPlayerInfoFileName());
        }
        catch (Exception e)
        {
            print("Failed to deserialize. Reason: " + e.Message);
            stream.Close();
            File.Delete(getPlayerInfoFileName());
        }
        finally
        {
            stream.Close();
        }
    }
    /// <summary>
    /// FileMode.Create truncates any existing file, which is then filled with a one-element array
    /// holding the name. A SerializationException is logged and rethrown, and finally still closes
    /// the stream.
    /// </summary>
    private void savePlayerInfo()
    {
        FileStream stream = new FileStream(getPlayerInfoFileName(), FileMode.Create);
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(object[]));
            object[] playerInfo = new object[] {  playerName };
            serializer.Serialize(stream, playerInfo);
        }
        catch (SerializationException e)
        {
            print("Failed to serialize. Reason: " + e.Message);
            throw;
        }
        finally
        {
            stream.Close();
        }
    }
    /// <summary>
    /// Saves the name again on exit.
    /// </summary>
    private void OnApplicationQuit()
    {
        savePlayerInfo();
    }

    /// <summary>
    /// -1 means no double-damage effect is running; any other value is the Time.time at which it
    /// ends.
    /// </summary>
    private float m_fDoubleEndTime = -1;
    void Update()
    {
        if (m_fDoubleEndTime != -1 && m_fDoubleEndTime < Time.time)
        {
            m_fDoubleEndTime = -1;
            DoubleFireOver();
        }
    }

    /// <summary>
    /// These two switch only the loading panel and leave the other panels as they are.
    /// </summary>
    public void ShowLoading()
    {
        GOUtil.visible(loadingPanelObj, true);
    }
    public void CloseLoading()
    {
        GOUtil.visible(loadingPanelObj, false);
    }

    /// <summary>
    /// Calls TalkingDataGA.OnEnd when this UI object is destroyed.
    /// </summary>
    private void OnDestroy() {
        TalkingDataGA.OnEnd();
    }
}
