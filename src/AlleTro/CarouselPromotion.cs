/*
 * Turns one Parse promotion row into a carousel entry. It reads bundle id, order, title and url,
 * and rejects the row if any of those strings is empty. It then gets an icon and an image texture,
 * each from the local cache or else by download, and writes each download back to the cache. It
 * runs as a coroutine started by CrossPromotionsController.QueryPromotions and calls the callback
 * exactly once on every path, with true only when checkValidPromotion passes after both textures
 * are resolved.
 */
using UnityEngine;
using System;
using Parse;
using System.Collections;

namespace AlleTro
{ 
    /// <summary>
    /// Serializable because the controller saves whole Promotions lists with BinaryFormatter;
    /// Texture2D fields go through Texture2DSerializationSurrogate.
    /// </summary>
    [Serializable]
    public class CarouselPromotion : PromotionItem
    {
        /// <summary>
        /// Field names read from the Parse row; the bundle id uses the inherited
        /// PROMOTION_BUNDLEID_KEY.
        /// </summary>
        public const string PROMOTION_ORDER_KEY = "order";
        public const string PROMOTION_TITLE_KEY = "title";
        public const string PROMOTION_URL_KEY = "url";
        public const string PROMOTION_ICON_KEY = "icon";
        public const string PROMOTION_IMAGE_KEY = "image";

        [SerializeField]
        public int order;
        public string title;
        [SerializeField]
        public Texture2D icon;
        [SerializeField]
        public Texture2D image;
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
            ParseFile imageFile = CrossPromotionsUtils.GetOsParseField<ParseFile>(PROMOTION_IMAGE_KEY, parseObject);

            // Both files must be present; a row with only one of them is rejected without any
            // download.
            if (iconFile != null && imageFile != null)
            {
                // Spaces become %20 so the string works as a request URL, and the same escaped
                // string is the cache key, e.g. ".../my icon.png" is cached as "my%20icon.png".
                string iconUrl = iconFile.Url.ToString().Replace(" ", "%20"); 
                icon = LoadCacheTexture(iconUrl);
                if (icon == null)
                {
                    WWW www = new WWW(iconUrl);
                    // Yields null so the coroutine resumes next frame, polling until the request
                    // finishes.
                    while (!www.isDone)
                        yield return null;

                    // On a download error the icon stays null, the image is still fetched, and
                    // checkValidPromotion later rejects the promotion.
                    if (www != null && string.IsNullOrEmpty(www.error))
                    {
                        icon = www.texture;
                        // A texture that cannot be written to the cache rejects the whole
                        // promotion even though it downloaded.
                        if (!SaveCacheTexture(icon, iconUrl))
                        {
                            www.Dispose();
                            callBack(false);
                            yield break;
                        }
                    }
                    www.Dispose();
                }

                string imageUrl = imageFile.Url.ToString().Replace(" ", "%20");
                image = LoadCacheTexture(imageUrl);
                if (image == null)
                {
                    WWW www = new WWW(imageUrl);
                    while (!www.isDone)
                        yield return null;

                    if (www != null && string.IsNullOrEmpty(www.error))
                    {
                        image = www.texture;
                        if (!SaveCacheTexture(image, imageUrl))
                        {
                            www.Dispose();
                            callBack(false);
                            yield break;
                        }
                    }
                    www.Dispose();
                }

                // The strings were already checked above, so only a missing texture can fail here.
                callBack(checkValidPromotion());
            }
            else
            {
                callBack(false);
            }
        }

        /// <summary>
        /// Checks fields in order and logs a warning only for the first missing one.
        /// </summary>
        private bool checkValidPromotion()
        {
            if (string.IsNullOrEmpty(bundleId))
            {
                Debug.LogWarning("The carousel promotion is not valid. Promotion doesn't have bundleId!");
                return false;
            }

            if (string.IsNullOrEmpty(title))
            {
                Debug.LogWarning("The carousel promotion is not valid. Promotion doesn't have title!");
                return false;
            }

            if (icon == null)
            {
                Debug.LogWarning("The carousel promotion is not valid. Promotion doesn't have icon!");
                return false;
            }

            if (image == null)
            {
                Debug.LogWarning("The carousel promotion is not valid. Promotion doesn't have image!");
                return false;
            }

            if (string.IsNullOrEmpty(url))
            {
                Debug.LogWarning("The carousel promotion is not valid. Promotion doesn't have url!");
                return false;
            }
            return true;
        }
    }
}
