using System;
using UnityEngine;

/// <summary>
/// Round controller singleton: receives App's state messages, sums HitsNum's combo score, and ends
/// the round with the result screen or the revive offer.
/// </summary>
public class Zoo3 : MonoBehaviour
{
    public static Zoo3 singleton { get { return _singleton; } }
    private static Zoo3 _singleton = null;

    public float maxHitTime;
    public int maxHp;
    public int fenShi_hp;
    public float forceScale;
    public float tinyHpTime;
    public Color tinyHpColor;
    public Vector3 BiaoQingOffset;
    public LayerMask enemyLayer;
    public LayerMask drinksLayer;
    public LayerMask sceneLayer;
    public LayerMask sceneLayer1;
    public Transform shit;
    public Collider flyScope;
    public Collider flyScope1;
    public Transform houseflySound;
    [NonSerialized]
    public Transform currHouseflyWithSound;
    public GameObject sprayPrefab;
    public GameObject deadEffectPrefab;
    public GameObject fly2CommodeEffect;
    public GameObject BiaoQingPrefab;
    public GameObject gameoverBiaoQingPrefab;
    public AudioClip deadSound;
    public AudioClip fly2CommodeTipsSound;
    public Closestool closestool;
    // Game seconds between the fly reaching the target and the result, so its pose shows.
    public float resultDelay = 1.5f;

    public bool isGameOver { get; private set; }
    private float _score;
    private float _water;

    protected void Awake()
    {
        if (_singleton != null)
        {
            throw new Exception();
        }
        _singleton = this;
    }
    void Start()
    {
        // The water the player starts each round with, after the shop upgrades.
        _water = MyActor.singleton.water;
    }

    void onPlay(App app)
    {
        isGameOver = false;
        // A revive (mode 2) continues the round: its time and combo score are kept.
        if (GameUI.m_GameADOverMode != 2)
        {
            _score = 0;
            GameUI.singleton.bBorned = false;
        }
        GameUI.m_GameADOverMode = 0;
        MyActor.singleton.water = _water;
        closestool.init();
        MyActor.singleton.begin();
        EnemyCreator.singleton.begin();
        Z3UI.singleton.begin();
        CameraWater.singleton.begin();
    }
    void onPause(App app)
    {
        MyActor.singleton.onPause();
        CameraWater.singleton.pause();
    }
    void onPauseByUnity(App app)
    {
        onPause(app);
    }
    void onResume(App app)
    {
        MyActor.singleton.onResume();
        CameraWater.singleton.onResume();
    }
    void onQuit(App app)
    {
        App.tweener.removeByKey(this);
        // The shared buzz may hang on a fly, so it comes back before the flies are destroyed.
        houseflySound.parent = transform;
        houseflySound.GetComponent<AudioSource>().Stop();
        currHouseflyWithSound = null;
        EnemyCreator.singleton.clear();
        MyActor.singleton.clear();
        Z3UI.singleton.clear();
        CameraWater.singleton.clear();
        app.cleanTemp();
    }

    public void addScore(float score)
    {
        _score += score;
    }

    /// <summary>
    /// Score is the round's time in 1/100000 s; one coin per 100 combo points, within the
    /// 1..9998 that UserData.addMoneyByPlay pays.
    /// </summary>
    public void gameOver()
    {
        isGameOver = true;
        float timer = MyActor.singleton.timer;
        ScoreInfo info = new ScoreInfo((int)(timer * 100000), MyActor.getTimerStr(timer), Mathf.Min((int)(_score / 100), 9998));
        User user = UserData.getUserData();
        if (info.score > int.Parse(user.getScore()))
        {
            user.setScore(info.score.ToString());
            user.setScoreTime(info.scoreStr);
            GameDataManager.SaveDataThread();
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_UPDATESCORE);
        }
        Tween tween = new Tween(this, resultDelay, 0, Equations.linear);
        tween.onComplete = () =>
        {
            // The revive offer comes once a round, when an ad is ready.
            OtherSDK sdk = OtherSDK.singleton;
            if (!GameUI.singleton.bBorned && (sdk.isVungleReady() || sdk.isUnity3DADSReady()))
            {
                GameUI.m_GameADOverMode = 2;
                GameUI.singleton.showGameADOver(info);
            }
            else
            {
                GameUI.singleton.showGameOver(info);
            }
        };
        App.tweener.addTween(this, tween);
    }
}
