// Stand-in for TextMesh Pro (TMPro): a text component that holds its text; nothing is drawn.
namespace TMPro
{
	public class TMP_Text : UnityEngine.Behaviour
	{
		public string text { get; set; }
	}
}
