/*
 * Returns the scene's ReportsGameObjectSingleton, creating one on an unnamed GameObject hidden
 * from the hierarchy and left out of builds when none exists.
 */
using UnityEngine;

public class ReportsGameObjectSingleton : MonoBehaviour
{
    public static MonoBehaviour GetComponent()
    {
        ReportsGameObjectSingleton component = FindObjectOfType<ReportsGameObjectSingleton>();
        if (component == null)
        {
            component = new GameObject(string.Empty).AddComponent<ReportsGameObjectSingleton>();
            component.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInBuild;
        }
        return component;
    }
}
