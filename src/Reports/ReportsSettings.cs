/*
 * Holds the reporting switches and limits as a ScriptableObject asset loaded from Resources at
 * Reports/ReportsSettings. GetInstance caches the first successful load; if the asset is missing,
 * it returns null and tries again on the next call.
 */
using UnityEngine;

namespace Reports
{
    public class ReportsSettings : ScriptableObject
    {
        public static string SETTINGS_FOLDER = "Reports";

        private const string SETTINGS_NAME = "ReportsSettings";
        private static ReportsSettings instance;
        public bool sendCrashReports = true;
        public bool attachExceptionsReport = true;
        public int exceptionsReportMaxLines = 100;
        public bool attachExceptionScreenshot = true;
        public int exceptionScreenShotQuality = 75;
        /// <summary>
        /// Longest side, in pixels, that a loaded exception screenshot is scaled down to.
        /// </summary>
        public int exceptionScreenShotMaxSize = 512;
        public bool attachBreadcrumbsReport = true;
        public int breadcrumbsReportMaxLines = 300;

        public static ReportsSettings GetInstance()
        {
            if (instance == null)
            {
                instance = Resources.Load<ReportsSettings>(SETTINGS_FOLDER + "/" + SETTINGS_NAME);
            }
            return instance;
        }
    }
}
