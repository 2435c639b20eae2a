// Stand-in for Unity's CrashReport: the reports the engine left after a crash are the files in the "crashes" folder
// under the data folder (UNITY_DATA_PATH); the newest is lastReport.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class CrashReport
	{
		public string text;
		public DateTime time;

		static string Folder { get { return Path.Combine(Application.dataRoot, "crashes"); } }

		public static CrashReport lastReport
		{
			get
			{
				if (!Directory.Exists(Folder)) return null;
				FileInfo file = new DirectoryInfo(Folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc).LastOrDefault();
				return file == null ? null : new CrashReport { text = File.ReadAllText(file.FullName), time = file.LastWriteTimeUtc };
			}
		}

		public static void RemoveAll()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
		}
	}
}
