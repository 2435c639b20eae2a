/*
 * Wraps a Google Mobile Ads interstitial and relays its callbacks to the game. AdMobAds turns each
 * SDK callback into an AdEvent on the synchronized queue of one hidden, persistent
 * AdMobAdsGameObject. That object's Update drains the queue into AdMobAds.RunEvent, which raises
 * the matching public event. Callers construct an instance, then call requestAdmobAd to load,
 * showAdmobAd to display, and destroyAdMobAd to release both the ad and the helper object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace AlleTro
{
    // This is used instead of Update() to process Ad events on the main Unity thread.
    // It is a simple MonoBehaviour class that will be hidden.
    // Attaching Ad events to this class prevents the Ad from firing all its events
    // on the mobile's thread, lessening any performance issues.

    public class AdMobAdsGameObject : MonoBehaviour
    {
        public enum AdStates { AdLoaded, AdFailed, AdOpened, AdClosed };

        /// <summary>
        /// SDK callbacks fill this queue and Update empties it; the Synchronized wrapper lets both
        /// sides use it without extra locking.
        /// </summary>
        public Queue adEvents = Queue.Synchronized(new Queue());

        public class AdEvent
        {
            public AdStates adState;
            public object sender;
            public EventArgs args;
            public AdEvent(AdStates _adState, object _sender, EventArgs _args)
            {
                adState = _adState;
                sender = _sender;
                args = _args;
            }
        }

        AdEvent e;
        AdMobAds admobInstance;

        /// <summary>
        /// Reuses any AdMobAdsGameObject already in the scene, otherwise creates a hidden one that
        /// survives scene loads; either way it is repointed at the given AdMobAds, so queued events
        /// reach whichever instance called last.
        /// </summary>
        public static AdMobAdsGameObject GetInstance(AdMobAds admobInstance)
        {
            var instance = FindObjectOfType<AdMobAdsGameObject>();

            if (instance == null)
            {
                instance = new GameObject(string.Empty).AddComponent<AdMobAdsGameObject>();
                instance.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInBuild;
				DontDestroyOnLoad (instance.gameObject);
            }

            instance.admobInstance = admobInstance;

            return instance;
        }

        void Update()
        {
            // Drains everything queued since the previous frame, so several callbacks arriving
            // between frames are all dispatched in arrival order within one Update.
            while (adEvents.Count > 0)
            {
                e = (AdEvent)adEvents.Dequeue();
                admobInstance.RunEvent(e);
            }
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
    
    public class AdMobAds
    {

        private GoogleMobileAds.Api.InterstitialAd adMobInterstitial;

        private AdMobAdsGameObject gameObjectInstance;

        /// <summary>
        /// Each event starts with an empty delegate, so RunEvent can raise it even when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLoaded = delegate { };
        public event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> OnAdOpening = delegate { };
        public event EventHandler<EventArgs> OnAdClosed = delegate { };

        public AdMobAds(string adUnit)
        {
            adMobInterstitial = new GoogleMobileAds.Api.InterstitialAd(adUnit);

            // The SDK handlers below only log and enqueue; listeners of the public events run
            // later, on Unity's main thread, when this object's Update drains the queue.
            gameObjectInstance = AdMobAdsGameObject.GetInstance(this);

            adMobInterstitial.OnAdLoaded += (object sender, EventArgs args) => { Debug.Log("Anuncio: OnAdLoaded event received - AdmobPremium."); gameObjectInstance.adEvents.Enqueue(new AdMobAdsGameObject.AdEvent(AdMobAdsGameObject.AdStates.AdLoaded, sender, args)); };
            adMobInterstitial.OnAdFailedToLoad += (object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args) => { Debug.Log("Anuncio: OnAdFailedLoaded event received - AdmobPremium."); gameObjectInstance.adEvents.Enqueue(new AdMobAdsGameObject.AdEvent(AdMobAdsGameObject.AdStates.AdFailed, sender, args)); };
            adMobInterstitial.OnAdOpening += (object sender, EventArgs args) => { Debug.Log("Anuncio: OnAdOpened event received - AdmobPremium."); gameObjectInstance.adEvents.Enqueue(new AdMobAdsGameObject.AdEvent(AdMobAdsGameObject.AdStates.AdOpened, sender, args)); };
            adMobInterstitial.OnAdClosed += (object sender, EventArgs args) => { Debug.Log("Anuncio: OnAdClosed event received - AdmobPremium."); gameObjectInstance.adEvents.Enqueue(new AdMobAdsGameObject.AdEvent(AdMobAdsGameObject.AdStates.AdClosed, sender, args)); };
        }

        public void RunEvent(AdMobAdsGameObject.AdEvent e)
        {
            Debug.Log("RunEvent");

            switch (e.adState)
            {
                case AdMobAdsGameObject.AdStates.AdLoaded:
                    OnAdLoaded(e.sender, e.args);
                    break;
                case AdMobAdsGameObject.AdStates.AdFailed:
                    // The cast holds because only the OnAdFailedToLoad handler enqueues AdFailed,
                    // and it passes the SDK's AdFailedToLoadEventArgs.
                    OnAdFailedToLoad(e.sender, (GoogleMobileAds.Api.AdFailedToLoadEventArgs)e.args);
                    break;

                case AdMobAdsGameObject.AdStates.AdOpened:
                    OnAdOpening(e.sender, e.args);
                    break;

                case AdMobAdsGameObject.AdStates.AdClosed:
                    OnAdClosed(e.sender, e.args);
                    break;
            }
        }

        public void showAdmobAd()
		{
            adMobInterstitial.Show();
        }

		public void requestAdmobAd()
		{
            //interstitial
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            adMobInterstitial.LoadAd(request);
        }

		public void destroyAdMobAd()
		{
            adMobInterstitial.OnAdClosed -= OnAdClosed;
            adMobInterstitial.OnAdFailedToLoad -= OnAdFailedToLoad;
            adMobInterstitial.OnAdLoaded -= OnAdLoaded;
            adMobInterstitial.OnAdOpening -= OnAdOpening;

            // Releases the native ad, then destroys the shared helper GameObject, which stops any
            // further queue draining.
            adMobInterstitial.Destroy();

            gameObjectInstance.Destroy();
        }

        /// <summary>
        /// Same as calling the constructor.
        /// </summary>
        public static AdMobAds Create(string adUnit)
        {
            return new AdMobAds(adUnit);
        }
    }
}
