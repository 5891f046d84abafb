/*
 * Wraps one Unity WWW download with its url, file type and optional callbacks, and starts the
 * transfer as soon as it is constructed. A GET is sent when only a url is given, and a POST when
 * body data is supplied. Callers add elapsed frames into loadTotalFrames, which sets bTimeOut once
 * the frame limit is passed. The callbacks are only stored here, for callers to invoke.
 */
using UnityEngine;
using System.Text;

namespace GameNet
{
	public class LoadRequest
	{
		public delegate void DownCompleteDelegate(LoadParam param);
		public delegate void ErrorDelegate(LoadRequest request);
		public delegate void ProcessDelegate(float processValue, int fileTotalSize = 0);

		public DownCompleteDelegate completeFunction = null;
		public ErrorDelegate errorFunction = null;
		public ProcessDelegate processFunction = null;
		
		/// <summary>
		/// 超时判断的加载帧数
		/// </summary>
		public const int TIME_OUT_FRAMES	= 1300;
		private int _nloadTotalFrames;
		/// <summary>
		/// 是否超时
		/// </summary>
		public bool bTimeOut = false;
		
		public string requestURL;
		public string fileType;
		public string requestData = null;
		
		public WWW wwwTarget;
		
		public LoadRequest (string url, string type = "", DownCompleteDelegate completeFunc = null, ErrorDelegate errorFunc = null, ProcessDelegate processFunc = null){
			requestURL = url;
			fileType = type;
			if (completeFunc != null) {
				completeFunction = completeFunc;
			}
			if (errorFunc != null) {
				errorFunction = errorFunc;
			}
			if (processFunc != null) {
				processFunction = processFunc;
			}
			wwwTarget = new WWW(requestURL);
		}
		
		public LoadRequest(string url, string data, string type = "", DownCompleteDelegate completeFunc = null, ErrorDelegate errorFunc = null, ProcessDelegate processFunc = null) {
			requestURL = url;
			fileType = type;
			requestData = data;
			if (completeFunc != null) {
				completeFunction = completeFunc;
			}
			if (errorFunc != null) {
				errorFunction = errorFunc;
			}
			if (processFunc != null) {
				processFunction = processFunc;
			}
			// A null data string makes GetBytes throw before any WWW is created.
			byte[] bData = Encoding.Default.GetBytes(requestData); //调用系统编码
			wwwTarget = new WWW(requestURL, bData);
		}
		
		public int loadTotalFrames {
			// bTimeOut only ever turns true here: setting 1301 sets it, and a lower value set
			// later does not clear it.
			set { _nloadTotalFrames = value; if (_nloadTotalFrames > TIME_OUT_FRAMES) bTimeOut = true; }
			get { return _nloadTotalFrames; }
		}
		
	}
}
