/*
 * Queues HTTP requests to one game server and handles their JSON replies one at a time.
 * sendNetMessage picks a builder that fills a request body from a template string plus the user's
 * sid. addRequestList stores the request in the static httpResponseList and starts it at once if
 * nothing is in flight. Each frame, Update polls the single in-flight LoadRequest with
 * CheckRequest, then lets CheckQueue send the next queued entry. A finished or failed request goes
 * through responseResult and responseCallBack to its handler by responseID; handlers update
 * UserData or RankData and may queue follow-up requests.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;

using LitJson;
using GameNet;


public class NetWorkController : MonoBehaviour
{
	//网络回调消息类型
	public enum ENNETWORKTYPE
	{
		EN_NETWORK_REGISTER = 0,
		EN_NETWORK_LOGIN,
		EN_NETWORK_UPDATESCORE,
		EN_NETWORK_UPDATEUSER,
		EN_NETWORK_UPDATEFRIENDLIST,
		EN_NETWORK_RANKDATA,
		EN_NETWORK_FRIENDDATA,
		EN_NETWORK_PERSONCOUNT,
		EN_NETWORK_SELFRANK,
		EN_NETWORK_HIDDENCONTROL,
	}

	/// <summary>
	/// Only enPost and enGet start a request; enNone, the default of a new HttpResponseType, falls
	/// to the logging branch of sendRequest.
	/// </summary>
	public enum enHttpType : int
	{
		enNone = 0,
		enPost = 1,
		enGet  = 2,
	}
	
	//响应结构体
	public struct HttpResponseType
	{
		/// <summary>
		/// Shared counter that gives each queued request its typeID; typeID.ToString() is the key
		/// in both httpResponseList and loadDict, so keys stay unique while the counter grows.
		/// </summary>
		public static int ID = 0;
		public int typeID;																//请求编号
		public ENNETWORKTYPE responseID;											//响应编号
		public string url;																//请求的http地址
		public string data;																//发送的http数据
		public enHttpType httpType;												//发送数据的类型
		public string result;															//返回的结果
		public bool bSuccess;															//请求结果是否成功
		public GameNet.LoadRequest.DownCompleteDelegate completeFunc;	//下载完成后的回调
		public GameNet.LoadRequest.ErrorDelegate errorFunction;			//下载错误后的回调
		public GameNet.LoadRequest.ProcessDelegate processFunction;		//下载下载进度条回调
		public string fileType;													//返回的结果类型，如ＪＳＯＮ\图片等
		public Texture2D texture2D;											//如果返回值为Ｔexture类型，则保存在这里
		public byte[] filebtye;														//如果返回值为file类型，则保存在这里

	}
	
	//服务器接口
	public string URL = 
			"http://203.0.113.10:8018/ToiletWar/tw.go";
		
	//注册时发送的数据
	private readonly string strRegister = "[{key:'USER_REG',order:{fid:'',image:'',name:''}}]";
	
	//登录时发送的数据
	private readonly string strLogin_pre = "[{key:'USER_LOGIN',order:{sid:'";
	/// <summary>
	/// The login body is strLogin_pre + sid + strLogin_last; like most templates here, values go
	/// straight between the quotes, and only UpdateUser passes them through EscapeValue.
	/// </summary>
	private readonly string strLogin_last = "'}}]";
	
	
	//更新分数时发送的数据
	private readonly string strScore_pre = "[{key:'SCORE_UPDATE',order:{sid:'";
	private readonly string strScore_mid = "',score:'";
	private readonly string strScore_lase = "'}}]";
	
	//更新用户信息时发送的数据
	private readonly string strUser_pre = "[{key:'USER_UPDATE',order:{sid:'";
	private readonly string strUser_mid = "',name:'";
	private readonly string strUser_mid2 = "',image:'";
	private readonly string strUser_mid3 = "',fid:'";
	private readonly string strUser_lase = "'}}]";
	
	//获取排行榜时发送的数据
	private readonly string strRank_pre = "[{key:'SCORE_RANK',order:{sid:'";
	private readonly string strRank_mid = "',pageid:";
	/// <summary>
	/// Page size 20 is fixed in the template, and the page number goes in without quotes, so it
	/// must be a plain integer.
	/// </summary>
	private readonly string strRank_lase = ",pagesize:20,isfriend:false}}]";
	
	//获取好友排行榜时发送的数据
	private readonly string strFRank_pre = "[{key:'SCORE_RANK',order:{sid:'";
	private readonly string strFRank_mid = "',pageid:";
	/// <summary>
	/// The friend board asks for up to 50 entries, and GetFriendRankData always sends page 0.
	/// </summary>
	private readonly string strFRank_lase = ",pagesize:50,isfriend:true}}]";
	
	//更新好友信息时发送的数据
	private readonly string strFriend_pre = "[{key:'USER_FRIEND_UPDATE',order:{sid:'";
	/// <summary>
	/// The friend list string goes between the brackets as it is, so getFriendList must already
	/// return comma-separated JSON values.
	/// </summary>
	private readonly string strFriend_mid = "',friends:[";
	private readonly string strFriend_lase = "]}}]";
	
	//获取自己排名信息时发送的数据
	private readonly string strScoreCount_pre = "[{key:'USER_RANK',order:{sid:'";
	private readonly string strScoreCount_lase = "'}}]";
	
	//获取同服务器人数时发送的数据
	private readonly string strPersonCount_pre = "[{key:'USER_SYNC',order:{sid:'";
	private readonly string strPersonCount_lase = "'}}]";
	
	//获取屏蔽内购开关的数据
	private readonly string strHiddenControl_pre = "[{key:'USER_HIDDEN_CONTROL',order:{sid:'";
	private readonly string strHiddenControl_lase = "'}}]";
	
	/// <summary>
	/// sendRequest adds here only while m_bActive is false and then sets it, and responseResult
	/// clears it only after the entry is removed, so at most one LoadRequest is present at a time.
	/// </summary>
	private Dictionary<string, LoadRequest> loadDict = new Dictionary<string, GameNet.LoadRequest>();//存储线程字典
    /// <summary>
    /// Pending and in-flight requests keyed by typeID string; an entry is removed after a reply,
    /// while a failed request stays here and is sent again by CheckQueue, except a leaderboard
    /// request, which its board asks for again itself.
    /// </summary>
    public static Dictionary<string, HttpResponseType> httpResponseList = new Dictionary<string, HttpResponseType>();//存储响应字典
   
	
	
    private static NetWorkController _singleton = null;
    /// <summary>
    /// Null until Awake has run on the first instance.
    /// </summary>
    public static NetWorkController singleton
    {
        get
        {
            return _singleton;
        }
    }


    void Awake()
    {     
        // A second NetWorkController throws here, and _singleton still points at the first.
        if( _singleton != null )
            throw new System.Exception();
        _singleton = this;
    }
    
    /// <summary>
    /// CheckRequest subtracts one per failure and sets it to 5 after any success; CheckQueue pauses
    /// once it drops below zero. After a success, six failures in a row (5 down to -1) start the
    /// pause.
    /// </summary>
    private int _nErrorBudget = 10;//最大发送时间
    /// <summary>
    /// Set by sendRequest when a LoadRequest is created and cleared at the end of responseResult;
    /// while it is true, new requests only wait in the queue.
    /// </summary>
    private bool m_bActive = false;//是否正在请求，请求时不可以重新请求
    private string m_Permission = "-1";//服务器给的权限信息
    
    /// <summary>
    /// Time.time until which CheckQueue holds back sending; it stays 0 until the first pause is
    /// set.
    /// </summary>
    private float _fLoadTime = 0f;//开始的时间
    private readonly int nRefreshNetRate = 8;
    private float _fLoginRefresh = -1f;
    
#region NetAction
    /// <summary>
    /// http请求
    /// </summary>
    /// <param name="response">请求信息</param>
    /// <param name="fileType">返回结果类型</param>

    private void addRequestList(HttpResponseType response, string fileType = "json")
    {

        // HttpResponseType is a struct, so response is the caller's copy; the values set here
        // reach only the copy that Add stores.
        response.typeID = HttpResponseType.ID++;
        response.result = string.Empty;
        response.bSuccess = false;
        response.fileType = fileType;
        httpResponseList.Add(response.typeID.ToString() ,response);
        // While a request is in flight, the new entry waits in httpResponseList until CheckQueue
        // picks it up.
        if (!m_bActive)
        {
            sendRequest(response);
        }
    }
    /// <summary>
    /// 根据请求类型请求
    /// </summary>
    /// <param name="responseType"></param>
    private void sendRequest(HttpResponseType responseType)
    {
        if (httpResponseList.Count <= 0)
        {
            return;
        }
        if (m_bActive)
        {
            return;
        }
        switch (responseType.httpType)
        {
        // The POST overload also gets data as the body, and the GET case below sends none. Both
        // are stored in loadDict under the queue key so CheckRequest can match the reply to its
        // httpResponseList entry.
        case enHttpType.enPost:
            m_bActive = true;
            LoadRequest postRequest = new LoadRequest(responseType.url, responseType.data, responseType.fileType, responseType.completeFunc, responseType.errorFunction , responseType.processFunction);
            loadDict.Add(responseType.typeID.ToString() ,postRequest);
            break;
        case enHttpType.enGet:
            m_bActive = true;
            LoadRequest getRequest = new LoadRequest(responseType.url, responseType.fileType, responseType.completeFunc, responseType.errorFunction, responseType.processFunction);
            loadDict.Add(responseType.typeID.ToString() ,getRequest);
            break;
        // Any other httpType is only logged, and m_bActive stays false.
        default:
            Debug.Log("sendRequest getType Error:" + responseType.url);
            break;
        }
    }
    
    /// <summary>
    /// 检查请求线程
    /// </summary>
    public void CheckRequest()
    {
        if (!m_bActive)
            return;
        // At most one finished or failed entry is handled per call. Each branch removes its key
        // and breaks at once, because continuing to enumerate a Dictionary after Remove throws
        // InvalidOperationException.
        foreach (KeyValuePair<string, LoadRequest> pair in loadDict)
        {
            LoadRequest loadRequest = pair.Value;
            loadRequest.loadTotalFrames++;
            // Error and timeout are checked before isDone, so a finished request that reports an
            // error counts as a failure.
            if ((loadRequest.wwwTarget != null && loadRequest.wwwTarget.error != null) || loadRequest.bTimeOut)
            {
                if (loadRequest.bTimeOut){
                    Debug.Log("Load time out:" + loadRequest.requestURL);
                }
                else {
                    Debug.Log("Load " + loadRequest.requestURL + " error:" + loadRequest.wwwTarget.error);
                        
                }
                string key = pair.Key;
                loadDict.Remove(key);
                _nErrorBudget--;

                //默认加载失败
                responseResult(null, false ,key);
                break;
            }

            if (loadRequest.wwwTarget != null && loadRequest.wwwTarget.isDone)
            {
                string key = pair.Key;
                loadDict.Remove(key);
                responseResult(loadRequest, true ,key);
                _nErrorBudget = 5;
                break;
            }	
        }
        
    }
    
    /// <summary>
    /// 发送队列中下一个
    /// </summary>
    private void CheckQueue() {
        if (m_bActive)
        {
            return;
        }
        // This pause applies only here; addRequestList still starts a new request straight away
        // whenever nothing is in flight.
        if (_fLoadTime > Time.time && _fLoadTime != 0f)
        {
            return;
        }
        // For example, with the budget at 10, eleven failures in a row take it to -1, and sending
        // waits 20 seconds from that point; after the wait one try is made before the next pause.
        if (_nErrorBudget < 0)
        {
            _fLoadTime = Time.time + 20f;
            _nErrorBudget = 0;
            return;
        }
        // Sends whichever entry the dictionary enumerates first. That may be a failed request
        // waiting to be retried or the next new one; the loop is only a way to reach one entry.
        foreach (KeyValuePair<string , HttpResponseType> pair in httpResponseList)
        {
            sendRequest(httpResponseList[pair.Key]);
            break;
        }
    }
    
    /// <summary>
    /// 数据请求后回调
    /// </summary>
    /// <param name="loadRequest"></param>
    /// <param name="success"></param>
    private void responseResult(LoadRequest loadRequest, bool success ,string key)
    {
        // Looks the reply up by key, so the key must still be in httpResponseList; a success
        // removes it after the callback has run.
        if (httpResponseList.Count > 0)
        {
            // The indexer returns a copy of the stored struct, so bSuccess, result and texture set
            // below reach the handler but are not written back. A retried entry still carries its
            // original empty result.
            HttpResponseType response = httpResponseList[key];
            response.bSuccess = success;
            if (success)
            {
                // fileType picks what is read: text for json and string, texture for image, bytes
                // for file. Any other type leaves result as the empty string set in
                // addRequestList.
                if (response.fileType.Equals("json"))
                {
                    response.result = loadRequest.wwwTarget.text;
                }
                else if (response.fileType.Equals("image"))
                {
                    response.texture2D = loadRequest.wwwTarget.texture;
                }
                else if (response.fileType.Equals("string"))
                {
                    response.result = loadRequest.wwwTarget.text;
                }
                else if (response.fileType.Equals("file"))
                {
                    response.filebtye = loadRequest.wwwTarget.bytes;
                }
                Debug.Log("success : "+response.responseID+"   "+response.result);
                // Handlers parse result with LitJson and index fields directly, so a malformed or
                // unexpected reply throws inside this call.
                try
                {
                    responseCallBack(response);
                }
                catch (System.Exception e)
                {
                    // A reply its handler cannot read counts as a failed request; it is not sent again.
                    Debug.LogException(e);
                    response.result = null;
                    responseCallBack(response);
                }
                httpResponseList.Remove(key);
            }
            else
            {
                // Handlers read a null result as failure: RegisterResponse and LoginResponse clear
                // their flags, and the rank handlers report false to RankData.
                response.result = null;
                responseCallBack(response);
            }
        }
        // Cleared only after the handler has run, so a request queued by the handler waits for
        // CheckQueue instead of starting from inside addRequestList.
        m_bActive = false;
    }
    
    /// <summary>
    /// 根据response分发
    /// </summary>
    /// <param name="request"></param>
    private void responseCallBack(HttpResponseType request)
    {
        switch (request.responseID)
        {
        case ENNETWORKTYPE.EN_NETWORK_REGISTER:
            RegisterResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_LOGIN:
            LoginResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATESCORE:
            UpdateScoreResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATEUSER:
            UpdateUserResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_RANKDATA:
            GetRankDataResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_FRIENDDATA:
            GetFriendRankDataResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATEFRIENDLIST:
            UpdateFriendListResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_PERSONCOUNT:
            GetPlayingPersonCountResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_SELFRANK:
            GetSelfRankCountResponse(request);
            break;
        case ENNETWORKTYPE.EN_NETWORK_HIDDENCONTROL:
            GetHiddenControlResponse(request);
            break;
        default:
            break;
        }
    }
#endregion	
    
    /// <summary>
    /// CheckRequest runs first, so a request that finished this frame frees m_bActive and
    /// CheckQueue can send the next entry in the same frame.
    /// </summary>
    void Update()
    {
        CheckRequest();
        CheckQueue();
    }
    
    void OnApplicationFocus(bool bFocus)
    {
    }
#region NetMessage
    
    public bool bHiddenControl
    {
        get{
            return false;
        }
    }
    
    /// <summary>
    /// 开始发送网络消息
    /// </summary>
    /// <param name="netType">消息类型</param>
    public void sendNetMessage(ENNETWORKTYPE netType)
    {
        // Callers start every exchange here; each builder checks its own preconditions and may
        // return without queuing anything.
        switch (netType)
        {
        case ENNETWORKTYPE.EN_NETWORK_REGISTER:
            Register();
            break;
        case ENNETWORKTYPE.EN_NETWORK_LOGIN:
            Login();
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATESCORE:
            UpdateScore();
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATEUSER:
            UpdateUser();
            break;
        case ENNETWORKTYPE.EN_NETWORK_RANKDATA:
            GetRankData();
            break;
        case ENNETWORKTYPE.EN_NETWORK_FRIENDDATA:
            GetFriendRankData();
            break;
        case ENNETWORKTYPE.EN_NETWORK_UPDATEFRIENDLIST:
            UpdateFriendList();
            break;
        case ENNETWORKTYPE.EN_NETWORK_PERSONCOUNT:
            GetPlayingPersonCount();
            break;
        case ENNETWORKTYPE.EN_NETWORK_SELFRANK:
            GetSelfRankCount();
            break;
        case ENNETWORKTYPE.EN_NETWORK_HIDDENCONTROL:
            GetHiddenControl();
            break;
        default:
            break;
        }
    }
    /// <summary>
    /// True from Register until RegisterResponse runs, so Login does not start a second
    /// registration in between.
    /// </summary>
    private bool registering = false;
    /// <summary>
    /// Set by a successful RegisterResponse or LoginResponse; every builder other than Register and
    /// Login returns without sending while it is false.
    /// </summary>
    private bool _bLogined = false;//是否已经登录
    
    /// <summary>
    /// 注册
    /// </summary>
    private void Register()
    {
        registering = true;
        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        // The register body carries no user values, so every registration sends the same fixed
        // string.
        request.data = strRegister;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_REGISTER;
        request.httpType = enHttpType.enPost;

        addRequestList(request ,"json");
    }
    
    /// <summary>
    /// 注册后返回结果
    /// </summary>
    private void RegisterResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result != null)
        {
            JsonData json = JsonMapper.ToObject(result);
            
            JsonData orderList = json["orderList"];
            // Only the first order entry is checked; any reply without a matching USER_REG key
            // clears registering, so Login can be called again.
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("USER_REG"))
            {
                JsonData order = orderList[0]["order"];
                // The returned sid and userid replace the stored ones and are saved, so later
                // requests send this sid.
                string sid = order["sid"].ToString();
                string userid = order["userid"].ToString();
                
                User yonghu = UserData.getUserData();
                yonghu.setUserID(userid);
                yonghu.setSID(sid);
                yonghu.setOnLineCount(json["userNum"].ToString());
                GameDataManager.SaveDataThread();
                registering = false;
                // A successful registration counts as logged in, so no Login request follows it.
                _bLogined = true;
                return;
            }
        }
        registering = false;
    }
    
    /// <summary>
    /// 登录
    /// </summary>
    private void Login()
    {
		if( _bLogined || registering ) return;
        User yonghu = UserData.getUserData();
        // A stored user ID of "0" is taken to mean not yet registered, so Register is sent instead
        // of a login.
        if(yonghu.getUserID().Equals("0"))
        {
            Register();
            return;
        }

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strLogin_pre+yonghu.getSID()+strLogin_last;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_LOGIN;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 登录后返回结果
    /// </summary>
    private void LoginResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result != null)
        {
            JsonData json = JsonMapper.ToObject(result);
            
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("USER_LOGIN"))
            {
                JsonData order = orderList[0]["order"];
                string sid = order["sid"].ToString();
                string userid = order["userid"].ToString();
                
                User yonghu = UserData.getUserData();
                yonghu.setUserID(userid);
                yonghu.setSID(sid);
                yonghu.setOnLineCount(json["userNum"].ToString());
                
                GameDataManager.SaveDataThread();
                _bLogined = true;
                
                sendNetMessage(ENNETWORKTYPE.EN_NETWORK_SELFRANK);
                return;
            }
        }
        // Any other reply, including the null result of a failed request, leaves the user logged
        // out, so later builders return without sending.
        _bLogined = false;
    }
    
    /// <summary>
    /// 更新分数
    /// </summary>
    private void UpdateScore()
    {
        if(!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strScore_pre+yonghu.getSID()+strScore_mid+yonghu.getScore()+strScore_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_UPDATESCORE;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 更新分数后返回
    /// </summary>
    private void UpdateScoreResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            // userNum is read before the key check, so every reply is expected to carry it; if
            // reading it throws, responseResult's catch runs the handler again with a null result.
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("SCORE_UPDATE"))
            {
                JsonData order = orderList[0]["order"];
                string upstate = order["succ"].ToString();
                // Either casing of true is accepted.
                if(upstate.Equals("true")||upstate.Equals("True"))
                {
                    // A successful score update is followed by a request for the player's rank.
                    sendNetMessage(ENNETWORKTYPE.EN_NETWORK_SELFRANK);
                    return ;
                }
            }
        }		
    }
    
    /// <summary>
    /// 更新用户信息
    /// </summary>
    private void UpdateUser()
    {
        if(!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strUser_pre+yonghu.getSID()+strUser_mid
							+EscapeValue((yonghu.getName() ?? "").Replace("\\u", "="))
							+strUser_mid2
							+EscapeValue(yonghu.getHeadURL())
							+strUser_mid3
							+EscapeValue(yonghu.getFBID())
							+strUser_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_UPDATEUSER;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 转义单引号字符串中的特殊字符
    /// </summary>
    private static string EscapeValue(string value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        // Backslashes are doubled before quotes are escaped, because the reverse order would also
        // double the backslash just added before each quote. For example, O'Neil becomes O\'Neil
        // and a\b becomes a\\b.
        return value.Replace("\\", "\\\\").Replace("'", "\\'");
    }
    
    /// <summary>
    /// 更新用户信息后返回
    /// </summary>
    private void UpdateUserResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("USER_UPDATE"))
            {
                JsonData order = orderList[0]["order"];
                string upstate = order["succ"].ToString();
                if(upstate.Equals("true")||upstate.Equals("True"))
                {
                    return ;
                }
            }
        }		
    }

    
    /// <summary>
    /// 获取排行榜数据
    /// </summary>
    private void GetRankData()
    {
        if(!_bLogined)
        {
            // Failure is reported at once when logged out, so the board does not wait for a reply.
            RankData.loadDataOver(false);
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strRank_pre+yonghu.getSID()+strRank_mid+RankData.loadRankPage.ToString()+strRank_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_RANKDATA;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 获取排行榜数据后返回
    /// </summary>
    private void GetRankDataResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("SCORE_RANK"))
            {
                JsonData order = orderList[0]["order"];
                if(order.IsArray)
                {
                    // Ranks count on from the page start: with loadRankPage 2 and loadPageSize 20,
                    // startId is 40 and the first entry gets rank 41. loadRankPage is read when
                    // the reply arrives, so it must not change while the request is pending.
                    int startId = RankData.loadRankPage*RankData.loadPageSize;
                    for(int i = 0 ; i < order.Count ; i++)
                    {
                        // Names have '=' turned back into backslash-u, undoing the change
                        // UpdateUser makes before sending.
                        RankData.loadData(startId+i+1, order[i]["name"].ToString().Replace("=","\\u"), order[i]["score"].ToString(), order[i]["imageurl"].ToString(), order[i]["facebookid"].ToString());
                    }
                    RankData.loadDataOver(true);
                    return;
                }
            }
        }		
        // A failed or unmatched reply is reported as a failure. The board asks for the page again
        // itself, so the failed request is not left queued to be sent again as well.
        httpResponseList.Remove(request.typeID.ToString());
        RankData.loadDataOver(false);
    }
    
    /// <summary>
    /// 获取好友排行榜
    /// </summary>
    private void GetFriendRankData()
    {
        if(!_bLogined)
        {
            // As with the global board, being logged out is reported as a failed load straight
            // away.
            RankData.loadFirendDataOver(false);
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strFRank_pre+yonghu.getSID()+strFRank_mid+"0"+strFRank_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_FRIENDDATA;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 获取好友排行榜后返回
    /// </summary>
    private void GetFriendRankDataResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("SCORE_RANK"))
            {
                JsonData order = orderList[0]["order"];
                if(order.IsArray)
                {
                    // Friend ranks start at 1 in each reply, since only page 0 is ever fetched.
                    for(int i = 0 ; i < order.Count ; i++)
                        RankData.loadFirendData(i + 1, order[i]["name"].ToString().Replace("=","\\u"), order[i]["score"].ToString(), order[i]["imageurl"].ToString(), order[i]["facebookid"].ToString());
                    RankData.loadFirendDataOver(true);
                    return;
                }
            }
        }		
        // A failed or unmatched reply is taken off the queue before failure is reported, as in
        // GetRankDataResponse.
        httpResponseList.Remove(request.typeID.ToString());
        RankData.loadFirendDataOver(false);
    }
    
    
    /// <summary>
    /// 获取同服务器人数
    /// </summary>
    private void GetPlayingPersonCount()
    {
        if(!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strPersonCount_pre+yonghu.getSID()+strPersonCount_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_PERSONCOUNT;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 获取同服务器人数后返回
    /// </summary>
    private void GetPlayingPersonCountResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            // Only userNum is used here; orderList is not checked.
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
        }
    }
    
    /// <summary>
    /// 更新好友信息
    /// </summary>
    private void UpdateFriendList()
    {
        if(!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();
        // With no friend list nothing is sent, which also ends the resend cycle in
        // UpdateFriendListResponse.
        if(string.IsNullOrEmpty(yonghu.getFriendList()))
        {
            return;
        }

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strFriend_pre+yonghu.getSID()+strFriend_mid+yonghu.getFriendList()+strFriend_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_UPDATEFRIENDLIST;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 更新好友信息后返回
    /// </summary>
    private void UpdateFriendListResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("USER_FRIEND_UPDATE"))
            {
                JsonData order = orderList[0]["order"];
                string upstate = order["succ"].ToString();
                if(upstate.Equals("true")||upstate.Equals("True"))
                {
                    return ;
                }
            }
        }
        // Any outcome other than succ true, a null result included, queues a new friend update
        // through sendNetMessage, which checks login and the friend list again.
        sendNetMessage(ENNETWORKTYPE.EN_NETWORK_UPDATEFRIENDLIST);
    }

    
    /// <summary>
    /// 获取自己的排名信息
    /// </summary>
    private void GetSelfRankCount()
    {
        if(!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strScoreCount_pre+yonghu.getSID()+strScoreCount_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_SELFRANK;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }
    
    /// <summary>
    /// 获取自己的排名信息后回调
    /// </summary>
    private void GetSelfRankCountResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result!=null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray&&orderList.Count > 0 && orderList[0]["key"].Equals("USER_RANK"))
            {
                JsonData order = orderList[0]["order"];
                string upstate = order["succ"].ToString();
                if(upstate.Equals("true")||upstate.Equals("True"))
                {
                    // descr is stored plus one as a string, so descr "0" becomes rank "1". A
                    // non-numeric descr makes int.Parse throw, which responseResult catches.
                    UserData.getUserData().setRankNum(int.Parse(order["descr"].ToString()) + 1 + "");
                    return ;
                }
            }
        }
    }


    /// <summary>
    /// 获取屏蔽内购开关数据
    /// </summary>
    private void GetHiddenControl()
    {
        if (!_bLogined)
        {
            return;
        }
        User yonghu = UserData.getUserData();

        HttpResponseType request = new HttpResponseType();

        request.url = URL;
        request.data = strHiddenControl_pre + yonghu.getSID() + strHiddenControl_lase;
        request.responseID = ENNETWORKTYPE.EN_NETWORK_HIDDENCONTROL;
        request.httpType = enHttpType.enPost;

        addRequestList(request, "json");
    }

    private void GetHiddenControlResponse(HttpResponseType request)
    {
        string result = request.result;
        if (result != null)
        {
            JsonData json = JsonMapper.ToObject(result);
            UserData.getUserData().setOnLineCount(json["userNum"].ToString());
            JsonData orderList = json["orderList"];
            if (orderList.IsArray && orderList.Count > 0 && orderList[0]["key"].Equals("USER_HIDDEN_CONTROL"))
            {
                JsonData order = orderList[0]["order"];
                string upstate = order["succ"].ToString();
                if (upstate.Equals("true") || upstate.Equals("True"))
                {
                    // descr is stored in UserData as text, unchanged.
                    UserData.getUserData().setHiddenControl(order["descr"].ToString());
                    return;
                }
            }
        }
    }


#endregion
}
