/*
 * Keeps a rolling trail of numbered, time-stamped messages in a text file under the temporary
 * cache folder, and exposes the trail left by the previous run. Load must run first: it copies any
 * existing file into lastReport and opens currentReport on the same path, keeping the earlier lines.
 * After that, Log appends through currentReport and rewrites the whole file each time. RemoveAll
 * deletes the sent lines once the previous trail has been sent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Reports
{
    public class BreadCrumbsReport
    {
        private const string FILE_NAME = "BreadCrumbsLog.txt";

        /// <summary>
        /// Cap on kept lines, set by Load. The constructor also uses it as the queue's starting
        /// capacity, so Load must set it before building any instance.
        /// </summary>
        private static int breadCrumbsMaxlines;

        private static bool loaded = false;

        public static BreadCrumbsReport lastReport = null;
        private static BreadCrumbsReport currentReport = null;

        private static DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string text = string.Empty;
        public DateTime time;
        private int logNumber;
        private string logPath;
        private Queue<string> logLines;
        private int earlierLines; // lines of the previous runs in logLines, not sent yet

        public BreadCrumbsReport(string path)
        {
            logPath = path;
            logLines = new Queue<string>(breadCrumbsMaxlines);

            try
            {
                // If the file is missing, text stays empty and time keeps its default value.
                if (File.Exists(logPath))
                {
                    text = File.ReadAllText(logPath);
                    time = File.GetLastWriteTimeUtc(logPath);
                    foreach (string line in File.ReadAllLines(logPath)) logLines.Enqueue(line);
                    earlierLines = logLines.Count;
                }
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        public static void Load(int maxLines)
        {
            breadCrumbsMaxlines = maxLines;

            if (File.Exists(Path.Combine(Application.temporaryCachePath, FILE_NAME)))
            {
                // Built before currentReport writes anything, so it holds the previous run's text.
                // The queue of currentReport starts with the same lines and adds this run's.
                lastReport = new BreadCrumbsReport(Path.Combine(Application.temporaryCachePath, FILE_NAME));
            }
            currentReport = new BreadCrumbsReport(Path.Combine(Application.temporaryCachePath, FILE_NAME));
            loaded = true;
        }

        public static void Log(string message)
        {
            // Null messages are dropped with the same warning as calls made before Load.
            if (loaded == false || message == null)
            {
                Debug.LogWarning("BreadCrumbs log are not activated in the report system yet.");
                return;
            }

            if (currentReport != null)
            {
                currentReport.LogMessage(message);
            }
        }

        public static void RemoveAll()
        {
            string fullLogPath = Path.Combine(Application.temporaryCachePath, FILE_NAME);

            try
            {
                if (File.Exists(fullLogPath))
                {
                    File.Delete(fullLogPath);
                }
                // The sent lines leave the log; this run's lines stay in it for the next report.
                while (currentReport != null && currentReport.earlierLines-- > 0)
                {
                    currentReport.logLines.Dequeue();
                }
                if (currentReport != null && currentReport.logLines.Count > 0)
                {
                    File.WriteAllLines(fullLogPath, currentReport.logLines.ToArray());
                }
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        public void LogMessage(string message)
        {
            logNumber++;
            // Example: for message 7 at 1000 seconds since the epoch, the line is "    7.1000:
            // text", with the number right-aligned in five characters.
            logLines.Enqueue(string.Format("{0,5:###}", logNumber) + "." + GetEpochTime() + ": " + message);
            while (logLines.Count > breadCrumbsMaxlines)
            {
                logLines.Dequeue();
                earlierLines--;
            }
            try
            {
                File.WriteAllLines(logPath, logLines.ToArray());
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        public void Remove()
        {
            try
            {
                if (File.Exists(logPath))
                {
                    File.Delete(logPath);
                }
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        private int GetEpochTime()
        {
            return (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        }
    }
}
