/*
 * Fetches the app's record from the iTunes lookup service by bundle id and stores its numeric
 * track id in appID. OpenShop opens the app's Google Play page for the same bundle id through a
 * bridge call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

using PellaLio;

public class RateUs : MonoBehaviour
{
  	int appID;
    
    void Start()
    {

    }

    IEnumerator getAppInfo()
    {
        WWW www = new WWW("http://itunes.apple.com/lookup?bundleId=" + AppEventHandlerData.Instance.BundleId);
        // Waits for the request to finish before parsing its text.
        yield return www;
        // Any failure, such as no results key or an empty results array, is caught. A warning is
        // logged only in debug builds, and appID keeps its previous value.
        try
        {
            bool ValueExists = PellaLio.JsonNode.ParseJsonString(www.text).ContainsKey("results");
            Debug.Log ("Json: " + www.text + " " + ValueExists);
            JsonNode N = JsonNode.ParseJsonString(www.text);
            Debug.Log("trackID: " + N["results"][0]["trackId"].ToJsonPrettyPrintString());
            appID = (int)N["results"][0]["trackId"];
            Debug.Log (appID);
        }
        catch (Exception e)
        {
            if(Debug.isDebugBuild)
            {
                Debug.LogWarning("Failed on UIRateUS. Reason: " + e.Message);
            }

        }
    }

    public void OpenShop()
    {
        AlleTro.Bridge.openUrl("https://play.google.com/store/apps/details?id=" + AppEventHandlerData.Instance.BundleId);
    }
}
