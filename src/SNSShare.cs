/*
 * Captures the screen, shows the capture on a material, saves it as a PNG and opens a share menu
 * whose handlers only hide it again. Start hides the menu and reads the stored shareSDK value.
 * TakePhoto starts the capture coroutine, which ends by opening the menu and calling GameUI's
 * share pause.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class SNSShare : MonoBehaviour
{

    public GameObject sns;
    public GameObject photoMaterial;
    public bool mainScreen = false;
    private string photoPath;
    private Texture2D photoTexture;
    private bool flag = true;
	private bool isTakePhotoPause = false;
    public bool bIsShowAD = false;
    private int nShareNum = -1;
    private string IsShowAD = "ooo";
    void Start()
    {
        SNSMenuControl(false);
        flag = true;
        mainScreen = false;
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        nShareNum = PlayerPrefs.GetInt("shareSDK");
        Debug.Log("============== ShareNum:" + nShareNum);
        Debug.Log("==========start");
    }

    public void SDKInit()
    {

    }
    void Update()
    {
    }

    void TakePhoto()
    {
        StartCoroutine(ScreenCapture());
		// Set right after the coroutine starts and before the capture itself, since the coroutine
		// first waits for the end of the frame; CloseSNS clears it.
		isTakePhotoPause = true;
		
    }
    void TakePhoto2()
    {
        StartCoroutine(ScreenCapture());
    }

    IEnumerator ScreenCapture()
    {
        // ReadPixels reads the current render target, so waiting until rendering has finished
        // captures the whole frame.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        photoMaterial.GetComponent<Renderer>().material.mainTexture = texture;
        // The previous capture is no longer shown, so its texture is released.
        if (photoTexture != null)
        {
            Destroy(photoTexture);
        }
        photoTexture = texture;

        byte[] bytes = texture.EncodeToPNG();
        // Time.time in the name keeps captures taken at different times apart, for example
        // photo12.5.png; two captures in the same frame would share a name.
        photoPath = Application.persistentDataPath + "/photo" + Time.time + ".png";
        File.WriteAllBytes(photoPath, bytes);

        // The menu opens only after the file is written.
        SNSMenuControl(true);

        GameUI.singleton.OnSharePause();
    }

    void Sina()
    {
        SNSMenuControl(false);
        Debug.Log("sina");
    }
    void QQ()
    {
        SNSMenuControl(false);
        Debug.Log("QQ");
    }
    void RenRen()
    {
        SNSMenuControl(false);
        Debug.Log("Renren");
    }
    void SNSComm(int snsType)
    {
        SNSMenuControl(false);
    }

    void CloseSNS()
	{
		SNSMenuControl (false);
		
		if(isTakePhotoPause){
			isTakePhotoPause = false;
		}
	}
    /// <summary>
    /// Only the sns object's active state changes, not the field flag.
    /// </summary>
    void SNSMenuControl(bool show)
    {
        sns.SetActiveRecursively(show);
    }

    void LeiMeiShow()
    {
        Debug.Log("li Mei");
    }

    void MoreGameShow()
    {
        Debug.Log(" more game");
    }

    void MoreGameShow2()
    {
        Debug.Log(" more game");
    }
    public void AdState(int type)
    {
        Debug.Log("add show");
    }
    void CommentGame()
    {

        Application.OpenURL("https://itunes.apple.com/cn/app/ce-suo-zhan-zheng/id000000000?mt=8");
    }
    public void ChartboostShow()
    {
        Debug.Log("Chartboost show");
    }
}
