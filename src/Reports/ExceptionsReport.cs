/*
 * Records exceptions reported through Unity's log callback into a capped text file in the
 * temporary cache folder, optionally with a screen capture, and exposes what the previous run
 * left. Load stores the limits, copies existing files into lastReport and opens currentReport on
 * the same paths, keeping the earlier lines. It then subscribes a handler that, for exceptions only,
 * appends the message and stack trace and may trigger a capture. A screenshot is scaled down to the
 * size limit when it is read. RemoveAll deletes the sent lines and the screenshot after the previous
 * report has been sent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Reports
{
    public class ExceptionsReport
    {
        private const string LOG_FILE_NAME = "ExceptionsLog.txt";
        private const string SCREENSHOT_FILE_NAME = "ExceptionsScreenshot.jpg";

        /// <summary>
        /// Set by Load before any instance is built. The constructor reads maxExceptionLines for
        /// the queue capacity and exceptionScreenshotSizeLimit for resizing.
        /// </summary>
        private static int maxExceptionLines;
        private static bool attachExceptionScreenshot;
        private static int exceptionScreenshotSizeLimit;

        private static bool loaded = false;

        public static ExceptionsReport lastReport = null;
        private static ExceptionsReport currentReport = null;

        private static DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string text = string.Empty;
        public DateTime time;
        public Texture2D screenshot;
        private int logNumber;
        private string logPath;
        private string screenshotPath;
        private Queue<string> logLines;
        private int earlierLines; // lines of the previous runs in logLines, not sent yet

        public ExceptionsReport(string logPath, string screenshotPath)
        {
            this.logPath = logPath;
            this.screenshotPath = screenshotPath;
            logLines = new Queue<string>(maxExceptionLines);

            try
            {
                if (File.Exists(logPath))
                {
                    text = File.ReadAllText(logPath);
                    time = File.GetLastWriteTimeUtc(logPath);
                    foreach (string line in File.ReadAllLines(logPath)) logLines.Enqueue(line);
                    earlierLines = logLines.Count;
                }

                if (File.Exists(screenshotPath))
                {
                    // The 1x1 size is only a starting point; LoadImage replaces the texture's size
                    // and pixels with the decoded file.
                    screenshot = new Texture2D(1, 1);
                    screenshot.LoadImage(File.ReadAllBytes(screenshotPath));
                    ResizeImage(screenshot, exceptionScreenshotSizeLimit);
                }
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        public static void Load(int maxLines, bool attachScreenshot, int limitScreenshotSize)
        {
            maxExceptionLines = maxLines;
            attachExceptionScreenshot = attachScreenshot;
            exceptionScreenshotSizeLimit = limitScreenshotSize;

            if (File.Exists(Path.Combine(UnityEngine.Application.temporaryCachePath, LOG_FILE_NAME)))
            {
                // Created before currentReport logs anything, so it keeps the previous run's log
                // and screenshot; currentReport starts from the same lines and adds this run's.
                lastReport = new ExceptionsReport(Path.Combine(UnityEngine.Application.temporaryCachePath, LOG_FILE_NAME), GetScreenshotPath());
            }
            currentReport = new ExceptionsReport(Path.Combine(UnityEngine.Application.temporaryCachePath, LOG_FILE_NAME), GetScreenshotPath());


            // Only LogType.Exception entries are recorded; errors, warnings and plain logs pass
            // through untouched.
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    LogException(condition, stackTrace);
                    if (attachExceptionScreenshot)
                    {
                        LogScreenshot();
                    }
                }
            };
            loaded = true;
        }

        private static void LogException(string condition, string stackTrace)
        {
            if (loaded == false)
            {
                Debug.LogWarning("Exceptions log are not activated in the report system yet.");
                return;
            }

            if (currentReport != null)
            {
                currentReport.LogExceptionMessage(condition, stackTrace);
            }
        }

        private static void LogScreenshot()
        {
            if (loaded == false)
            {
                Debug.LogWarning("Exceptions log are not activated in the report system yet.");
                return;
            }

            if (currentReport != null)
            {
                currentReport.LogScreenShot();
            }
        }

        public static void RemoveAll()
        {
            string fullLogPath = Path.Combine(Application.temporaryCachePath, LOG_FILE_NAME);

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

            // The screenshot lives under persistentDataPath, unlike the log in temporaryCachePath,
            // matching GetScreenshotPath.
            string fullScreenshotPath = Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE_NAME);

            try
            {
                if (File.Exists(fullScreenshotPath))
                {
                    File.Delete(fullScreenshotPath);
                }
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        private static string GetScreenshotPath()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, SCREENSHOT_FILE_NAME);
        }

        /// <summary>
        /// A call enqueues up to two lines: the numbered condition, then the stack trace after a
        /// newline. The oldest lines are dropped while the queue holds more than maxExceptionLines.
        /// </summary>
        public void LogExceptionMessage(string condition, string stackTrace)
        {
            logNumber++;
            if (condition != null)
            {
                logLines.Enqueue(string.Format("{0,5:###}", logNumber) + "." + GetEpochTime() + ": " + condition);
            }
            if (stackTrace != null)
            {
                logLines.Enqueue("\n" + stackTrace);
            }
            while (logLines.Count > maxExceptionLines)
            {
                logLines.Dequeue();
                earlierLines--;
            }
            try
            {
                // The whole queue is rewritten on every exception, so the file mirrors the queue
                // after each call.
                File.WriteAllLines(logPath, logLines.ToArray());
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
            }
        }

        public void LogScreenShot()
        {
            Application.CaptureScreenshot(SCREENSHOT_FILE_NAME);
        }

        public void Remove()
        {
            try
            {
                if (File.Exists(logPath))
                {
                    File.Delete(logPath);
                }

                if (File.Exists(screenshotPath))
                {
                    File.Delete(screenshotPath);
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

        /// <summary>
        /// Scales so that the longer side equals limitSize, keeping the aspect ratio, and leaves
        /// images already within the limit alone. Example with limit 512: 1024x768 becomes 512x384.
        /// A 768x1024 image takes the else branch and becomes 384x512. A 600x600 square also takes
        /// the else branch and becomes 512x512.
        /// </summary>
        private void ResizeImage(Texture2D texture, int limitSize)
        {
            if (texture.width > texture.height)
            {
                if (limitSize < texture.width)
                {
                    // The cast truncates, so 1000x333 at limit 512 gives a height of (int)170.496
                    // = 170.
                    TextureScale.Bilinear(texture, limitSize, (int)(limitSize * ((float)texture.height / (float)texture.width)));
                }
            }
            else
            {
                if (limitSize < texture.height)
                {
                    TextureScale.Bilinear(texture, (int)(limitSize * ((float)texture.width / (float)texture.height)), limitSize);
                }
            }
        }
    }
}
