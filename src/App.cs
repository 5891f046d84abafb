/*
 * Drives the game's play, pause and quit state as a scene singleton, scaling App.deltaTime and
 * ticking the shared Tweener by that state. Each transition is broadcast by SendMessage to the
 * listener objects. Awake must run exactly once: it sets the static singleton and tweener, finds
 * or creates the temp parent object, and loads saved data; Start then initialises player data and
 * sends the login message. Transitions are strict: play only from DoNothing, pause only from
 * Playing, resume and quit only from Pausing, and any other order throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class App : MonoBehaviour
{
    private enum STATE
    {
        DoNothing,
        Playing,
        Pausing
    }


    /// <summary>
    /// Set in Awake; a second App in the scene throws there instead of replacing it.
    /// </summary>
    protected static App _singleton = null;
    public static App singleton { get { return _singleton; } }
    protected static Tweener _tweener;
    public static Tweener tweener { get { return _tweener; } }
    public Transform temp;


    /// <summary>
    /// Set to 1 by play, resume and quit and to 0 by either pause; Update multiplies Unity's frame
    /// delta by it.
    /// </summary>
    public float _timeScale;
    /// <summary>
    /// Only updated while playing, so it keeps its last value while paused or idle.
    /// </summary>
    public static float deltaTime;
    private STATE _state = STATE.DoNothing;
    /// <summary>
    /// Set by pauseByUnity and cleared by pause, so OnApplicationPause can tell which kind of pause
    /// is active.
    /// </summary>
    private bool _pausedByUnity = false;

    public List<GameObject> listeners;



    protected void Awake()
    {
        if (_singleton != null)
        {
            throw new Exception();
        }
        _singleton = this;

        if (_tweener != null)
        {
            throw new Exception();
        }
        _tweener = new Tweener();

        if (temp == null)
        {
            GameObject tempObj = GameObject.Find("temp");
            if (tempObj != null)
            {
                temp = GameObject.Find("temp").transform;
            }
            else
            {
                temp = new GameObject("temp").transform;
            }
        }
        // With no listeners assigned, the App's own GameObject receives the state messages.
        if (listeners.Count == 0)
        {
            listeners.Add(gameObject);
        }
       

        GameDataManager.CopyData();

        IapData.loadData();
        UserData.loadData();
        PropData.loadData();
    }
    void Start()
    {
        MyActor.singleton.initPlayerData();
        NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_LOGIN);
    }

    public void cleanTemp() { GOUtil.destroyChildren(temp); }

    /// <summary>
    /// Static accessor over the singleton's field, so it only works after Awake has run.
    /// </summary>
    public static float timeScale
    {
        get { return _singleton._timeScale; }
        set
        {
            _singleton._timeScale = value;
        }
    }
    protected void Update()
    {
        if (isPlaying)
        {
            deltaTime = Time.deltaTime * _timeScale;
            // Code may set timeScale to 0 while still Playing; the tweener is then not ticked for
            // that frame.
            if (deltaTime > 0)
            {
                _tweener.update(deltaTime);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OtherSDK.singleton.CallForAndroid("backKeyDown", null);
        }
    }

    public bool isPlaying { get { return _state == STATE.Playing; } }
    public bool isPause { get { return _state == STATE.Pausing; } }
    public bool isDoNothing { get { return _state == STATE.DoNothing; } }

    public void play()
    {
        if (_state == STATE.Playing)
        {
            throw new Exception("_state == STATE.Playing");
        }
        if (_state == STATE.Pausing)
        {
            throw new Exception("_state == STATE.Pausing");
        }
        _state = STATE.Playing;
        _timeScale = 1;
        AudioListener.pause = false;
        // SendMessage is called without options, so Unity logs an error for any listener that has
        // no onPlay method.
        foreach (GameObject listener in listeners)
        {
            listener.SendMessage("onPlay", this);
        }
    }
    public void pause()
    {
        if (_state == STATE.Pausing)
        {
            throw new Exception("_state == STATE.Pausing");
        }
        if (_state == STATE.DoNothing)
        {
            throw new Exception("_state == STATE.DoNothing");
        }

        _state = STATE.Pausing;
        _pausedByUnity = false;
        _timeScale = 0;
        AudioListener.pause = true;
        foreach (GameObject listener in listeners)
        {
            listener.SendMessage("onPause", this);
        }
    }
    public void pauseByUnity()
    {
        if (_state == STATE.Pausing)
        {
            throw new Exception("_state == STATE.Pausing");
        }
        if (_state == STATE.DoNothing)
        {
            throw new Exception("_state == STATE.DoNothing");
        }

        _state = STATE.Pausing;
        _pausedByUnity = true;
        _timeScale = 0;
        AudioListener.pause = true;
        foreach (GameObject listener in listeners)
        {
            listener.SendMessage("onPauseByUnity", this);
        }
    }
    public void resume()
    {
        if (_state == STATE.DoNothing)
        {
            throw new Exception("_state == STATE.DoNothing");
        }
        if (_state == STATE.Playing)
        {
            throw new Exception("_state == STATE.Playing");
        }
        _state = STATE.Playing;
        _timeScale = 1;
        AudioListener.pause = false;
        foreach (GameObject listener in listeners)
        {
            listener.SendMessage("onResume", this);
        }
    }
    /// <summary>
    /// Only valid while paused: quit throws from Playing, so a game in progress has to be paused
    /// before it can be restarted.
    /// </summary>
    public void restart()
    {
        quit();
        play();
    }
    public void quit()
    {
        if (_state == STATE.DoNothing)
        {
            throw new Exception("_state == STATE.DoNothing");
        }
        if (_state == STATE.Playing)
        {
            throw new Exception("_state == STATE.Playing");
        }

        _state = STATE.DoNothing;
        _timeScale = 1;
        AudioListener.pause = false;
        foreach (GameObject listener in listeners)
        {
            listener.SendMessage("onQuit", this);
        }
    }

    /// <summary>
    /// A suspend while playing pauses the game. On return, only that pause is resumed; a pause
    /// the player chose stays.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused && isPlaying)
        {
            pauseByUnity();
        }
        else if (!paused && isPause && _pausedByUnity)
        {
            resume();
        }
    }
}
