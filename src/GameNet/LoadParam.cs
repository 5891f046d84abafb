/*
 * Carries a loaded result: its file type, source url, and the text or texture it produced.
 */
using UnityEngine;

namespace GameNet
{
	public class LoadParam
	{
		public string fileType;
		public string url;
		public string text = string.Empty;
		public Texture2D texture2D;
		
		public LoadParam ()
		{
		}
	}
}
