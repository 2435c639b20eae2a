using System;
using System.Collections.Generic;

namespace AlleTro
{
    [Serializable]
    public class Promotions
    {
        public static char OPTIONS_SEPARATOR = '=';
        public List<PromotionItem> rawList;
        public List<string> rawOptions;

        public bool IsValidPromotion<T>() where T : PromotionItem
        {
            return rawList != null && rawList.Count > 0 && typeof(T) == rawList[0].GetType();
        }

        /// <summary>
        /// The method get a type T (must be inherited from PromotionItem) of the promotions available in scene, if there is no valid promotions an empty list will be returned.
        /// The result will be List<T> built from the original List<PromotionItem>
        /// </summary>
        /// <typeparam name="T">The class inherited from PromotionItem</typeparam>
        /// <returns>Return List<T> built from the original List<PromotionItem></returns>
        public List<T> GetPromotionList<T>() where T : PromotionItem
        {
            List<T> elements = new List<T>();
            foreach (PromotionItem item in rawList)
            {
                elements.Add((T)item);
            }
            return elements;
        }

        /// <summary>
        /// The method get the options declared in Promotion object as dictionary.
        /// The options dictionary is formatted as KEY = VALUE.
        /// If the option was created falsely, KEY will be returned with VALUE as null.
        /// </summary>
        /// <returns>Return the options dictionary.</returns>
        public Dictionary<string, string> GetOptionsDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (rawOptions != null)
            {
                string[] splittedOptions;
                string key;
                string value;
                foreach (string option in rawOptions)
                {
                    splittedOptions = option.Split(OPTIONS_SEPARATOR);
                    if (splittedOptions.Length > 0)
                    {
                        key = splittedOptions[0];
                        value = splittedOptions.Length > 1 ? splittedOptions[1] : null;
                        dictionary.Add(key, value);
                    }
                }
            }
            return dictionary;
        }
    }
}
