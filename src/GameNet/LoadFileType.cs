/*
 * Holds string constants naming the kinds of content a load can produce.
 */
namespace GameNet
{
	public class LoadFileType
	{
		public const string JSON 	   = "json";
		public const string IMAGE = "image";
		public const string STRING = "string";
		public const string FILE = "file";	
		
		public LoadFileType ()
		{
		}
	}
}
