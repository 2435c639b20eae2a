/*
 * Same flow as the carousel entry, but with a single texture. It reads bundle id, order, title and
 * url from the Parse row and rejects it when any string is empty or there is no icon file.
 * Otherwise it loads the icon from the local cache, or downloads and caches it. The callback runs
 * exactly once, with true only when checkValidPromotion passes.
 */
using UnityEngine;
using System;
using System.Collections;
using Parse;
using System.Collections.Generic;

namespace AlleTro
{
    /// <summary>
    /// Serializable so it can sit in the Promotions list the controller saves with BinaryFormatter.
    /// </summary>
    [Serializable]
    public class IconPromotion : PromotionItem
    {
        public const string PROMOTION_ORDER_KEY = "order";
        public const string PROMOTION_TITLE_KEY = "title";
        public const string PROMOTION_ICON_KEY = "icon";
        public const string PROMOTION_URL_KEY = "url";
        public int order;
        public string title;
        [SerializeField]
        public Texture2D icon;
        public string url;

        public override IEnumerator ParsePromotion(ParseObject parseObject, IsValidPromotionCallback callBack)
        {
            bundleId = CrossPromotionsUtils.GetOsParseField<string>(PROMOTION_BUNDLEID_KEY, parseObject);
            order = CrossPromotionsUtils.GetOsParseField<int>(PROMOTION_ORDER_KEY, parseObject);
            title = CrossPromotionsUtils.GetOsParseField<string>(PROMOTION_TITLE_KEY, parseObject);
            url = CrossPromotionsUtils.GetOsParseField<string>(PROMOTION_URL_KEY, parseObject);

            if (string.IsNullOrEmpty(bundleId) || string.IsNullOrEmpty(title) || string.IsNullOrEmpty(url))
            {
                callBack(false);
                yield break;
            }

            ParseFile iconFile = CrossPromotionsUtils.GetOsParseField<ParseFile>(PROMOTION_ICON_KEY, parseObject);

            if (iconFile != null)
            {
                // The escaped URL doubles as the cache key; the file is named after its last path
                // segment.
                string iconUrl = iconFile.Url.ToString().Replace(" ", "%20");
                icon = LoadCacheTexture(iconUrl);
                // Null means no cached file, so the icon is downloaded, waiting one frame per
                // poll.
                if (icon == null)
                {
                    WWW www = new WWW(iconUrl);
                    while (!www.isDone)
                        yield return null;

                    // On a download error the icon stays null and checkValidPromotion reports
                    // false.
                    if (www != null && string.IsNullOrEmpty(www.error))
                    {
                        icon = www.texture;
                        // Failing to write the cache rejects the promotion even though the texture
                        // arrived.
                        if (!SaveCacheTexture(icon, iconUrl))
                        {
                            www.Dispose();
                            callBack(false);
                            yield break;
                        }
                    }
                    www.Dispose();
                }
                callBack(checkValidPromotion());
            }
            else
            {
                callBack(false);
            }
        }

        /// <summary>
        /// Stops at the first missing field and logs which one; bundle id, title and url were
        /// already checked, so in practice only the icon can fail.
        /// </summary>
        private bool checkValidPromotion()
        {
            if (string.IsNullOrEmpty(bundleId))
            {
                Debug.LogWarning("The icon promotion is not valid. Promotion doesn't have bundleId!");
                return false;
            }

            if (string.IsNullOrEmpty(title))
            {
                Debug.LogWarning("The icon promotion is not valid. Promotion doesn't have title!");
                return false;
            }

            if (icon == null)
            {
                Debug.LogWarning("The icon promotion is not valid. Promotion doesn't have icon!");
                return false;
            }

            if (string.IsNullOrEmpty(url))
            {
                Debug.LogWarning("The icon promotion is not valid. Promotion doesn't have url!");
                return false;
            }
            return true;
        }
    }
}
