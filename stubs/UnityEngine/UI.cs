// A stand-in for Unity, not Unity: the parts of UnityEngine.UI that the game's scripts call.
namespace UnityEngine.UI
{
	public class ScrollRect : Behaviour { }
	public class Image : Behaviour { public Sprite sprite; }
	public class Text : Behaviour { public string text; }
}
