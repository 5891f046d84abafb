/*
 * Holds one scene-wide UI service: a static singleton and a shared Tweener that Update advances in
 * unscaled real time, plus Enter-key focus handling for text fields, a message box factory and a
 * shared AudioSource for UI sounds. OnDestroy clears both statics, so a later instance can
 * register again.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UIManager : MonoBehaviour
{
	static UIManager _singleton=null;
	public static UIManager singleton
	{
		get
		{
			return _singleton;
		}
	}

	static Tweener _tweener;
	public static Tweener tweener
	{
		get
		{
			return _tweener;
		}
	}

	public Camera UICamera;
	public GameObject UIRoot;

	public GUISkin guiSkin;	
	public TextField hotField;
	public TextField focusField{get;set;}

	public MsgBox msgBoxPrefab;
	public MsgBox createMsgBox()
	{
		return GameObject.Instantiate(msgBoxPrefab);
	}

	float _lastTime;

	/// <summary>
	/// Only one UIManager may register at a time, and a second Awake throws. The camera falls back
	/// to this object's, then Camera.main.
	/// </summary>
	void Awake()
	{
		if (_singleton!=null)
		{
			throw new System.Exception();
		}
		_singleton=this;

		if (_tweener!=null)
		{
			throw new System.Exception();

		}
		_tweener=new Tweener();
		_lastTime=Time.realtimeSinceStartup;

		if (UICamera==null)
		{
			UICamera=GetComponent<Camera>();
		}
		
		if (UICamera==null)
		{
			UICamera=Camera.main;
		}
		
		if (UICamera==null)
		{
			throw new System.Exception();
		}
	}

	void Update()
	{
		inputString();

		// Real time ignores Time.timeScale, so tweens keep running while paused.
		float dt=Time.realtimeSinceStartup-_lastTime;
		// Example: last 10.000 and now 10.016 give dt 0.016.
		_lastTime=Time.realtimeSinceStartup;
		_tweener.update(dt);
	}

	void OnDestroy()
	{
		// Only the registered instance clears the statics, so destroying a rejected duplicate
		// leaves the live one in place.
		if (_singleton==this)
		{
			_singleton=null;
			_tweener=null;
		}
	}

	void inputString()
	{
		foreach(char c in Input.inputString )
		{
			// The first Enter moves focus to the enabled hotField; the next Enter calls
			// onEnterKeyHandle on it and clears focus.
			if (c=="\n"[0]||c=="\r"[0])
			{
				if (focusField && focusField.enabled)
				{
					focusField.onEnterKeyHandle();
					focusField=null;
				}
				else if (hotField && hotField.enabled)
				{
					focusField=hotField;
				}
			}
		}
	}

	public bool _isDebug;
	public bool isDebug
	{
		get
		{
			// Always false in player builds, whatever _isDebug holds.
			return _isDebug && Application.isEditor;
		}
	}



	public AudioClip clickSound;
	public AudioClip updateSound;
	AudioSource mAudioSource;
	public void playClickSound()
	{
		if (null==mAudioSource)
		{
			// RequireComponent guarantees an AudioSource, which is fetched once and cached.
			mAudioSource=GetComponent<AudioSource>();
		}
		// A click never interrupts a sound that is already playing, whereas playSound2d stops it
		// and takes over the shared source.
		if (mAudioSource.isPlaying)
		{
			return;
		}
		mAudioSource.clip=clickSound;
		mAudioSource.Play();
	}
	public void playSound2d(AudioClip clip)
	{
		if (null==mAudioSource)
		{
			mAudioSource=GetComponent<AudioSource>();
		}
		if (mAudioSource.isPlaying)
		{
			mAudioSource.Stop();
		}
		mAudioSource.clip=clip;
		mAudioSource.Play();
	}


}
