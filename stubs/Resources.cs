// Stand-in for Unity's ScriptableObject and Resources: the Resources folder ships beside the game's code, and a
// ScriptableObject asset there is a plain data file, PATH.asset, of "field: value" lines over the type's defaults.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public static class Resources
	{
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
