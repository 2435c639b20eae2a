/*
 * Requests data from the assigned GoogleSpreadsheet at start, logs the elapsed seconds or an
 * error, and subscribes a logging listener to onNewVersionEvent.
 */
using UnityEngine;
using System;

using AlleTro;
using UnityEngine.Events;

public class GoogleSpreadsheetTest : MonoBehaviour {

    public GoogleSpreadsheet gss1;

    void Start()
    {
        DateTime currentDate = DateTime.UtcNow;

        Debug.Log("Requesting data gss1...");
        int call1 = 1;

        //Add listener for new version even for gss1, in this case it's the same as the callback in the getData method but this is only to check if it works on start
        gss1.onNewVersionEvent.AddListener((AlleTro.GoogleSpreadsheet.Data data) => { Debug.Log("Yuhuuuuuuu new version!!!!!!"); });
        // Because this callback is set, a newly downloaded version reaches it instead of
        // onNewVersionEvent.
        gss1.GetData((AlleTro.GoogleSpreadsheet.Data data) => {
            Debug.Log("[call " + call1 + "]Time " + DateTime.UtcNow.Subtract(currentDate).TotalSeconds);
        }, () => { Debug.Log("[call " + call1 + "]Get data error"); });
    }

    /// <summary>
    /// Matches the UnityEventData signature so it can be attached to onNewVersionEvent.
    /// </summary>
    public void OnNewVersionEvent(GoogleSpreadsheet.Data data)
    {
        Debug.Log("Yohooooooo new version!!!!!!");
    }
}
