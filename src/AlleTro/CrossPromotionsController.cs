using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Linq;

namespace AlleTro
{
    public class CrossPromotionsController
    {
        public const bool DEBUG = false;
        public const bool CACHE = true;

        public const string PROMOTIONS_CACHE_DIR = "CrossPromotions/";
        public const string PROMOTIONS_CACHE_EXPIRATION_DATE_KEY = "PromotionsCacheExpirationDate";
        public const string PROMOTIONS_CACHE_FILENAME = "CrossPromotionsPromotions.dat";

        public const string TABLE_KEY = "CrossPromotion";
        public const string TAG_KEY = "tag";
        public const string PROMOTION_ID_KEY = "promotionid";
        public const string PROMOTION_TYPE_KEY = "promotiontype";
        public const string PROMOTION_TIME_KEY = "promotiontime";
        public const string PROMOTION_OPTIONS_KEY = "options";
        public const string PROMOTION_ACTIVE_KEY = "active";
        [Obsolete("This attribute is obsolete. Use iospending,androidpending or pending instead")]
        public const string PROMOTION_PENDINGIOS_KEY = "pendingios";
        public const string PROMOTION_PENDING_KEY = "pending";

        private static HashSet<string> installedBundleIds;
        private static bool isLoaded = false; //Controll if the cache folder was created. 

        public delegate void GetPromotionsCallback(Promotions promotions);

        public static void GetPromotions(string promotionTag, List<string> promotionTypes, GetPromotionsCallback callBack)
        {
            if (!isLoaded)
            {
                CreateCacheFolder();
                isLoaded = true;
            }

            List<string> tags = new List<string>();
            tags.Add(Application.bundleIdentifier);
            tags.Add(promotionTag);

            if(LoadPromotionsCacheExpirationDate(promotionTag) <= DateTime.UtcNow)
            {
                Log("Promotions Time expired");
                CrossPromotionsGameObjectSingleton.GetComponent().StartCoroutine(QueryPromotions(promotionTag, tags, promotionTypes, (Promotions onlinePromotions) =>
                {
                    if (callBack != null)
                    {
                        if (onlinePromotions != null)
                        {
                            Log("Promotions Time expired and online promotions");
                            callBack(onlinePromotions);
                        }
                        else
                        {
                            Log("Promotions Time expired and not online promotions");
                            callBack(LoadPromotionsCache(promotionTag));
                        }
                    }
                }));
            }
            else
            {
                Promotions cachePromotion = LoadPromotionsCache(promotionTag);
                if (cachePromotion != null)
                {
                    if (callBack != null)
                    {
                        Log("Promotions Time not expired and cached promotions");
                        callBack(cachePromotion);
                    }
                }
                else
                {
                    CrossPromotionsGameObjectSingleton.GetComponent().StartCoroutine(QueryPromotions(promotionTag, tags, promotionTypes, (Promotions onlinePromotions) =>
                    {
                        if (onlinePromotions != null && callBack != null)
                        {
                            Log("Promotions Time not expired and not cached promotions");
                            callBack(onlinePromotions);
                        }
                    }));
                }
            }
        }

        public static void GetPromotions(string promotionTag, GetPromotionsCallback callBack)
        {
            List<string> promotionTypes = PromotionItem.GetClassTypeNames();
            GetPromotions(promotionTag, promotionTypes, callBack);
        }

        public static string GetTemporaryPath()
        {
            return Path.Combine(Application.temporaryCachePath, PROMOTIONS_CACHE_DIR);
        }

        private static IEnumerator QueryPromotions(string promotionTag, List<string> tags, List<string> promotionTypes, GetPromotionsCallback callBack)
        {
            // [Query 0]: Query the Application bundleid and the promotionTag associated with a supported Promotion.

            ParseQuery<ParseObject> tagsQuery = ParseObject.GetQuery(TABLE_KEY);
            tagsQuery = tagsQuery.WhereContainedIn(TAG_KEY, tags);
            tagsQuery = tagsQuery.WhereContainedIn(PROMOTION_TYPE_KEY, promotionTypes);
            tagsQuery = tagsQuery.WhereEqualTo(PROMOTION_ACTIVE_KEY, true);
            tagsQuery = tagsQuery.WhereNotEqualTo(PROMOTION_PENDING_KEY, Application.bundleIdentifier);
            tagsQuery = tagsQuery.WhereNotEqualTo(CrossPromotionsUtils.GetOsFieldKey(PROMOTION_PENDING_KEY), Application.bundleIdentifier);
					

            System.Threading.Tasks.Task<IEnumerable<ParseObject>> currentTask;

            // Try to start the query task
            try
            {
                currentTask = tagsQuery.FindAsync();
                if (currentTask == null)
                {
                    LogError("The query task is null. This musn't be happening.");
                    callBack(null);
                    yield break;
                }
            }
            catch(Exception exception)
            {
                LogException(exception);
                callBack(null);
                yield break;
            }

            // Wait for the task.
            while (!currentTask.IsCompleted)
                yield return null;

            // Check if the task was exception free.
            if (currentTask.Exception == null && !currentTask.IsCanceled && !currentTask.IsFaulted)
            {
                ParseObject promotionObject = FilterPromotions(GetTaskResult(currentTask));
                if (promotionObject != null)
                {
                    Promotions promotions = new Promotions();
                    promotions.rawOptions = CrossPromotionsUtils.GetOsParseFieldList<string>(PROMOTION_OPTIONS_KEY, promotionObject);
                    string promotionId = CrossPromotionsUtils.GetOsParseField<string>(PROMOTION_ID_KEY, promotionObject);
                    string promotionType = CrossPromotionsUtils.GetOsParseField<string>(PROMOTION_TYPE_KEY, promotionObject);
                    float promotionTime = CrossPromotionsUtils.GetOsParseField<float>(PROMOTION_TIME_KEY, promotionObject);
                    if (promotionId == null || promotionType == null)
                    {
                        LogError("Some promotion fields don't exist.");
                        callBack(null);
                        yield break;
                    }

                    //[Query 1]: Query the Promotion Table.
                    ParseQuery<ParseObject> promotionQuery = ParseObject.GetQuery(promotionId);
                    promotionQuery = promotionQuery.WhereEqualTo(PROMOTION_ACTIVE_KEY, true);

                    try
                    {
                        currentTask = promotionQuery.FindAsync();
                        if (currentTask == null)
                        {
                            LogError("The query task is null. This musn't be happening.");
                            callBack(null);
                            yield break;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogException(exception);
                        callBack(null);
                        yield break;
                    }

                    // Wait for the task.
                    while (!currentTask.IsCompleted)
                        yield return null;

                    // Check if the task was exception free.
                    if (currentTask.Exception == null && !currentTask.IsCanceled && !currentTask.IsFaulted) 
                    {
                        IEnumerable<ParseObject> promotionElements = GetTaskResult(currentTask);
                        promotions.rawList = new List<PromotionItem>();
                        foreach (ParseObject promotionElement in promotionElements)
                        {
                            if (IsValidPromotion(promotionElement))
                            {
                                Type promotionClassType = Type.GetType(typeof(CrossPromotionsController).Namespace + "." + promotionType);
                                if (promotionClassType != null)
                                {
                                    PromotionItem promotion = (PromotionItem)Activator.CreateInstance(promotionClassType);
                                    yield return CrossPromotionsGameObjectSingleton.GetComponent().StartCoroutine(promotion.ParsePromotion(promotionElement, (bool isValidPromotion) =>
                                    {
                                        if (isValidPromotion)
                                        {
                                            promotions.rawList.Add(promotion);
                                        }
                                    }));
                                }
                                else
                                {
                                    LogWarning(promotionType + " is not a supported promotion type included in types [" + ListToString(promotionTypes) + "]");
                                }
                            }
                        }
                        if (promotions.rawList.Count > 0)
                        {
                            // Generate the Promotion Cache Expiration Date
                            SavePromotionsCacheExpirationDate(promotionTag, DateTime.UtcNow.AddHours(promotionTime));
                            // Save the Cache Promotion
                            SavePromotionsCache(promotionTag, promotions);

                            callBack(promotions);
                        }
                        else
                        {
                            LogWarning("There is no valid promotion elements in " + promotionId + " promotion");
                            callBack(null);
                        }
                    }
                    else
                    {
                        LogError("The " + promotionId + " query task has been canceled or faulted");
                        if (currentTask.Exception != null)
                        {
                            Debug.LogException(currentTask.Exception);
                        }
                        callBack(null);
                    }
                }
                else
                {
                    LogWarning("There is no supported promotions of types [" + ListToString(promotionTypes) + "] associated to tags: " + ListToString(tags));
                    callBack(null);
                }
            }
            else
            {
                LogError("The crosspromotion query task has been canceled or faulted. Maybe there is no internet connection.");
                if (currentTask.Exception != null)
                {
                    LogException(currentTask.Exception);
                }
                callBack(null);
            }
        }

        private static ParseObject FilterPromotions(IEnumerable<ParseObject> promotionObjects)
        {
            ParseObject promotion = null;
            if (promotionObjects != null)
            {
                foreach (ParseObject element in promotionObjects)
                {
                    if (element.ContainsKey(TAG_KEY) && element.Get<string>(TAG_KEY).Equals(Application.bundleIdentifier))
                    {
                        promotion = element;
                    }
                    else if (promotion == null)
                    {
                        promotion = element;
                    }
                }
            }

            return promotion;
        }

        private static IEnumerable<ParseObject> GetTaskResult(System.Threading.Tasks.Task<IEnumerable<ParseObject>> task)
        {
            IEnumerable<ParseObject> taskResults = null;
            try
            {
                taskResults = task.Result;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return taskResults;
        }

        private static bool IsValidPromotion(ParseObject promotion)
        {
            string bundleId = null;

            bundleId = CrossPromotionsUtils.GetOsParseField<string>(PromotionItem.PROMOTION_BUNDLEID_KEY, promotion);
            if (string.IsNullOrEmpty(bundleId))
            {
                LogWarning("The promotion is not valid. There is no bundle id in the promotion!");
                return false;
            }

            return !GetInstalledBundleIds().Contains(bundleId);
        }

        private static void SavePromotionsCache(string promotionTag, Promotions promotions)
        {
            SurrogateSelector surrogateSelector = new SurrogateSelector();
            surrogateSelector.AddSurrogate(typeof(Texture2D), new StreamingContext(StreamingContextStates.All), new Texture2DSerializationSurrogate());

            BinaryFormatter bf = new BinaryFormatter();
            bf.SurrogateSelector = surrogateSelector;
            FileStream file = new FileStream(Path.Combine(GetTemporaryPath(), promotionTag + PROMOTIONS_CACHE_FILENAME), FileMode.Create);

            try
            {
                bf.Serialize(file, promotions);
            }
            catch (SerializationException e)
            {
                LogError("Failed to serialize. Reason: " + e.Message);
            }
            finally
            {
                file.Close();
            }
        }

        private static Promotions LoadPromotionsCache(string promotionTag)
        {
            Promotions promotions = null;
            string filename = Path.Combine(GetTemporaryPath(), promotionTag + PROMOTIONS_CACHE_FILENAME);
            if (File.Exists(filename))
            {
                FileStream file = new FileStream(filename, FileMode.Open);
                try
                {
                    SurrogateSelector surrogateSelector = new SurrogateSelector();
                    surrogateSelector.AddSurrogate(typeof(Texture2D), new StreamingContext(StreamingContextStates.All), new Texture2DSerializationSurrogate());
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.SurrogateSelector = surrogateSelector;
                    promotions = (Promotions)bf.Deserialize(file);
                }
                catch (SerializationException e)
                {
                    LogError("Failed to deserialize. Reason: " + e.Message);
                }
                finally
                {
                    file.Close();
                }
            }
            return promotions;
        }

        private static DateTime LoadPromotionsCacheExpirationDate(string promotionTag)
        {
            string promotionTagKeyExpiration = promotionTag + PROMOTIONS_CACHE_EXPIRATION_DATE_KEY;

            if (PlayerPrefs.HasKey(promotionTagKeyExpiration))
            {
                return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(promotionTagKeyExpiration)));
            }
            return DateTime.MinValue;
        }

        private static void SavePromotionsCacheExpirationDate(string promotionTag, DateTime date)
        {
            PlayerPrefs.SetString(promotionTag + PROMOTIONS_CACHE_EXPIRATION_DATE_KEY, date.ToBinary().ToString());
        }

        private static HashSet<string> GetInstalledBundleIds()
        {
            if (installedBundleIds == null)
            {
                installedBundleIds = new HashSet<string>();
                installedBundleIds.Add(Application.bundleIdentifier);
#if UNITY_ANDROID
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (unityPlayer != null)
                {
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    if (currentActivity != null)
                    {
                        AndroidJavaClass packageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
                        if (packageManagerClass != null)
                        {
                            int GET_ALL_APPS_FLAG = packageManagerClass.GetStatic<int>("GET_META_DATA");
                            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                            if (packageManager != null)
                            {
                                AndroidJavaObject applicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", GET_ALL_APPS_FLAG);
                                if (applicationInfoList != null)
                                {
                                    int numInstalledApps = applicationInfoList.Call<int>("size");
                                    for (int i = 0; i < numInstalledApps; i++)
                                    {
                                        AndroidJavaObject appAtPos = applicationInfoList.Call<AndroidJavaObject>("get", i);
                                        if (appAtPos != null)
                                            installedBundleIds.Add(appAtPos.Get<string>("packageName"));
                                    }
                                }
                            }
                        }
                    }
                }
#endif
            }

            return installedBundleIds;
        }

        private static string ListToString(List<string> list)
        {
            string s = string.Empty;
            foreach (string str in list)
            {
                s += (str + ",");
            }
            return s.TrimEnd(',');
        }

        //THIS IS A TEST METHOD! CALL IT WHEN YOU WANT TO CLEAN CACHE.
        private static void DeleteCacheFolder()
        {
            if (Directory.Exists(GetTemporaryPath()))
                Directory.Delete(GetTemporaryPath(), true);

            if (!Directory.Exists(GetTemporaryPath()))
                Directory.CreateDirectory(GetTemporaryPath());
        }

        //THIS IS A TEST METHOD! CALL IT WHEN YOU WANT TO CLEAN PREFS.
        private static void DeletePrefs()
        {
            PlayerPrefs.DeleteKey(CarouselPromotionsViewController.SHOW_ON_START_VERSION_KEY);
            PlayerPrefs.DeleteKey(CarouselPromotionsViewController.SHOW_ON_START_TIMES_KEY);
            PlayerPrefs.DeleteKey(CarouselPromotionsViewController.SHOW_ON_START_PROMOTIONS_HASH_KEY);
        }

        private static void CreateCacheFolder()
        {
            if (!Directory.Exists(GetTemporaryPath()))
                Directory.CreateDirectory(GetTemporaryPath());
        }

        private static void Log(string message)
        {
            if (DEBUG)
            {
                Debug.Log("<color=#32CD32>" + message + "</color>");
            }
        }

        private static void LogWarning(string message)
        {
            if (DEBUG)
            {
                Debug.LogWarning("<color=#32CD32>" + message + "</color>");
            }
        }

        private static void LogError(string message)
        {
            if (DEBUG)
            {
                Debug.LogError("<color=#FF0000>" + message + "</color>");
            }
        }

        private static void LogException(Exception exception)
        {
            if (DEBUG)
            {
                LogError("An exception ocurred");
                Debug.LogException(exception);
            }
        }
    }
}
