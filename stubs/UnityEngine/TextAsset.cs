// Stands in for the game engine's TextAsset: the text of a Resources .xml/.txt file.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string mText;

		internal TextAsset(string text) { mText = text; }

		public string text { get { return mText; } }
	}
}
