// Stand-in for TextMeshPro: the text component that the hint window's texts use.
namespace TMPro {
	public class TextMeshPro : UnityEngine.Component {
		public string text;
	}
}
