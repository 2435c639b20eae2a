/*
 * Drives the reporting flow at game start: it reads the settings asset and starts the breadcrumb
 * and exception recorders that the settings enable. When Unity holds a crash report from an
 * earlier run, it uploads one form with game, OS and device details plus the earlier crash,
 * exception, screenshot and breadcrumb data. The upload runs as a coroutine that polls the request
 * each frame and deletes all stored report data only on a 200 or 202 status. The recorders must be
 * loaded before the form is built, because their lastReport fields supply the attachments.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Reports
{
    public static class Reports
    {
        /// <summary>
        /// Optional hook, set by the game, whose returned string is sent as extra_info.
        /// </summary>
        public delegate string ExtraInfoDelegate();

        // The URL of the app who will receive the crash report and save it to databse
        public const string SERVER_URL = "https://reports.example";
        public const string CREATE_REPORT_ROUTE = "/createreport";

        // Report param names
        public const string USER_KEY = "ReportsUserId";
        public const string UNKNOWN_USER_VALUE = "unknown"; // Default crash user value

        public const string REPORT_ID_KEY = "_id"; // Field used in MongoDB
        public const string GAME_ID_KEY = "game_id";
        public const string GAME_NAME_KEY = "game_name";
        public const string GAME_VERSION_KEY = "game_version";
        public const string UNITY_VERSION_KEY = "unity_version";
        public const string OS_PLATFORM_KEY = "os_platform";
        public const string OS_VERSION_KEY = "os_version";
        public const string OS_LANGUAGE = "os_language";
        public const string DEVICE_MODEL_KEY = "device_model";
        public const string DEVICE_ID_KEY = "device_id";
        public const string IP_KEY = "ip"; // Field based on the IP address received
        public const string EXTRA_INFO_KEY = "extra_info";
        public const string CRASH_LOG_KEY = "crash_log";
        public const string SYMBOLICATED_CRASH_LOG_KEY = "symbolicated_crash_log";
        public const string EXCEPTIONS_LOG_KEY = "exceptions_log";
        public const string BREADCRUMBS_LOG_KEY = "breadcrumbs_log";
        public const string SCREENSHOT_IMAGE_KEY = "screenshot_image";

        // Files info in the server
        private const string CRASH_FILE_PREFIX = "CrashLog_";
        private const string EXCEPTIONS_FILE_PREFIX = "ExceptionsLog_";
        private const string SCREENSHOT_FILE_PREFIX = "Screenshot_";
        private const string BREADCRUMBS_FILE_PREFIX = "BreadcrumbsLog_";
        public static ExtraInfoDelegate extraInfoDelegate = null;

        /// <summary>
        /// Null when the settings asset cannot be loaded; the rest of the flow then never runs, and
        /// the later methods rely on that when they read it without a null check.
        /// </summary>
        public static ReportsSettings settings;

        /// <summary>
        /// Unity calls this once by itself when the runtime starts, so no scene object is needed to
        /// begin reporting.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void CheckReports()
        {
            settings = ReportsSettings.GetInstance();

            if (settings != null)
            {
                if (settings.attachBreadcrumbsReport)
                {
                    BreadCrumbsReport.Load(settings.breadcrumbsReportMaxLines);
                }

                if (settings.attachExceptionsReport)
                {
                    ExceptionsReport.Load(settings.exceptionsReportMaxLines, settings.attachExceptionScreenshot, settings.exceptionScreenShotMaxSize);
                }

                // Runs after both Load calls, so the lastReport snapshots exist when the form is
                // built.
                CheckForReports();
            }
            else
            {
                Debug.LogWarning("[REPORTS] reports system is not configured. Please go to menu Contoso > Configure reports ");
            }
        }

        private static void CheckForReports()
        {
            // An upload happens only when crash reporting is on and Unity holds a crash report;
            // exception and breadcrumb logs are never sent by themselves.
            if (settings.sendCrashReports)
            {
                Debug.Log("[REPORTS] checking last report");
                if (UnityEngine.CrashReport.lastReport != null)
                {
                    // StartCoroutine needs a MonoBehaviour, which the singleton component
                    // supplies.
                    ReportsGameObjectSingleton.GetComponent().StartCoroutine(SendReportsCoroutine());
                }
                else
                {
                    Debug.Log("[REPORTS] there is no crash report to send");
                }
            }
        }

        private static IEnumerator SendReportsCoroutine()
        {
            Debug.Log("[REPORTS] sending last report");

            WWWForm reportForm = CreateLastReportForm();
            WWW www = new WWW(SERVER_URL + CREATE_REPORT_ROUTE, reportForm);

            // Yields one frame at a time until the request finishes, whether it succeeded or
            // failed.
            while (www.isDone == false)
            {
                yield return null;
            }

            // Success is read from the STATUS response header. A missing header or any other code
            // counts as failure and leaves all stored data in place.
            if (www.responseHeaders.ContainsKey("STATUS"))
            {
                if (www.responseHeaders["STATUS"].Contains("200") || www.responseHeaders["STATUS"].Contains("202"))
                {
                    Debug.Log("[REPORTS] last report sent");
                    www.Dispose();
                    RemoveLastReportData();
                    yield break; // Leave because there was success
                }
            }

            Debug.Log("[REPORTS] last report not sent (maybe no internet connection)");
            www.Dispose();
        }

        private static WWWForm CreateLastReportForm()
        {
            WWWForm reportForm = new WWWForm();

            reportForm.AddField(GAME_ID_KEY, Application.bundleIdentifier);
            reportForm.AddField(GAME_NAME_KEY, Application.productName);
            reportForm.AddField(GAME_VERSION_KEY, Application.version);
            reportForm.AddField(UNITY_VERSION_KEY, Application.unityVersion);
            reportForm.AddField(OS_PLATFORM_KEY, GetOsPlatform());
            reportForm.AddField(OS_VERSION_KEY, SystemInfo.operatingSystem);
            reportForm.AddField(OS_LANGUAGE, Application.systemLanguage.ToString());
            reportForm.AddField(DEVICE_MODEL_KEY, SystemInfo.deviceModel);
            reportForm.AddField(DEVICE_ID_KEY, GetDeviceId());

            // The delegate is called synchronously while the form is built; a null delegate just
            // leaves out the field.
            if (extraInfoDelegate != null)
            {
                reportForm.AddField(EXTRA_INFO_KEY, extraInfoDelegate());
            }

            // Each attachment is added only when its setting is on and a previous report exists,
            // so a disabled or absent source sends nothing.
            if (settings.sendCrashReports && UnityEngine.CrashReport.lastReport != null)
            {

                reportForm.AddBinaryData(
                    CRASH_LOG_KEY,
                    System.Text.Encoding.UTF8.GetBytes(UnityEngine.CrashReport.lastReport.text),
                    CRASH_FILE_PREFIX + GetFormatedDateFileSufix(UnityEngine.CrashReport.lastReport.time, "txt")
                );
            }

            if (settings.attachExceptionsReport && ExceptionsReport.lastReport != null)
            {
                reportForm.AddBinaryData(
                    EXCEPTIONS_LOG_KEY,
                    System.Text.Encoding.UTF8.GetBytes(ExceptionsReport.lastReport.text),
                    EXCEPTIONS_FILE_PREFIX + GetFormatedDateFileSufix(ExceptionsReport.lastReport.time, "txt")
                );
                // The screenshot is re-encoded as JPEG at the configured quality, from the texture
                // that was already resized when it was read.
                if (settings.attachExceptionScreenshot && ExceptionsReport.lastReport.screenshot != null)
                {

                    reportForm.AddBinaryData(
                    SCREENSHOT_IMAGE_KEY,
                    ExceptionsReport.lastReport.screenshot.EncodeToJPG(settings.exceptionScreenShotQuality),
                    SCREENSHOT_FILE_PREFIX + GetFormatedDateFileSufix(ExceptionsReport.lastReport.time, "jpg")
                    );
                }
            }

            if (settings.attachBreadcrumbsReport && BreadCrumbsReport.lastReport != null)
            {
                reportForm.AddBinaryData(
                    BREADCRUMBS_LOG_KEY,
                    System.Text.Encoding.UTF8.GetBytes(BreadCrumbsReport.lastReport.text),
                    BREADCRUMBS_FILE_PREFIX + GetFormatedDateFileSufix(BreadCrumbsReport.lastReport.time, "txt")
                );
            }

            return (reportForm);
        }

        /// <summary>
        /// Follows the same switches as the attachments, so only data that could have been sent is
        /// deleted.
        /// </summary>
        private static void RemoveLastReportData()
        {
            if (settings.sendCrashReports)
            {
                UnityEngine.CrashReport.RemoveAll();
            }

            if (settings.attachExceptionsReport)
            {
                ExceptionsReport.RemoveAll();
            }

            if (settings.attachBreadcrumbsReport)
            {
                BreadCrumbsReport.RemoveAll();
            }
        }

        /// <summary>
        /// Uses the current culture's short date and long time and swaps slashes and colons for
        /// dashes, then adds _UTC. and the extension. For example, "a/b/c" and "x:y:z" with "txt"
        /// give "a-b-c_x-y-z_UTC.txt".
        /// </summary>
        private static string GetFormatedDateFileSufix(DateTime date, string extension)
        {
            return date.ToShortDateString().Replace("/", "-") + "_" + date.ToLongTimeString().Replace(":", "-") + "_UTC." + extension;
        }

        /// <summary>
        /// Always reports Android, whatever the device.
        /// </summary>
        private static string GetOsPlatform()
        {
            return "Android";
        }

        /// <summary>
        /// The first lookup that gets past the Java calls is cached in PlayerPrefs under USER_KEY,
        /// so later calls return it without touching Java. An empty serial becomes unknown and is
        /// cached too. An exception returns unknown without caching, so the lookup is tried again
        /// on the next call.
        /// </summary>
        private static string GetDeviceId()
        {
            if (PlayerPrefs.HasKey(USER_KEY))
            {
                return PlayerPrefs.GetString(USER_KEY);
            }
            string deviceSerialNumber = UNKNOWN_USER_VALUE; // Default value

            try
            {
                AndroidJavaObject androidBuildObject = new AndroidJavaObject("android.os.Build");
                if (androidBuildObject != null)
                {
                    deviceSerialNumber = androidBuildObject.GetStatic<string>("SERIAL");

                    if (string.IsNullOrEmpty(deviceSerialNumber))
                    {
                        deviceSerialNumber = UNKNOWN_USER_VALUE;
                    }
                }

                PlayerPrefs.SetString(USER_KEY, deviceSerialNumber);
            }
            catch (Exception) // Cannot access device serial number, return defaults values
            {
                return (UNKNOWN_USER_VALUE);
            }

            return (deviceSerialNumber);
        }

        /// <summary>
        /// Indexes a null array with IL2CPP null and bounds checks turned off, so the access is not
        /// turned into a managed exception and instead crashes the process, leaving a crash report
        /// for the next start to send.
        /// </summary>
        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.ArrayBoundsChecks, false)]
        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.DivideByZeroChecks, false)]
        public static void ForceCrash()
        {
            int[] list = null;
            Debug.Log(list[1000]);
        }
    }
}
