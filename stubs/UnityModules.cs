// Stand-in for the Unity engine's UnityEngine.UI, UnityEngine.SceneManagement and UnityEngine.Events modules:
// the game's files import them; these are the members a scene with one loaded level answers.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; }

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = "Main", buildIndex = 0 }; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// The listeners added in code, called in order.
	public abstract class UnityEvent<T0>
	{
		UnityAction<T0> listeners;
		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void Invoke(T0 arg0) { if (listeners != null) listeners(arg0); }
	}
}
