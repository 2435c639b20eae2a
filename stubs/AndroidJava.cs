// Stand-in for Unity's Android Java bridge: there is no Java here, so a static field reads as its type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T GetStatic<T>(string fieldName) { return default(T); }
	}
}
