/*
 * Logs one multi-line report of application settings, main-camera viewport sizes and SystemInfo
 * hardware details as soon as the object wakes, and exposes the same report for later calls.
 */
using UnityEngine;

public class PrintOSInfo : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		// Prints once on load; call printOSInfo again to log the state at a later moment.
		printOSInfo();
	}
	
	/// <summary>
	/// Builds a single string so the whole report lands in one log entry, print being
	/// MonoBehaviour's shortcut to Debug.Log.
	/// </summary>
	public void printOSInfo() {
		// Camera.main must exist when this runs, since it is null without a camera tagged
		// MainCamera and the rect lookup would then throw. Each line reads name=value, with blank
		// lines separating the application, camera and SystemInfo groups. The report includes
		// deviceName and deviceUniqueIdentifier, so the log identifies the device.
		print("platform="+Application.platform
				+"\nisEditor="+Application.isEditor
				+"\nisWebPlayer="+Application.isWebPlayer
				+"\nisLoadingLevel="+Application.isLoadingLevel
				+"\nabsoluteURL="+Application.absoluteURL
				+"\ndataPath="+Application.dataPath
				+"\npersistentDataPath="+Application.persistentDataPath
				+"\ntemporaryCachePath="+Application.temporaryCachePath
				+"\nlevelCount="+Application.levelCount
				+"\nloadedLevel="+Application.loadedLevel
				+"\nloadedLevelName="+Application.loadedLevelName
				+"\nrunInBackground="+Application.runInBackground
				+"\nsrcValue="+Application.srcValue
				+"\nunityVersion="+Application.unityVersion
				+"\nsystemLanguage="+Application.systemLanguage
				+"\ntargetFrameRate="+Application.targetFrameRate
				+"\nwebSecurityEnabled="+Application.webSecurityEnabled
				+"\nwebSecurityHostUrl="+Application.webSecurityHostUrl
				
				+ "\n\nCamera.main.rect="+Camera.main.rect
				+"\nCamera.main.pixelRect="+Camera.main.pixelRect
				+"\nCamera.main.pixelWidth="+Camera.main.pixelWidth
				+"\nCamera.main.pixelHeight="+Camera.main.pixelHeight
				
				+ "\n\nSystemInfo.deviceModel="+SystemInfo.deviceModel
				+"\nSystemInfo.deviceName="+SystemInfo.deviceName
				+"\nSystemInfo.deviceUniqueIdentifier="+SystemInfo.deviceUniqueIdentifier
				+"\nSystemInfo.graphicsDeviceID="+SystemInfo.graphicsDeviceID
				+"\nSystemInfo.graphicsDeviceName="+SystemInfo.graphicsDeviceName
				+"\nSystemInfo.graphicsDeviceVendor="+SystemInfo.graphicsDeviceVendor
				+"\nSystemInfo.graphicsDeviceVendorID="+SystemInfo.graphicsDeviceVendorID
				+"\nSystemInfo.graphicsDeviceVersion="+SystemInfo.graphicsDeviceVersion
				+"\nSystemInfo.graphicsMemorySize="+SystemInfo.graphicsMemorySize
				+"\nSystemInfo.graphicsPixelFillrate="+SystemInfo.graphicsPixelFillrate
				+"\nSystemInfo.graphicsShaderLevel="+SystemInfo.graphicsShaderLevel
				+"\nSystemInfo.operatingSystem="+SystemInfo.operatingSystem
				+"\nSystemInfo.processorCount="+SystemInfo.processorCount
				+"\nSystemInfo.processorType="+SystemInfo.processorType
				+"\nSystemInfo.supportsImageEffects="+SystemInfo.supportsImageEffects
				+"\nSystemInfo.supportsRenderTextures="+SystemInfo.supportsRenderTextures
				+"\nSystemInfo.supportsShadows="+SystemInfo.supportsShadows
				+"\nSystemInfo.supportsVertexPrograms="+SystemInfo.supportsVertexPrograms
				+"\nSystemInfo.systemMemorySize="+SystemInfo.systemMemorySize
				);
	}
}
