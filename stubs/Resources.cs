// Stand-in for Unity's ScriptableObject, TextAsset and Resources: the Resources folder ships beside the game's code;
// PATH.bytes loads as a TextAsset, and a ScriptableObject asset is a plain data file, PATH.asset, of "field: value"
// lines over the type's defaults.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) } : null;
		}

		// Null when the asset is missing.
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
			if (!File.Exists(file)) return null;
			T asset = (T)Activator.CreateInstance(typeof(T));
			asset.name = Path.GetFileName(path);
			foreach (string line in File.ReadAllLines(file))
			{
				int colon = line.IndexOf(':');
				FieldInfo field = colon < 0 ? null : typeof(T).GetField(line.Substring(0, colon).Trim());
				if (field != null) field.SetValue(asset, Convert.ChangeType(line.Substring(colon + 1).Trim(), field.FieldType, CultureInfo.InvariantCulture));
			}
			return asset;
		}
	}
}
