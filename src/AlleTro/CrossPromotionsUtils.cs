using System.Collections.Generic;
using Parse;

namespace AlleTro
{
    // Promotion fields may exist per os (androidX, iosX) or plain (X): the os field wins over the plain one.
    public static class CrossPromotionsUtils
    {
        public static string GetOsFieldKey(string key)
        {
#if UNITY_ANDROID
            return "android" + key;
#elif UNITY_IOS
            return "ios" + key;
#else
            return key;
#endif
        }

        public static T GetOsParseField<T>(string key, ParseObject parseObject)
        {
            string osKey = GetOsFieldKey(key);
            if (parseObject.ContainsKey(osKey))
                return parseObject.Get<T>(osKey);
            if (parseObject.ContainsKey(key))
                return parseObject.Get<T>(key);
            return default(T);
        }

        public static List<T> GetOsParseFieldList<T>(string key, ParseObject parseObject)
        {
            return GetOsParseField<List<T>>(key, parseObject);
        }
    }
}
