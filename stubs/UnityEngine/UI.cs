// Stand-in for Unity's UI library (UnityEngine.UI.dll): only Text, whose string PlayerLoop.Dump shows.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
