/*
 * Loads a versioned JSON payload of spreadsheet sheets for one dataName, preferring a temp-cache
 * copy over a bundled Resources copy, and asks a web service whether that version is stale.
 * GetData is the entry point: obtainingData blocks overlapping fetches, CheckVersionCoroutine
 * decides between keeping cached data and downloading, and GetOnlineDataRecursive retries failed
 * forced downloads. Every outcome ends in CallCurrentCallBack or CallCurrentErrorCallBack, which
 * consume the stored callbacks and clear obtainingData. With no callback waiting, a changed
 * version raises onNewVersionEvent. PlayerPrefs keep the device id, per-version update flags, last
 * check time and app version, and RecheckDataCoroutine reruns GetData periodically.
 */
using PellaLio;
using System.Text;
using System.Security.Cryptography;
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AlleTro
{
    /// <summary>
    /// Keep one instance per dataName: the cache file name and the PlayerPrefs keys (except the
    /// device id) are suffixed with dataName, so two instances sharing a name read and overwrite
    /// the same entries.
    /// </summary>
    public class GoogleSpreadsheet : MonoBehaviour
    {
        // General
        public bool alwaysUseOnlineData = false;
        /// <summary>
        /// Gates every Log, LogWarning and LogError message; the device id line in Awake is printed
        /// regardless of this flag.
        /// </summary>
        public bool printDebug = false;

        /// <summary>
        /// Sent as the pass query parameter on every web service URL, with spaces written as %20.
        /// </summary>
        public static string PASSWORD = "YOUR_WEB_SERVICE_PASSWORD";

        /// <summary>
        /// PlayerPrefs key under which GetDeviceId keeps the id; once present it is returned
        /// without querying the device again.
        /// </summary>
        public static string USER_KEY = "GoogleSpreadsheetsUserId";

        public static string CACHE_FOLDER = "GoogleSpreadSheets";

        public static string EDITOR_DEVICE_ID = "EditorTestDevice";

        /// <summary>
        /// Stored under USER_KEY when the Android serial comes back empty.
        /// </summary>
        public static string ANDROID_DEFAULT_DEVICE_ID = "AndroidTestDevice";

        public static string IOS_DEFAULT_DEVICE_ID = "IOsTestDevice";

        /// <summary>
        /// Field names read from the CheckVersion response; a missing field counts as false.
        /// </summary>
        public static string MUST_UPDATE_KEY = "mustUpdate";
        public static string FORCE_UPDATE_KEY = "forceUpdate";

        /// <summary>
        /// Prefixes for PlayerPrefs keys built as prefix + dataName + version, e.g. MustUpdate +
        /// data + 3 gives MustUpdatedata3, so each cached version keeps its own last answer from
        /// the service.
        /// </summary>
        public static string MUST_UPDATE_PREF_KEY = "MustUpdate";
        public static string FORCE_UPDATE_PREF_KEY = "ForceUpdate";
        /// <summary>
        /// Suffixed with dataName; holds DateTime.UtcNow.ToBinary() as a decimal string, written by
        /// MarkCheckDatetime and read by GetSecondsFromLastCheck.
        /// </summary>
        public static string LAST_CHECK_PREF_KEY = "LastCheck";
        /// <summary>
        /// Suffixed with dataName; compared with Application.version in GetData to wipe the temp
        /// cache after an application update.
        /// </summary>
        public static string LAST_APPLICATIONVERSION_PREF_KEY = "LastApplicationVersion";

        // The downloaded json keys
        public static string SHEETS_KEY = "sheets";
        /// <summary>
        /// ParseJsonData requires all four of these keys, otherwise it returns null and the payload
        /// is treated as invalid.
        /// </summary>
        public static string VERSION_KEY = "version";
        public static string BUILD_KEY = "build";
        public static string BUILDDATE_KEY = "buildDate";

        /// <summary>
        /// Resources.Load takes paths without extension, so the bundled copy must be named dataName
        /// + .bytes to load as a TextAsset.
        /// </summary>
        public static string RESOURCES_FILE_EXTENSION = ".bytes";
        /// <summary>
        /// Extension of the temp cache file, dataName + .dat inside GetTempPath().
        /// </summary>
        public static string CACHE_FILE_EXTENSION = ".dat";

        // Other options
        public bool overrideResourcesInEditorPlay = true;
        /// <summary>
        /// When true, GetData deletes the temp cache once per change of Application.version, so the
        /// next read falls back to the bundled Resources copy until a download replaces it.
        /// </summary>
        public bool refreshTemporalDataOnApplicationUpdate = true;

        // The web service script url
        public string webServiceUrl = string.Empty;

        // The unique data name used for downloaded data file names
        public string dataName = "data";

        // If true data will be checked on awake
        public bool checkDataOnStart = true;

        // The seconds after which the data download will be marked as timed-out
        public float updatingDataTimeout = 4f; // seconds

        // The number of total retries if the downloaded data is corrupt
        // Only used if there is no valid cached data
        public int invalidDataRetries = 2;

        // The seconds between succesive retries if the downloaded data is corrupt
        // Only used if there is no valid cached data
        public float delayBetweenRetries = 5f;

        // Check for updates every N seconds. Set to int.MaxValue to disable (not recommended).
        public int recheckDataEachSeconds = 60 * 60 * 4; // 4 hours

        // The seconds between succesive ticks to check if we must recheck for updates
        public float recheckTickTime = 60f;

        // Data structure
        public class Data
        {
            // Sheets saved as a JsonObject with one JsonNode for each sheet
            // Sheet node format is the one sent in the json
            public JsonObject sheets;
            // The version of the data
            public string version;

            // Version number used by some weird app management engines
            public int build;

            // Date of last edit
            public DateTime buildDate;
        }

        /// <summary>
        /// Receives the two flags from CheckVersionCoroutine, taken from the response or, on a
        /// connection error, from the values last saved for that version.
        /// </summary>
        public delegate void CheckVersionCallBack(bool mustUpdate, bool forceUpdate);
        public delegate void CheckVersionErrorCallBack();
        /// <summary>
        /// Carries parsed data both to GetData callers and between the internal download steps.
        /// </summary>
        public delegate void DataCallBack(Data data);
        public delegate void DataErrorCallBack();
        public delegate void StringCallBack(string str);
        public delegate void WaitCallBack();

        /// <summary>
        /// A concrete non-generic subclass lets Unity serialize the event, so listeners can be
        /// assigned in the inspector.
        /// </summary>
        [Serializable]
        public class UnityEventData : UnityEngine.Events.UnityEvent<Data>
        {

        }

        /// <summary>
        /// Event called when the current data is updated and is not being listened a callback
        /// </summary>
        public UnityEventData onNewVersionEvent;

        /// <summary>
        /// True from the start of GetData until a result or error is delivered; while set, further
        /// GetData calls only swap in their callbacks.
        /// </summary>
        private bool obtainingData = false;
        /// <summary>
        /// Single slot for the pending caller; both callbacks are nulled after either one runs, so
        /// a stored pair is consumed by the first delivery.
        /// </summary>
        private DataCallBack currentCallBack;
        private DataErrorCallBack currentErrorCallBack;
        private Coroutine localTimeout;

        // Serializers
        private BinaryFormatter formatter = new BinaryFormatter { Binder = new StringOnlyBinder() };

        /// <summary>
        /// Only plain strings are stored in the cache files, so any other type is rejected
        /// </summary>
        private class StringOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Throws for every type lookup. The cache files hold one serialized string, which the
            /// formatter reads without asking the binder, so any other content fails with
            /// SerializationException and the readers report no data.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("unexpected type in cached data: " + typeName);
            }
        }

        // Use this for initialization
        void Awake()
        {
            // Logged even with printDebug off; GetDeviceId may also store a default id in
            // PlayerPrefs on this first call.
            Debug.Log("[GoogleSpreadsheets]["+dataName+"] Device id  : "+GetDeviceId());
            // Keeps this component and its coroutines running across scene loads.
            DontDestroyOnLoad(gameObject);
            if (checkDataOnStart)
            {
                // With null callbacks the result only surfaces through onNewVersionEvent, unless a
                // caller registers a callback before this request ends.
                GetData(null, null);
            }
            // int.MaxValue disables the periodic recheck entirely.
            if (recheckDataEachSeconds != int.MaxValue)
            {
                StartCoroutine(RecheckDataCoroutine());
            }
        }

        /// <summary>
        /// Gets the stored data but first checks if we need to redownload a more recent version.
        /// </summary>
        /// <param name="callBack">Method to be called with the retrieved data is ready, be it online or cached</param>
        /// <param name="errorCallBack">Method to be called if we have an error downloading new data and the cached data is not valid</param>
        public void GetData(DataCallBack callBack, DataErrorCallBack errorCallBack)
        {
            // Only one fetch runs at a time. Example: Awake starts GetData(null, null); a Start
            // method then calls GetData(cb, err) while it runs, so cb and err fill the null slots
            // and receive that first request's result.
            if (obtainingData)
            {
                // A new callback overrides the previous one if in use
                // For now being only the error callback not replaced
                if (callBack != null)
                {
                    // A null callBack keeps the earlier pair, including its error callback.
                    currentCallBack = callBack;
                    currentErrorCallBack = errorCallBack;
                }
                return;
            }
            else
            {
                obtainingData = true;
                currentCallBack = callBack;
                currentErrorCallBack = errorCallBack;
                // The timeout of an earlier fetch must not answer this one.
                if (localTimeout != null)
                {
                    StopCoroutine(localTimeout);
                }
            }

            //Check if application Version changed... if so let's retreieve local data cache and check if data needs to be updated
            if (refreshTemporalDataOnApplicationUpdate && !GetSavedApplicationVersion().Equals(Application.version))
            {
                // With nothing saved yet, GetSavedApplicationVersion returns string.Empty, which
                // differs from any non-empty Application.version, so this also runs on first
                // launch.
                Log("using 'refresh temp data in application update' option. Application version change, removing temporal data.");
                DeleteTempData();
                // Saved after the delete so the wipe happens once per version change, not on every
                // GetData.
                SaveApplicationVersion();
            }

            // Temp cache first, bundled Resources copy second; null only if neither exists and
            // parses.
            Data offlineData = GetOfflineData();
            if (offlineData != null)
            {
                // We have stored data, so we check if we need to retreieve new one
                Log("checking if version " + offlineData.version + " is updated");
                // Starts a race: if the version check and any download have not finished within
                // updatingDataTimeout seconds, the cached data is delivered to the pending
                // callback anyway.
                localTimeout = StartCoroutine(LocalTimeoutCallBackCoroutine(offlineData));

                // CheckVersionData stamps the last check time before the request, so the periodic
                // recheck waits a full interval even if this check fails.
                CheckVersionData(offlineData.version, (bool mustUpdate, bool forceUpdate) =>
                {
                    // Check callback
                    if (!mustUpdate)
                    {
                        // We have a cached valid version
                        CallCurrentCallBack(offlineData, "data ok");
                    }
                    else
                    {
                        // Try to update data 
                        LogWarning("trying to update data (" + (forceUpdate ? "forced" : "not forced") + ")");
                        // forceUpdate decides whether a failed download retries or falls back to
                        // offlineData.
                        GetOnlineDataRecursive(invalidDataRetries, offlineData, forceUpdate);
                    }

                }, () =>
                {
                    // The version could not be check
                    // Use the cached data even if we don't know if it's up to date
                    CallCurrentCallBack(offlineData, "unable to check data version. Trusting current data state.");
                });
            }
            else
            {
                // We don't have a cached valid data version (corrupted or new user)
                LogWarning("There is no valid data version to check, downloading in force mode");
                // offlineData is null here, so a download that fails every retry ends in the error
                // callback.
                GetOnlineDataRecursive(invalidDataRetries, offlineData, true);
            }

        }
        /// <summary>
        /// Checks if we already have a new version of the data. 
        /// The dataurl has to return a json with a mustUpdate indicating if we already have the last version
        /// and with a forceURpdate indicating if we muss redownload regardless if we have a valid cached data
        /// </summary>
        /// <param name="version">The version number to pass to the url call</param>
        /// <param name="callBack">The method called with the httpresult</param>
        /// <param name="errorCallBack">The method called with the httpresult if the url call fails</param>
        private void CheckVersionData(string version, CheckVersionCallBack callBack, CheckVersionErrorCallBack errorCallBack)
        {
            //Guardar fecha de cuándo se comprueba la versión
            MarkCheckDatetime();
            StartCoroutine(CheckVersionCoroutine(version, callBack, errorCallBack));
        }

        /// <summary>
        /// Recursive method to get the online data.
        /// If no data can be retrieved and there is no cached data we try again with the same number of previous retries.
        /// 
        /// If there is cached data we use it.
        /// </summary>
        /// <param name="currentRetries">The current number of non-cached retries</param>
        /// <param name="offlineData">Data or valid cached data null</param>
        /// <param name="forcedUpdate">If true we need to redownload after some retries if we don't have valid cached data</param>
        private void GetOnlineDataRecursive(int currentRetries, Data offlineData, bool forcedUpdate)
        {
            // newVersion is true when there was no cached data or the version string differs,
            // which is what lets onNewVersionEvent fire for background fetches.
            GetOnlineData((Data data) =>
            {
                // Data get is a valid update
                CallCurrentCallBack(data, null, offlineData == null || offlineData.version != data.version);

            }, () =>
            {
                // Our data is not valid
                if (forcedUpdate)
                {
                    // We can't use cached data, we need to retry
                    if (currentRetries <= 0)
                    {
                        // We don't have cached data and we run out of retries so we just give up and call the errorcallback if any
                        CallCurrentErrorCallBack("unable to update invalid data");
                    }
                    else
                    {
                        // We wait and retry
                        StartCoroutine(WaitTime(delayBetweenRetries, () =>
                        {
                            // Example with invalidDataRetries = 2: attempts run with 2, 1 and 0
                            // retries left, delayBetweenRetries (5 s by default) apart, so three
                            // downloads are tried before the error callback.
                            GetOnlineDataRecursive(currentRetries - 1, offlineData, forcedUpdate);
                        }));
                    }
                }
                else
                {
                    // (probably is the first time) We have valid cached data called with the valid data used in the checking process
                    if (offlineData != null)
                    {
                        // A non-forced update failed, so the cached data stays in use and is
                        // delivered without marking a new version.
                        CallCurrentCallBack(offlineData);
                    }
                    else
                    {
                        // This never should happen because this coroutine should be called
                        // only if there is valid cached data, so we just return the error callback
                        CallCurrentErrorCallBack();
                    }

                }
            });
        }

        /// <summary>
        /// Returns the data in the currentCallBack as it has been obtained and the flag obtaining data marked as false
        /// </summary>
        /// <param name="data"></param>
        /// <param name="logMessageIfCallBAck"></param>
        private void CallCurrentCallBack(Data data, string logMessageIfCallBAck = null, bool newVersion = false)
        {
            // A pending callback takes precedence: when one exists, onNewVersionEvent is not
            // raised even for a new version.
            if (currentCallBack != null)
            {
                if (logMessageIfCallBAck != null)
                {
                    Log(logMessageIfCallBAck);
                }
                currentCallBack(data);
                currentCallBack = null;
                currentErrorCallBack = null;
            }
            else if (newVersion)
            {
                //We don't have a callback but we have a new version so we call the OnNewVersionEvent
                onNewVersionEvent.Invoke(data);
            }
            // Cleared on every path, including when nothing was waiting, which lets the next
            // GetData start a fresh fetch.
            obtainingData = false;
        }


        /// <summary>
        /// Returns an error if the currentErrorCallBack is not null and then the flag obtaining data is marked as false
        /// </summary>
        /// <param name="logErrorIfCallBack"></param>
        private void CallCurrentErrorCallBack(string logErrorIfCallBack = null)
        {
            // The log message is printed only when an error callback exists; otherwise this only
            // resets obtainingData.
            if (currentErrorCallBack != null)
            {
                if (logErrorIfCallBack != null)
                {
                    LogError(logErrorIfCallBack);
                }
                currentErrorCallBack();
                // Both slots are cleared so a later success cannot reach a caller that already got
                // an error.
                currentCallBack = null;
                currentErrorCallBack = null;
            }
            obtainingData = false;
        }

        /// <summary>
        /// Downloads the online data as it has to be.
        /// If data is correct the same data is returned to the callback method.
        /// If data is wrong an error is returned.
        /// 
        /// Once a data is correctly retreived it's deleted the last saved mustUpdate and forceUpdate marks.
        /// 
        /// If callback is null the method can still be called but there is no way to know
        /// </summary>
        /// <param name="callBack"></param>
        /// <param name="errorCallBack"></param>
        private void GetOnlineData(DataCallBack callBack, DataErrorCallBack errorCallBack)
        {
            // Returns immediately; the callbacks run from the coroutine once the request
            // completes.
            StartCoroutine(GetOnlineDataCoroutine(callBack, errorCallBack));
        }


        /// <summary>
        /// Retrieves the cached data in the temperal folder. If nothing in the temporal folder
        /// then it gets the cached data in the resources folder.
        /// 
        /// If there is no data in the local cache it returns null
        /// </summary>
        /// <returns></returns>
        private Data GetOfflineData()
        {
            Data offlineData = GetTempData();
            if (offlineData == null)
            {
                offlineData = GetResourcesData();
            }
            return offlineData;
        }


        /// <summary>
        /// Gets the cached data in the temporal folder if any.
        /// If there is no cached data or there is any errors or it's not valid it returns null
        /// </summary>
        /// <returns>The temporal cached data</returns>
        public Data GetTempData()
        {
            Data data = null;
            // Same file name that SaveTempData writes, so a successful download replaces what is
            // read here.
            string tempFile = Path.Combine(GetTempPath(), dataName + CACHE_FILE_EXTENSION);
            if (File.Exists(tempFile))
            {
                // The content is a BinaryFormatter-serialized string holding the raw JSON, as
                // written by SaveTempData.
                FileStream fileStream = new FileStream(tempFile, FileMode.Open);
                try
                {
                    // Deserialization failures are logged and leave data null, which makes
                    // GetOfflineData try the Resources copy.
                    string jsonString = (string)formatter.Deserialize(fileStream);
                    data = ParseJsonData(jsonString);
                    if (data == null)
                    {
                        LogError("bad json format : " + jsonString);
                    }
                }
                catch (SerializationException e)
                {
                    LogError("failed to deserialize. Reason: " + e.Message);
                }
                finally
                {
                    // Closed in finally so the file is released even when reading throws.
                    fileStream.Close();
                }
            }

            return data;
        }


        /// <summary>
        /// Gets the cched data in the Resources folder if any.
        /// If there is no cached data or there is any errors or it's not valid it returns null
        /// </summary>
        /// <returns>The resources cached data</returns>
        public Data GetResourcesData()
        {
            Data data = null;

            // For the default dataName this loads Resources/GoogleSpreadSheets/data.bytes, which
            // must use the same serialized-string format as the temp file.
            TextAsset textAsset = Resources.Load(CACHE_FOLDER + "/" + dataName) as TextAsset;
            if (textAsset != null)
            {

                // Wrapped in a stream so the shared formatter can read the asset bytes like the
                // temp file.
                Stream stream = new MemoryStream(textAsset.bytes);
                try
                {
                    string jsonString = (string)formatter.Deserialize(stream);
                    data = ParseJsonData(jsonString);
                    if (data == null)
                    {
                        LogError("bad json format : " + jsonString);
                    }
                }
                catch (SerializationException e)
                {
                    LogError("failed to deserialize. Reason: " + e.Message);
                }
                finally
                {
                    stream.Close();
                }
            }
            return data;
        }

        /// <summary>
        /// Parses a valid json
        /// </summary>
        /// <param name="jsonString">The json string</param>
        /// <returns>The data when correct and not null if corrupted</returns>
        private Data ParseJsonData(string jsonString)
        {
            Data data = null;
            // The payload root must be an object with named keys; any other root counts as corrupt.
            JsonObject json = JsonNode.ParseJsonString(jsonString) as JsonObject;
            if (json != null)
            {
                // A payload missing any of the four keys yields null, which every caller treats as
                // corrupt data.
                if (json.ContainsKey(SHEETS_KEY)
                    && json.ContainsKey(VERSION_KEY)
                    && json.ContainsKey(BUILD_KEY)
                    && json.ContainsKey(BUILDDATE_KEY))
                {
                    data = new Data();
                    data.sheets = (JsonObject)json[SHEETS_KEY];
                    data.version = (string)json[VERSION_KEY];
                    data.build = (int)json[BUILD_KEY];
                    // buildDate arrives as a string in the JSON and is parsed into a DateTime
                    // here.
                    data.buildDate = DateTime.Parse((string)json[BUILDDATE_KEY], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return data;
        }

        /// <summary>
        /// Checks if there is cached valid data in the Resources folder
        /// </summary>
        /// <returns>True if there is data, false if not</returns>
        private bool ExistResourcesData()
        {
            return Resources.Load(Path.Combine(CACHE_FOLDER, dataName + CACHE_FILE_EXTENSION)) != null;
        }

        /// <summary>
        /// Checks if there is cached valid data in the Resources or temporal folder
        /// </summary>
        /// <returns>True if there is data, false if not</returns>
        private bool CheckIfOfflineCacheExist()
        {
            // True if either cache source exists.
            return ExistTempData() || ExistResourcesData();
        }

        /// <summary>
        /// Coroutine to visit the check version url and call the calbacks depending in the response
        /// or call de error callback if the web connection fails
        /// 
        /// This method also stores the mustUpdate and forceUpdate values in the playerprefs
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callBack"></param>
        /// <param name="errorCallBack"></param>
        /// <returns></returns>
        private IEnumerator CheckVersionCoroutine(string version, CheckVersionCallBack callBack, CheckVersionErrorCallBack errorCallBack)
        {
            // Defaults to the answer last saved for this exact version, 0 meaning false when none
            // was saved, so an offline device reuses the previous verdict.
            bool mustUpdate = PlayerPrefs.GetInt(MUST_UPDATE_PREF_KEY + dataName + version, 0) == 1;
            bool forceUpdate = PlayerPrefs.GetInt(FORCE_UPDATE_PREF_KEY + dataName + version, 0) == 1;


            // The WWW request is polled once per frame until it reports done.
            WWW www = new WWW(CheckVersionUrl(version));
            while (!www.isDone)
            {
                yield return null;
            }

            // Error
            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                LogError("check online version connection error " + gameObject + www.error);
                www.Dispose();
                Log("checked offline version mustUpdate:" + mustUpdate + " forceUpdate:" + forceUpdate);
                // Connection errors still go to callBack, not errorCallBack, with the saved flags;
                // with nothing saved both are false and GetData keeps the cached data.
                callBack(mustUpdate, forceUpdate);
                yield break;
            }
            // Success
            string responseString = Encoding.UTF8.GetString(www.bytes);
            www.Dispose();
            if (responseString.Length > 0)
            {
                //Check that there was update (mustUpdate = true)
                JsonNode json = JsonNode.ParseJsonString(responseString);
                if (json != null)
                {
                    // A missing key means false, so an empty object {} tells GetData the cached
                    // version is current.
                    mustUpdate = json.ContainsKey(MUST_UPDATE_KEY) && (bool)json[MUST_UPDATE_KEY];
                    forceUpdate = json.ContainsKey(FORCE_UPDATE_KEY) && (bool)json[FORCE_UPDATE_KEY];

                    //Me guardo en el json que había un update y también el forceUpdate.
                    PlayerPrefs.SetInt(MUST_UPDATE_PREF_KEY + dataName + version, mustUpdate ? 1 : 0);
                    PlayerPrefs.SetInt(FORCE_UPDATE_PREF_KEY + dataName + version, forceUpdate ? 1 : 0);
                    Log("checked online version mustUpdate:" + mustUpdate + " forceUpdate:" + forceUpdate);
                    callBack(mustUpdate, forceUpdate);
                }
                else
                {
                    LogError("the check version json format is not correct : " + responseString);
                    // Unparsable or empty responses go to errorCallBack, which GetData answers by
                    // keeping the cached data.
                    errorCallBack();
                }
            }
            else
            {
                LogError("the check version response is empty");
                errorCallBack();
            }
        }

        /// <summary>
        /// Coroutine to visit the dataurl and call the calbacks depending in the response
        /// or call de error callback if the web connection fails or the data is invalid/corrupted        
        /// </summary>
        /// <param name="callBack"></param>
        /// <param name="errorCallBack"></param>
        /// <returns></returns>
        private IEnumerator GetOnlineDataCoroutine(DataCallBack callBack, DataErrorCallBack errorCallBack)
        {
            // Downloads the full payload; the same JSON text is both parsed and saved.
            WWW www = new WWW(GetDataUrl());
            while (!www.isDone)
            {
                yield return null;
            }

            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                // Network failure reports through errorCallBack, which GetOnlineDataRecursive
                // turns into a retry or a fallback.
                LogError("Connection error : " + www.error);
                www.Dispose();
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
                yield break;
            }

            string dataString = Encoding.UTF8.GetString(www.bytes);
            www.Dispose();

            if (dataString.Length > 0)
            {
                Data data = ParseJsonData(dataString);
                if (data == null)
                {
                    LogError("the data json format is not correct : " + dataString);
                    errorCallBack();
                }
                else
                {
                    // Limpiar los records de mustUpdate y forceUpdate que no hacen falta.
                    PlayerPrefs.DeleteKey(MUST_UPDATE_PREF_KEY + dataName + data.version);
                    PlayerPrefs.DeleteKey(FORCE_UPDATE_PREF_KEY + dataName + data.version);

                    // Saved before callBack runs, so the raw text becomes the temp cache that
                    // GetTempData reads next time.
                    SaveData(dataString);
                    callBack(data);
                }

            }
            else
            {
                LogError("the data response is empty");
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
            }
        }

        /// <summary>
        /// The coroutine to check if we must check for new data
        /// </summary>
        /// <returns></returns>
        private IEnumerator RecheckDataCoroutine()
        {
            while (true)
            {
                // With no saved check time this is double.MaxValue, so the first tick after Awake
                // calls GetData; GetData ignores the call if a fetch is already running.
                if (GetSecondsFromLastCheck() >= recheckDataEachSeconds)
                {
                    GetData(null, null);
                }
                // Real time, so it keeps ticking when Time.timeScale is 0. Example: with 14400
                // seconds and 60-second ticks, a check starts at most about a minute after four
                // hours have passed since the last one.
                yield return new WaitForSecondsRealtime(recheckTickTime);
            }
        }

        /// <summary>
        /// Coroutine to replicate the demmad of the data if connection fails
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IEnumerator LocalTimeoutCallBackCoroutine(Data data)
        {
            // Counts unscaled time, so pausing with timeScale does not stretch the timeout.
            float timer = 0f;
            while (timer <= updatingDataTimeout)
            {
                timer += Time.unscaledDeltaTime;
                yield return null;
            }
            // Runs whether or not the fetch has ended, unless a later fetch stopped it; if the
            // callback was already consumed it only resets obtainingData.
            CallCurrentCallBack(data, "connection timed out (local)");
        }

        /// <summary>
        /// Waits in real time, then invokes the callback; used to space download retries.
        /// </summary>
        private IEnumerator WaitTime(float seconds, WaitCallBack callBack)
        {
            yield return new WaitForSecondsRealtime(seconds);
            callBack();
        }


        private void SaveData(string data)
        {
            // Save data in temp folder
            SaveTempData(data);
            
        }
        private void DeleteData()
        {
            // Delete in temp folder
            DeleteTempData();
        }

        /// <summary>
        /// Creates data.dat file is the temporal folder with the json string
        /// </summary>
        /// <param name="data">The json string with data information</param>
        private void SaveTempData(string data)
        {
            string tempFile = Path.Combine(GetTempPath(), dataName + CACHE_FILE_EXTENSION);
            // FileMode.Create truncates any existing file, so the newest download fully replaces
            // the old cache.
            FileStream fileStream = new FileStream(tempFile, FileMode.Create);
            try
            {
                // Serializes the JSON text as a single string, the only form StringOnlyBinder lets
                // GetTempData read back.
                formatter.Serialize(fileStream, data);
                return;
            }
            catch (SerializationException e)
            {
                LogError("failed to serialize. Reason: " + e.Message);
                return;
            }
            finally
            {
                fileStream.Close();
                Log("saved data in Temporal folder");
            }
        }

        /// <summary>
        /// Deletes data.dat in the temporal folder
        /// </summary>
        public void DeleteTempData()
        {
            // Also removes a sibling .meta file if one exists.
            string tempFile = Path.Combine(GetTempPath(), dataName + CACHE_FILE_EXTENSION);
            if (File.Exists(tempFile))
            {
                try
                {
                    File.Delete(tempFile);
                    if (File.Exists(tempFile + ".meta"))
                    {
                        File.Delete(tempFile + ".meta");
                    }
                }
                catch (SerializationException e)
                {
                    LogError("failed to delete file " + tempFile + ". Reason: " + e.Message);
                }
            }
        }
        private bool ExistTempData()
        {
            string tempFile = Path.Combine(GetTempPath(), dataName + CACHE_FILE_EXTENSION);
            return File.Exists(tempFile);
        }

        public static string GetTempPath()
        {
            // Creates the folder on demand so callers can open files in it without checking.
            var dir = Path.Combine(Application.temporaryCachePath, CACHE_FOLDER);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <summary>
        /// Returns the path to where the cached data is stored in the Resources folder
        /// </summary>
        /// <returns>The path to resources cache folder</returns>
        public static string GetResourcesPath()
        {
            // Path do Resources on Windows and MAC
            string resources = Path.Combine(Application.dataPath, "Resources");
            // Built from Application.dataPath, which in the editor is the project's Assets folder,
            // so this is Assets/Resources/GoogleSpreadSheets.
            string dir = Path.Combine(resources, CACHE_FOLDER);
            return dir;
        }


        /// <summary>
        /// Saves the current timestamp
        /// </summary>
        private void MarkCheckDatetime()
        {
            // ToBinary keeps the DateTime kind together with the ticks, so GetSecondsFromLastCheck
            // restores the same UTC instant with FromBinary.
            PlayerPrefs.SetString(LAST_CHECK_PREF_KEY + dataName, DateTime.UtcNow.ToBinary().ToString());
        }

        /// <summary>
        /// Returns the seconds from the last check
        /// </summary>
        /// <returns></returns>
        private double GetSecondsFromLastCheck()
        {
            // double.MaxValue when no check has been stored, which always exceeds
            // recheckDataEachSeconds.
            double timeSinceLastCheck = double.MaxValue;
            if (PlayerPrefs.HasKey(LAST_CHECK_PREF_KEY + dataName))
            {
                long lastCheckDateTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(LAST_CHECK_PREF_KEY + dataName));
                timeSinceLastCheck = DateTime.UtcNow.Subtract(DateTime.FromBinary(lastCheckDateTimeBinary)).TotalSeconds;
            }
            return timeSinceLastCheck;
        }

        /// <summary>
        /// Stores the current application version
        /// </summary>
        private void SaveApplicationVersion()
        {
            PlayerPrefs.SetString(LAST_APPLICATIONVERSION_PREF_KEY + dataName, Application.version);
        }

        /// <summary>
        /// Gets the stored last application version
        /// </summary>
        /// <returns>most recent version string, empty string if no version has beenstored</returns>
        private string GetSavedApplicationVersion()
        {
            // The string.Empty default makes a fresh install look like a version change in
            // GetData.
            return PlayerPrefs.GetString(LAST_APPLICATIONVERSION_PREF_KEY + dataName, string.Empty);
        }

        /// <summary>
        /// Gets the url to request the spreadsheet document id
        /// It is possible that this method will be necessary in future versions
        /// </summary>
        /// <returns></returns>
        private string GetSpreadsheetIdUrl()
        {
            // Builds the query string by plain concatenation with the parameters pass, device and
            // action.
            return webServiceUrl + "?pass=" + PASSWORD.Replace(" ", "%20") + "&device=" + GetDeviceId() + "&action=GetSpreadsheetId";
        }

        /// <summary>
        /// Gets the url to check if there is an update available
        /// </summary>
        /// <param name="version">version being used to check updates</param>
        /// <returns></returns>
        private string CheckVersionUrl(string version)
        {
            // version is the cached data's version string; the service answers with the mustUpdate
            // and forceUpdate fields.
            return webServiceUrl + "?pass=" + PASSWORD.Replace(" ", "%20") + "&device=" + GetDeviceId() + "&version=" + version + "&action=CheckVersion";
        }

        /// <summary>
        /// Gets the url to download the data
        /// </summary>
        /// <returns></returns>
        private string GetDataUrl()
        {
            return webServiceUrl + "?pass=" + PASSWORD.Replace(" ", "%20") + "&device=" + GetDeviceId() + "&action=GetData";
        }

        /// <summary>
        /// Gets the device id or a test value
        /// Notes : without Read Phone State permission, this generates random numbers
        /// the boards where no Serial is present also generate random numbers
        /// </summary>
        /// <returns></returns>
        private string GetDeviceId()
        {
            string deviceId = string.Empty;

            // A stored id takes precedence, so the device is queried only until a default has been
            // saved.
            if (PlayerPrefs.HasKey(USER_KEY))
            {
                return PlayerPrefs.GetString(USER_KEY);
            }

            try
            {
                AndroidJavaObject buildObj = new AndroidJavaObject("android.os.Build");
                // Reads the static SERIAL field of android.os.Build through the Java bridge.
                deviceId = buildObj.GetStatic<string>("SERIAL");
                if (buildObj != null && string.IsNullOrEmpty(deviceId))
                {
                    // Only an empty serial is replaced with the default and stored; a non-empty
                    // serial is returned but not saved.
                    deviceId = ANDROID_DEFAULT_DEVICE_ID;
                    PlayerPrefs.SetString(USER_KEY, deviceId);
                }
            }
            //Means it is not in a device
            catch (Exception)
            {
                // Any exception from the Java bridge yields an empty id, so the URLs carry an
                // empty device parameter.
                return string.Empty;
            }

            return deviceId;
        }

        private void Log(string message)
        {
            if (printDebug)
            {
                Debug.Log("[GoogleSpreadsheets][" + dataName + "] " + message);
            }
        }
        private void LogWarning(string message)
        {
            if (printDebug)
            {
                Debug.LogWarning("[GoogleSpreadsheets][" + dataName + "] " + message);
            }
        }
        private void LogError(string message)
        {
            if (printDebug)
            {
                Debug.LogError("[GoogleSpreadsheets][" + dataName + "] " + message);
            }
        }
    }
}
