#if UNITY_ANDROID
using System;
using GoogleMobileAds;

using UnityEngine;

namespace GoogleMobileAds.Api {
public class AdFailedToLoadEventArgs : EventArgs {
    public string Message { get; set; }
}
}
#endif
