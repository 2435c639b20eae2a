// Stand-in for Unity's Android Java bridge: there is no Java here, so a static, a field or a call gives its type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T GetStatic<T>(string fieldName) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
