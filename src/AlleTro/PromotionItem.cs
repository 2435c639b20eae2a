/*
 * Base for each promotion kind. Subclasses override ParsePromotion and use the texture cache
 * helpers, which store files under CrossPromotionsController.GetTemporaryPath, named after the
 * URL's last segment. GetClassTypeNames supplies the type names the controller queries as
 * promotiontype. The controller then rebuilds each type with Type.GetType from this namespace plus
 * that name.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Parse;

namespace AlleTro
{
    [Serializable]
    public abstract class PromotionItem
    {
        public const string PROMOTION_BUNDLEID_KEY = "bundleid";
        public const string PROMOTION_ACTIVE_KEY = "active";

        public string bundleId;

        /// <summary>
        /// Coroutine contract: call callBack once with the result; this base version rejects every
        /// row.
        /// </summary>
        public virtual IEnumerator ParsePromotion(ParseObject parseObject, IsValidPromotionCallback callBack)
        {
            callBack(false);
            yield break;
        }

        protected Texture2D LoadCacheTexture(string textureUrl)
        {
            Texture2D texture = null;
            // Takes the text after the last '/'; with no slash LastIndexOf gives -1, so the whole
            // string is used, and URLs sharing a last segment share one file.
            string textureName = textureUrl.Substring(textureUrl.LastIndexOf('/') + 1);
            string localFilePath = Path.Combine(CrossPromotionsController.GetTemporaryPath(), textureName);
            if (File.Exists(localFilePath))
            {
                // LoadImage replaces the 2x2 placeholder size with the decoded image's size.
                texture = new Texture2D(2, 2);
                texture.name = textureName;
                byte[] bytes = System.IO.File.ReadAllBytes(localFilePath);
                texture.LoadImage(bytes);
            }
            return texture;
        }

        protected bool SaveCacheTexture(Texture2D texture, string textureUrl)
        {
            string localFilePath = Path.Combine(CrossPromotionsController.GetTemporaryPath(), textureUrl.Substring(textureUrl.LastIndexOf('/') + 1));
            byte[] imageBytes;

            // Only a ".jpg" ending gives JPEG at quality 100; every other URL is stored as PNG.
            if (textureUrl.EndsWith(".jpg"))
                imageBytes = texture.EncodeToJPG(100);
            else if (textureUrl.EndsWith(".png"))
                imageBytes = texture.EncodeToPNG();
            else
                imageBytes = texture.EncodeToPNG();

            // Only IOException becomes false; other exceptions reach the calling coroutine.
            try
            {
                File.WriteAllBytes(localFilePath, imageBytes);
                return true;
            }
            catch (System.IO.IOException e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        public delegate void IsValidPromotionCallback(bool isValid);

        public static List<string> GetClassTypeNames()
        {
            Type[] types = Assembly.GetExecutingAssembly().GetTypes();
            List<string> typeStrings = new List<string>();
            Type type = typeof(PromotionItem);
            foreach (Type childType in types)
            {
                // Scans only the executing assembly; e.g. CarouselPromotion and IconPromotion
                // qualify, while the abstract base does not.
                if (childType.IsClass && !childType.IsAbstract && childType.IsSubclassOf(type) && childType.Namespace == type.Namespace)
                {
                    typeStrings.Add(childType.Name);
                }
            }
            return typeStrings;
        }
    }
}
