/*
 * Returns the scene's CrossPromotionsGameObjectSingleton, creating one on an unnamed GameObject hidden
 * from the hierarchy and left out of builds when none exists. It runs the cross promotion coroutines.
 */
using UnityEngine;

namespace AlleTro
{
    public class CrossPromotionsGameObjectSingleton : MonoBehaviour
    {
        public static MonoBehaviour GetComponent()
        {
            CrossPromotionsGameObjectSingleton component = FindObjectOfType<CrossPromotionsGameObjectSingleton>();
            if (component == null)
            {
                component = new GameObject(string.Empty).AddComponent<CrossPromotionsGameObjectSingleton>();
                component.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInBuild;
            }
            return component;
        }
    }
}
