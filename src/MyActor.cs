/*
 * Runs the player's gun: it holds the Attribute values, picks a shot direction for one, two or
 * three barrels, and passes it to the overridable fire method. Update runs only while App is
 * playing. While fireing is set, water remains and the game is not over, it drains water and fires
 * with the main values; otherwise it uses the 1-suffixed ones. It then advances the run timer,
 * eases the camera and eases the gun volume. fireBegin, fireEnd and setFireDir set the aim offset
 * used by both the shot direction and the camera, and initPlayerData scales damage and power-up
 * rates from upgrade levels once per actor.
 */
using System;
using UnityEngine;

/// <summary>
/// Singleton like GameUI: a second instance throws in Awake.
/// </summary>
public class MyActor : MonoBehaviour {
	
	#region Singleton
	
	public static MyActor singleton {
		get { return _singleton; }
	}
	private static MyActor _singleton = null;
	
	private void Awake() {
		if (_singleton != null) throw new Exception();
		_singleton = this;
		init();
	}
	
	/// <summary>
	/// The first init keeps a copy of the inspector attribute, made by ObjectCopier.cloneField, in
	/// the static originalAttribute so revert can restore it. Missing shoot2, shoot3 or bulletSound
	/// children throw. Children 1 and 2 of shoot3 are turned 120 and 240 degrees around its pivot,
	/// so shoot3 needs at least three children.
	/// </summary>
	protected virtual void init() {
		if (originalAttribute == null) {
			originalAttribute = ObjectCopier.cloneField(attribute);
		}
		
		if (shoot2 == null) {
			shoot2 = transform.Find("shoot2");
		}
		if (shoot2 == null) {
			throw new Exception();
		}
		
		if (shoot3 == null){
			shoot3 = transform.Find("shoot3");
		}
		if (shoot3 == null) {
			throw new Exception();
		}
		
		shoot3.GetChild(1).RotateAround(shoot3.position, Vector3.forward, 120);
		shoot3.GetChild(2).RotateAround(shoot3.position, Vector3.forward, 240);
		
		// Stores the camera rig's resting facing; updateCamera eases back toward it. Camera.main
		// must have a parent here.
		_cameraOriginalDir = cameraRoot.forward;
		
		if (bulletSound == null) {
			bulletSound = transform.Find("bulletSound");
		}
		
		if (bulletSound == null) {
			throw new Exception();
		}
	}
	
	#endregion
	#region fire
	protected bool fireing;
	private Vector3 _fireDir;

	public Transform shoot2;
	public Transform shoot3;
	private Transform cameraRoot {
		get {
			return Camera.main.transform.parent;
		}
	}
	
	public void fireBegin() {
		App.tweener.removeByKey(this);
		fireing = true;
		curVolume = fireVolume;
	}
	
	/// <summary>
	/// Tweens fireDir to zero over 1 second on an out-sine curve, drops the volume target to
	/// beginVolume and resets the camera effect.
	/// </summary>
	public void fireEnd() {
		fireing = false;
		
		Tween tween = new Tween(this, 1f, 0, Equations.outSine);
		tween.to("fireDir", Vector3.zero);
		App.tweener.addTweenRemoveLast(tween);
		
		curVolume = beginVolume;
		
		CameraWater.singleton.setOriginalIncremental();
	}
	
	public Vector3 fireDir {
		get {
			return _fireDir;
		}
		set {
			_fireDir = value;
		}
	}
	
	/// <summary>
	/// The volume target rises with upward aim: fireVolume 0.5 and d.y 0.4 give 0.7. Only a
	/// positive y drives the CameraWater increment; other aims restore its original value.
	/// </summary>
	public void setFireDir(Vector3 d) {
		curVolume = fireVolume + d.y * 0.5f;
		
		_fireDir = d;

		CameraWater cameraWater = CameraWater.singleton;
		if (d.y > 0) {
			cameraWater.setIncremental(d.y);
		} else {
			cameraWater.setOriginalIncremental();
		}
	}
	#endregion
	#region Attribute
	
	/// <summary>
	/// Values without the 1 suffix are used while firing with water left; interval1, hurt1,
	/// velocity1 and consumeWater1 serve the other branch of Update. initPlayerData turns
	/// propStarMax and propDoubleMax into spawn rates.
	/// </summary>
	[Serializable]
	public class Attribute {
		public float shootRotAnim;
		public float water = 100;
		public float interval = 0.2f;
		public int hurt = 20;
		public float velocity = 17.5f;
        public float consumeWater = 2;

		public float interval1 = 0.5f;
		public int hurt1 = 15;
		public float velocity1 = 15;
		public float consumeWater1 = 2;

		public int shootCount = 1;
		public float randomShootDir = 0.025f;
		public float randomStartRange = 1f;

		public float cameraAnim;
		public float propStarRate = 0.09f;
		public float propDoubleRate = 0.1f;
		public int propStarMax = 12;
		public int propDoubleMax = 8;
		public int closestool = 0;
	}
	
	private static Attribute originalAttribute;
	public Attribute _attribute;
	
	/// <summary>
	/// Only assignment through this property restarts the camera sway, not edits to _attribute's
	/// fields. With cameraAnim &lt;= 0 the sway tween is removed and randomDir zeroed. Otherwise a
	/// looping 2-second tween swings randomDir between -v and v, where v is a random direction
	/// flattened to the XY plane and scaled to cameraAnim.
	/// </summary>
	public virtual Attribute attribute {
		get {
			return _attribute;
		}
		set {
			_attribute = value;
			if (_attribute.cameraAnim <= 0) {
				_randomDir = Vector3.zero;
				App.tweener.removeByKey(name);
			} else {
				TweenLoop t = new TweenLoop(
                    this, 2f, 0, true, Equations.inOutCubic);
				Vector3 v = UnityEngine.Random.onUnitSphere;
				v.z = 0;
				v.Normalize();
				v *= _attribute.cameraAnim;
				t.fromTo("randomDir", -v, v);
				App.tweener.addTweenRemoveLast(name, t);
			}
		}
	}

	 private Vector3 _randomDir = Vector3.zero;
	public float water {
		get {
			return attribute.water;
		} set {
			attribute.water = value;
		}
	}
	
	/// <summary>
	/// GameUI's double-damage power-up writes damage through here into the live attribute, so
	/// revert undoes it along with every other change.
	/// </summary>
	public int hurt {
		get {
			return attribute.hurt;
		} set {
			attribute.hurt = value;
		}
	}

	private bool bInitedPlayerData = false;
	/// <summary>
	/// Runs once per actor. Bonus strings are '_'-separated and indexed by level minus one, with
	/// level 0 meaning no bonus. Example: attack string "0.1_0.25" at level 2 gives attAdd 1.25, so
	/// hurt 20 becomes 25; a level above the list length is clamped to the last entry.
	/// </summary>
	public void initPlayerData(){
		if (bInitedPlayerData) {
			return;
		}

		bInitedPlayerData = true;

		User user = UserData.getUserData ();
		Prop prop = PropData.getProp ();

		string[] atts = prop.getAttackLevelAdd().Split ('_');
		int indexAtt = int.Parse (user.getAttack ());
		indexAtt = indexAtt > atts.Length ? atts.Length : indexAtt;
		float attAdd = 0;
		if (indexAtt == 0) {
			attAdd = 1;
		} else {
			attAdd = 1 + float.Parse (atts [indexAtt - 1]);
		}
		attribute.hurt = (int)(attAdd * attribute.hurt);

		string[] doubles = prop.getDoubleLevelAdd ().Split ('_');
		int indexD = int.Parse(user.getDouble());
		int doubleBonus;
		if (indexD == 0) {
			doubleBonus = 0;
		} else {
			doubleBonus = int.Parse(doubles[indexD-1]);
		}
		// The rate is one over the reduced denominator: propDoubleMax 8 with a bonus of 3 gives
		// 1/5 = 0.2.
		attribute.propDoubleRate = 1f/(attribute.propDoubleMax - doubleBonus);

		string[] stars = prop.getStarLevelAdd ().Split ('_');
		int indexS = int.Parse(user.getStar());
		int starBonus;
		if (indexS == 0) {
			starBonus = 0;
		} else {
			starBonus = int.Parse(stars [indexS-1]);
		}
		attribute.propStarRate = 1f/(attribute.propStarMax - starBonus);

		GameUI.singleton.PropInit (attribute.propDoubleRate, attribute.propStarRate);

		// Only the first '_'-separated field is read; values outside 0 to 2 fall back to 0.
		string[] closeTool = user.getClosestool().Split('_');
		int indexCT = int.Parse (closeTool [0]);
		if (indexCT >= 0 && indexCT <= 2) {
			attribute.closestool = indexCT;
		} else {
			attribute.closestool = 0;
		}
	}
	#endregion
	#region UpDate
	/// <summary>
	/// The else branch covers not firing, no water and game over alike, and uses consumeWater1 and
	/// the 1-suffixed shot values.
	/// </summary>
	protected void Update() {
		if (!App.singleton.isPlaying) {
			return;
		}

		if (fireing && water > 0 && !Zoo3.singleton.isGameOver) {
			water -= attribute.consumeWater * App.deltaTime;
			fire(shootDir, attribute.velocity, attribute.interval, attribute.hurt);
		} else {
			water -= attribute.consumeWater1 * App.deltaTime;
			fire(this.shootDir, attribute.velocity1, attribute.interval1, attribute.hurt1);
		}

		updateTimer();
		updateCamera();
		updateVolume();
	}
	
	/// <summary>
	/// Does nothing in this class; it is virtual so a derived class can act on the direction,
	/// speed, interval and damage that Update passes.
	/// </summary>
	public virtual void fire(Vector3 dir, float v, float interval, int h) {
	}
	
	public float shootRotAnim {
		get {
			return attribute.shootRotAnim;
		} set {
			attribute.shootRotAnim = value;
			shoot2.localEulerAngles = Vector3.zero;
			shoot3.localEulerAngles = Vector3.zero;
		}
	}
	

	/// <summary>
	/// For two or three barrels, reading this advances _shootIndex in a cycle and, when
	/// shootRotAnim is positive, spins the barrel group. With shootCount 3, successive reads use
	/// children 1, 2, 0, 1 and so on. Each result adds fireDir and a random x/y jitter of up to
	/// randomShootDir, then normalises. Any other shootCount throws.
	/// </summary>
	protected Vector3 shootDir {
		get {
			switch (attribute.shootCount) {
			case 1:
				Vector3 r = transform.forward + fireDir + new Vector3
				(
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir),
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir)
					);
				return r.normalized;
			case 2:
				_shootIndex++;
				if (_shootIndex >= attribute.shootCount) {
					_shootIndex = 0;
				}
				if (shootRotAnim > 0) {
					shoot2.RotateAroundLocal(Vector3.forward, shootRotAnim);
				}
				Vector3 v = shoot2.GetChild(_shootIndex).position - shoot2.position;
				Vector3 r2 = v + fireDir + new Vector3
				(
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir),
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir)
					);
				return r2.normalized;
				
			case 3:
				_shootIndex++;
				if (_shootIndex >= attribute.shootCount) {
					_shootIndex = 0;
				}
				if (shootRotAnim > 0) {
					shoot3.RotateAroundLocal(Vector3.forward, shootRotAnim);
				}
				Vector3 v2 = shoot3.GetChild(_shootIndex).position - shoot3.position;
				Vector3 r3 = v2 + fireDir + new Vector3
				(
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir),
					UnityEngine.Random.Range(-attribute.randomShootDir, attribute.randomShootDir)
					);
				return r3.normalized;
			default:
				throw new Exception("attribute.shootCount=" + attribute.shootCount);
			}
		}
	}
	private int _shootIndex;
	
	// Camera
	private Vector3 _cameraOriginalDir;
	/// <summary>
	/// Upward aim moves the camera only a quarter as far by default; downward aim is applied in
	/// full.
	/// </summary>
	public float cameraScaleY = 0.25f;

    public Vector3 randomDir
    {
        get
        {
            return _randomDir;
        }
        set
        {
            _randomDir = value;
        }
    }

    /// <summary>
    /// Each frame the rig moves a deltaTime × 5 share of the way toward rest + aim + sway: about
    /// 0.083 at 60 fps, so roughly 8% of the remaining gap.
    /// </summary>
    private void updateCamera()
    {
        Vector3 v = fireDir;
        if (v.y > 0)
        {
            v.y *= cameraScaleY;
        }

        cameraRoot.forward = Vector3.Lerp(cameraRoot.forward,
            _cameraOriginalDir + v + _randomDir, App.deltaTime * 5f);
    }
    #endregion
    #region public override
    /// <summary>
    /// Assigns a fresh copy through the attribute property, so upgrades and power-ups are undone
    /// and the camera sway restarts.
    /// </summary>
    public void revert() {
		attribute = (Attribute)ObjectCopier.cloneField(originalAttribute);
	}
	
	public Transform bulletSound;
	private float curVolume;
	public float beginVolume = 0.25f;
	public float fireVolume = 0.5f;

	/// <summary>
	/// Starts the gun sound with a beginVolume target; updateVolume then eases the actual volume
	/// toward curVolume.
	/// </summary>
	public virtual void begin() {
		fireing = false;
		curVolume = beginVolume;
		bulletSound.GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Keeps the elapsed timer when GameUI.m_GameADOverMode is 2 and zeroes it otherwise. It also
	/// stops the gun sound and empties the score label.
	/// </summary>
	public virtual void clear() {
		App.tweener.removeByKey(this);
		fireing = false;

		if (GameUI.m_GameADOverMode != 2)
		{
			timer = 0;
		}
		_fireDir = Vector3.zero;

		bulletSound.GetComponent<AudioSource>().Stop();
		GameUI.singleton.scoreLabel.text = string.Empty;
	}
	
	public virtual void onPause() {
		bulletSound.GetComponent<AudioSource>().Pause();
	}
	
	public virtual void onResume() {
		bulletSound.GetComponent<AudioSource>().Play();
	}
    #endregion
    #region private
    /// <summary>
    /// Each frame the volume moves a deltaTime share of the gap toward curVolume, about 1.7% at 60
    /// fps, so changes take a few seconds to settle.
    /// </summary>
    private void updateVolume() {
		AudioSource a = bulletSound.GetComponent<AudioSource>();
		a.volume = Mathf.Lerp(a.volume, curVolume, App.deltaTime);
	}
	
	public void hitOnes() {
		Z3UI.singleton.hitsNum.hitOnes();
	}
	
	public float timer;
	/// <summary>
	/// Stops counting once the game is over; until then the label is rewritten every frame.
	/// </summary>
	private void updateTimer() {
		if (Zoo3.singleton.isGameOver)
			return;

		timer += App.deltaTime;
		GameUI.singleton.scoreLabel.text = getTimerStr(timer);
	}

	/// <summary>
	/// Formats seconds as minutes, seconds and hundredths, each padded to two digits. Example:
	/// 125.678 gives m 2, s 5, ms 67, shown as "02 : 05 : 67". Minutes of 100 or more print every
	/// digit.
	/// </summary>
	public static string getTimerStr(float timer)
	{
		
		int m = (int)(timer / 60f);
		int s = (int)(timer % 60f);
		int ms = (int)((timer - m * 60 - s) * 100f);
		
		string strTime = string.Empty;
		if (m < 10) {
			strTime += "0";
			strTime += m;
		} else {
			strTime += m;
		}
		
		strTime += " : ";
		
		if (s < 10) {
			strTime += "0";
			strTime += s;
		} else {
			strTime += s;
		}
		
		strTime += " : ";
		
		if (ms < 10) {
			strTime += "0";
			strTime += ms;
		} else {
			strTime += ms;
		}
		return strTime;
	}
	#endregion
}
