/*
 * Connects the game to Facebook login and sharing, TalkingData analytics, Vungle, AdMob and Unity
 * Ads, and handles Android purchase results. Init starts the services. A Facebook login then sends
 * profile and friend requests whose callbacks write into UserData and send update messages through
 * NetWorkController. Purchase tracking needs TDGABuy before TDGABuySuccess, because the pending
 * order id is kept between the two calls. Rewarded video calls set a static flag before playing,
 * so the finish callback knows whether to revive the player or grant 30 coins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System;
using UnityEngine.Advertisements;

using Facebook.Unity;
using LitJson;
using admob;

public class OtherSDK : MonoBehaviour
{
    public ShopUI m_ShopUI;

    /// <summary>
    /// Account profile that TDGAInfo fills in; it is created here, separately from the account set
    /// in talkingdataInit.
    /// </summary>
    private TDGAAccount _TDGAAccount = new TDGAAccount();

    public delegate void VungleCallBack();
    public VungleCallBack m_VungleCallBack;
    /// <summary>
    /// Static, so it keeps the value PlayVungleAD set until onAdFinishedEvent reads it; true means
    /// the ad pays for a revive instead of coins.
    /// </summary>
    private static bool bVungleBorn = false;

    public delegate void UnityADCallBack();
    public UnityADCallBack m_UnityADCallBack;
    /// <summary>
    /// Set by PlayUnity3DADS and read by HandleShowResult; true means revive, false means a coin
    /// reward.
    /// </summary>
    private static bool bUnityBorn = false;

    private static OtherSDK _singleton = null;
    /// <summary>
    /// Returns the instance stored by Awake, and constructs one itself only when none has been
    /// stored yet.
    /// </summary>
    public static OtherSDK singleton
    {
        get
        {
            if (_singleton == null)
            {
                _singleton = new OtherSDK();
            }

            return _singleton;
        }
    }

    /// <summary>
    /// Order id of the last charge request from TDGABuy; TDGABuySuccess compares against it and
    /// then sets it back to null.
    /// </summary>
    private string tmpBuyOderId;

    void Awake()
    {
        // Whichever instance wakes last replaces the stored singleton.
        _singleton = this;
    }

    /// <summary>
    /// The private init methods below are called only from here, so this must run before the ad and
    /// analytics calls; the order is Facebook, TalkingData, Vungle, AdMob, Unity Ads.
    /// </summary>
    public void Init()
    {
        //Facebook初始化
        facebookInit();

        //talkingdataInit
        talkingdataInit();

        //Vungle SDK初始化
        vungleInit();

        //Admob初始化
        admobInit();

        //Unity Ads初始化
        UnityADSInit();
    }

    //------------------------------------------Facebook----------------------------------------------
    private void facebookInit()
    {
        // Both callbacks only log; no login is attempted during initialisation.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    //facebook登录
    private void facebooklogin()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        // The result goes to LoginHandleResult, which on success starts the profile and friends
        // requests.
        FB.LogInWithReadPermissions(permissions, LoginHandleResult);
    }

    //facebook是否已登录
    public bool facebookCheck()
    {
        // Any non-null current token counts as logged in; this code does not check its expiry.
        if (AccessToken.CurrentAccessToken != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //facebook是否已登录，如果没有则登录
    public bool facebookCheckAndLogin()
    {
        if (AccessToken.CurrentAccessToken != null)
        {
            return true;
        }
        else
        {
            // Login runs asynchronously and false is returned at once, so callers see success only
            // through LoginHandleResult.
            facebooklogin();
            return false;
        }
    }

    //facebook分享
    public void facebookShare()
    {
        // Only HandleResult logging follows the share; no reward or state change is tied to it.
        FB.FeedShare(
            string.Empty,
            new System.Uri("https://page.example/game"),
            "Trump the Fly is trying to Touch The Poop! Stop him!",
            "Don't Let Trump Touch The Poop",
            "Why? Because he wants to. He wants to so bad! Don’t let him!",
            new Uri("https://img.example/share.jpg"),
            string.Empty,
            HandleResult);
    }


    //facebook好友邀请
    public void facebookInvite()
    {
        FB.Mobile.AppInvite(
            new System.Uri("https://page.example/game"),
            new System.Uri("https://img.example/invite.jpg"),
            HandleResult);
    }

    
    //初始化回调
    void OnInitComplete()
    {
        string logMessage = string.Format(
            "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
            FB.IsLoggedIn,
            FB.IsInitialized);
        Debug.Log("OnInitComplete:" + logMessage + "   " + AccessToken.CurrentAccessToken);
    }

    //当控制反转时
    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity" + isGameShown);
    }

    /// <summary>
    /// Log-only callback that checks error first, then cancel, then a non-empty raw result, so a
    /// response carrying both an error and a body is logged as an error.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error " + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancel " + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success " + result.RawResult);
        }
        else
        {
            Debug.Log("Empty");
        }
    }

    //Login回调
    protected void LoginHandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }


        // The error and cancel branches do nothing, so a failed or cancelled login leaves UserData
        // unchanged.
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            JsonData json = JsonMapper.ToObject(result.RawResult);
            string access_token = json["access_token"].ToString();
            string user_id = json["user_id"].ToString();

            User userData = UserData.getUserData();
            // The user id becomes the stored Facebook id and is also used to build an 80 by 80
            // profile picture URL on the Graph API.
            userData.setFBID(user_id);
            userData.setHeadURL("https://graph.facebook.com/" + user_id + "/picture?width=80&height=80");

            // The server is updated once here and again in meHandleResult after the name arrives.
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_UPDATEUSER);

            //获取Facebook详细信息
            FB.API("/me", HttpMethod.GET, meHandleResult);
            //获取用户好友
            FB.API("/me/friends", HttpMethod.GET, firendHandleResult);
        }
        else
        {
        }
    }

    //获取Facebook详细信息回调
    protected void meHandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error " + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancel " + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            JsonData json = JsonMapper.ToObject(result.RawResult);
            // Only the name field is taken from the /me response.
            UserData.getUserData().setName(json["name"].ToString());

            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_UPDATEUSER);
            // Local data is saved after the second user update that carries the name.
            GameDataManager.SaveDataThread();
        }
        else
        {
            Debug.Log("Empty");
        }
    }

    //facebook解码（只含有数字和a-z）
    private string Decode(string strDecode)
    {
        string outStr = string.Empty;

        // Each group of four hex digits becomes one UTF-16 character, and a leftover shorter than
        // four is dropped; for example, a 10-character input yields 2 characters.
        for (int i = 0; i < strDecode.Length / 4; i++)
        {
            //转化为字符串
            outStr += ((char)(short.Parse(strDecode.Substring(i * 4, 4), NumberStyles.HexNumber))).ToString();
        }
        return outStr;
    }

    //获取好友回调
    protected void firendHandleResult(IResult result)
    {
        Debug.Log("===========firend Response");
        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error " + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancel " + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success " + result.RawResult);
            string firendStr = string.Empty;
            JsonData json = JsonMapper.ToObject(result.RawResult);
            JsonData firends = json["data"];
            // The player's own id goes first, then each friend id, so two friends give
            // {fid:'own'},{fid:'a'},{fid:'b'}. With no friends the string stays empty but is still
            // stored and sent.
            if(firends.IsArray && firends.Count > 0)
            {
                firendStr += "{fid:'" + UserData.getUserData().getFBID() + "'}";
                for(int i=0;i < firends.Count; i++)
                {
                    firendStr += ",{fid:'" + firends[i]["id"] + "'}";
                }
            }
            UserData.getUserData().setFriendList(firendStr);
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_UPDATEFRIENDLIST);
        }
        else
        {
            Debug.Log("Empty");
        }
    }



    //---------------------------------------TalkingData----------------------------------------------
    //TD初始化
    private void talkingdataInit()
    {
        // Starts TalkingData with the Google Play channel and uses the device id as the account
        // id.
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "play.google.com");
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
    }

    //玩家信息提交到TD
    public void TDGAInfo()
    {
        // Profile values come from PlayerPrefs with defaults. A Gender of 1 maps to male, 2 maps
        // to female, and anything else, including the default 0, maps to unknown.
        String Name = PlayerPrefs.GetString("PlayerName", "NameDefault");
        int Gen = PlayerPrefs.GetInt("Gender", 0);
        Gender gender;
        if (Gen == 1) gender = Gender.MALE;
        else if (Gen == 2) gender = Gender.FEMALE;
        else gender = Gender.UNKNOW;
        int nAge = PlayerPrefs.GetInt("Age", 0);

        _TDGAAccount.SetAccountType(AccountType.ANONYMOUS);
        _TDGAAccount.SetAccountName(Name);
        _TDGAAccount.SetGender(gender);
        _TDGAAccount.SetAge(nAge);
        _TDGAAccount.SetGameServer("Server001");
    }

    //应用内购买提交到TD
    public void TDGABuy(TDGABuyData buy)
    {
        if(buy == null)
        {
            Debug.Log("talkingdataBuy null");
            return;
        }

        // Stores the order id so TDGABuySuccess can compare the success it reports against this
        // request.
        tmpBuyOderId = buy.orderId;

        TDGAVirtualCurrency.OnChargeRequest(buy.orderId, buy.iapId, buy.currencyAmount, buy.currencyType, buy.virtualCurrencyAmount, buy.paymentType);
    }

    //应用内购买成功提交到TD
    public void TDGABuySuccess(string oderId)
    {
        if (string.IsNullOrEmpty(oderId))
        {
            Debug.Log("oderid null error!");
            return;
        }

        // A mismatch is only logged, and the success is still reported for the given id.
        if(!oderId.Equals(tmpBuyOderId))
        {
            Debug.Log("talkingdataBuySuccess, But oderid maybe error!");
        }

        TDGAVirtualCurrency.OnChargeSuccess(oderId);

        // After clearing, a second success report for the same order logs the mismatch warning.
        tmpBuyOderId = null;
    }

    //发放奖励提交到TD
    public void TDGAGiveSomething(int nNum, string strSomeThing)
    {
        TDGAVirtualCurrency.OnReward(nNum, strSomeThing);
    }

    //购买道具提交到TD
    public void TDGAPropBuy(string item, int nNum, double price)
    {
        TDGAItem.OnPurchase(item, nNum, price);
    }

    //道具消耗提交到TD
    public void TDGAPropUse(string item, int nNum)
    {
        TDGAItem.OnUse(item, nNum);
    }

    //任务开始提交到TD
    public void TDGAMissionStart(string missionId)
    {
        TDGAMission.OnBegin(missionId);
    }

    //任务游戏结束提交到TD
    public void TDGAMissionOver(string missionId, string cause)
    {
        // A mission end is always reported as a failure with the given cause.
        TDGAMission.OnFailed(missionId, cause);
    }

    //游戏事件提交到TD
    public void TDGAEvent(string explain, Dictionary<string, object> dic)
    {
        TalkingDataGA.OnEvent(explain, dic);
    }

    //------------------------------------Android特有-----------------------------------------
    //Android,调用Android接口
    public void CallForAndroid(string strFunction, string strParameter = null)
    {
        // Gets the current Android activity through UnityPlayer and calls the named Java method on
        // it. The parameter is passed only when it is non-empty, so an empty string calls the
        // no-argument form.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (string.IsNullOrEmpty(strParameter))
        {
            jo.Call(strFunction);
        }
        else
        {
            jo.Call(strFunction, strParameter);
        }
    }

    //安卓购买返回回调
    public void AndroidBuyCallBack(string strCallBack)
    {
        string strResult = "1";

        if (!string.IsNullOrEmpty(strCallBack))
        {
            // Expects at least three '%'-separated fields: product code, Google product id and
            // status. With fewer fields the index below throws.
            string[] callBack = strCallBack.Split('%');
            string strBack = callBack[2];
            bool bUpSuccess = false;
            // Status 1 means a completed purchase. Coins are added only if the code's Google id
            // matches the second field; for example, "5%sku%1" credits code 5 only when IapData
            // lists sku as its Google id.
            if (strBack.Equals("1"))
            {
                int nCode = int.Parse(callBack[0]);
                if(IapData.getIapCodeById(nCode).getGoogle().Equals(callBack[1]))
                {
                    bUpSuccess = UserData.addMoneyByBuy(nCode);
                }
                // The TalkingData success is reported for any status-1 callback, even when the id
                // check fails, using the order id that GameTool returns and resets.
                TDGABuySuccess(GameTool.getAndResetOrderID());
            }
            if (!bUpSuccess)
            {
                // Only status -3 shows the player a message; 0 and -1 only set strResult.
                if (strBack.Equals("0"))
                {
                    strResult = "0";
                }
                else if (strBack.Equals("-1"))
                {
                    strResult = "-1";
                }
                else if (strBack.Equals("-3"))
                {
                    DialogUI.singleton.showDialog("You have purchased, please wait for a while or relogin.", 1);
                }
            }
            else
            {
                strResult = "1";
                GameDataManager.SaveDataThread();
                DialogUI.singleton.showDialog("Get TRUMPCOIN Successfully", 1);
            }

        }
        else
        {
            Debug.Log("buy error!");
        }

        // The shop is told the purchase is over on every path, including an empty callback.
        if (m_ShopUI != null)
        {
            m_ShopUI.BuyOver();
        }
    }

    //------------------------------------------------vungle--------------------------------------------
    //SDK初始化
    private void vungleInit()
    {
        Vungle.init("YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_APP_ID");
        // The handler is subscribed once here, and PlayVungleAD relies on it for the outcome.
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
    }

    //广告结束
    private void onAdFinishedEvent(AdFinishedEventArgs arg)
    {
        // The flag set by PlayVungleAD decides the outcome. True revives through GameUI; otherwise
        // 30 coins are added, saved if addMoneyByPlay succeeds, reported to TalkingData and
        // announced in a dialog.
        if(bVungleBorn)
        {
            GameUI.singleton.BornCallBack();
        }
        else
        {
            if (UserData.addMoneyByPlay(30))
            {
                GameDataManager.SaveDataThread();
            }
            TDGAGiveSomething(30, "ShowVungle");
            DialogUI.singleton.showDialog("Get 30 TRUMPCOIN By VungleADS", 1);
        }
    }

    //检查广告能否播放
    public bool isVungleReady()
    {
        return Vungle.isAdvertAvailable();
    }

    //播放video广告
    public void PlayVungleAD(bool bBorn = false)
    {
        // When no ad is available nothing happens, and the flag keeps its previous value.
        if (isVungleReady())
        {
            bVungleBorn = bBorn;
            Vungle.playAd(false, string.Empty, 6);
        }
    }



    //--------------------------------------------Google Admob-----------------------------------------
    //admob初始化
    private void admobInit()
    {
        Admob.Instance().setTesting(false);
        // A banner is shown and an interstitial is preloaded right after initialisation.
        Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID"); //BannerID,InterstitialID

        Admob.Instance().bannerEventHandler += onBannerEvent;
        PlayBannerAD();
        LoadIntersitialAD();
    }

    //播放banner广告
    public void PlayBannerAD()
    {
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0);
    }

    //加载interstitial广告
    public void LoadIntersitialAD()
    {
        Admob.Instance().loadInterstitial();
    }

    //播放interstitial广告
    public void PlayInterstitialAD()
    {
        // When the interstitial is not ready this only starts a load, so it can appear on a later
        // call once loading has finished.
        if(Admob.Instance().isInterstitialReady())
        { 
            Admob.Instance().showInterstitial();
            Debug.Log("===========showInterstitial");
        }
        else
        {
            LoadIntersitialAD();
            Debug.Log("===========loadInterstitial");
        }
    }

    //banner回调
    private void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }



    //--------------------------------------Unity 3DADS----------------------------------------------
    //初始化Unity 3D ADS
    private void UnityADSInit()
    {
        // Initialisation is skipped on platforms where Unity Ads is unsupported.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }

    //检测Unity 3D ADS广告能否播放
    public bool isUnity3DADSReady()
    {
        return Advertisement.IsReady();
    }

    //播放Unity 3D ADS广告
    public void PlayUnity3DADS(bool bBorn = false)
    {
        if(isUnity3DADSReady())
        {
            // The flag is stored before Show so HandleShowResult can choose between revive and
            // reward.
            bUnityBorn = bBorn;
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(null, options);
        }
    }

    //广告回调
    void HandleShowResult(ShowResult result)
    {
        // The switch only logs; the revive-or-reward step after it runs for every result value.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded 000 credits.");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;

        }

        if (bUnityBorn)
        {
            GameUI.singleton.BornCallBack();
        }
        else
        {
            if (UserData.addMoneyByPlay(30))
            {
                GameDataManager.SaveDataThread();
            }
            // Uses the same reward amount, TalkingData label and dialog text as the Vungle path.
            TDGAGiveSomething(30, "ShowVungle");
            DialogUI.singleton.showDialog("Get 30 TRUMPCOIN By VungleADS", 1);
        }
    }
}
