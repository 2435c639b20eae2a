// Stand-in for the native bridge AlleTro.Bridge and AlleTro.Dialog (the phone's side): analytics, URLs and store
// requests print one line each; no other app is installed; the store answers unpaid and finds nothing to restore;
// sign-in succeeds when it is asked; the dialog takes its answer from the host.
using System;
using UnityEngine;

namespace AlleTro
{
	public static class Bridge
	{
		public static event Action<string, bool> OnPackageInstalled;
		public static event Action OnProductViewDismissed;
		public static event Action<string> OnPurchaseSucceeded;
		public static event Action<string, string> OnPurchaseFailed;
		public static event Action<string> OnPurchaseRefunded;
		public static event Action<string[]> OnPurchasesRestored;
		public static event Action<bool> OnPlayerAuthenticated;

		static string Args(params object[] args)
		{
			return string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
		}

		public static void logScreenGoogleAnalytics(string screen, object extra = null) { Console.WriteLine("analytics screen: " + Args(screen, extra)); }
		public static void logEventGoogleAnalytics(string category, string action, string label, object extra = null)
		{
			Console.WriteLine("analytics event: " + Args(category, action, label, extra));
		}
		public static void addEventListener(string name) { }
		public static void CheckIsPackageInstalled(string packageName)
		{
			if (OnPackageInstalled != null) OnPackageInstalled(packageName, false);
		}
		public static void openUrl(string url) { Console.WriteLine("URL opened: " + url); }
		public static void viewStoreProduct(string url)
		{
			Console.WriteLine("store product shown: " + url);
			if (OnProductViewDismissed != null) OnProductViewDismissed();
		}
		// The account pays for nothing: every purchase comes back failed.
		public static void buyProduct(string productId)
		{
			Console.WriteLine("purchase asked: " + productId);
			Console.WriteLine("purchase failed: " + productId);
			if (OnPurchaseFailed != null) OnPurchaseFailed(productId, "payment declined");
		}
		public static void restorePurchases()
		{
			Console.WriteLine("restore purchases asked");
			if (OnPurchasesRestored != null) OnPurchasesRestored(new string[0]);
		}
		public static void initGameCenterManager()
		{
			Console.WriteLine("sign-in asked");
			if (OnPlayerAuthenticated != null) OnPlayerAuthenticated(true);
		}
		public static void showLeaderboard(string id) { Console.WriteLine("leaderboard shown: " + id); }
		public static void reportScore(double score, string leaderboardId) { Console.WriteLine("score reported: " + Args(score, leaderboardId)); }
		public static void UnlockAchievement(string id) { Console.WriteLine("achievement unlocked: " + id); }
		public static void showMediationTestSuiteHeyzapAds() { Console.WriteLine("mediation test suite shown"); }
	}

	public class Dialog
	{
		static Dialog open;
		public event Action<bool> OnComplete;

		public static Dialog Create(string title, string message, string yes, string no)
		{
			Console.WriteLine("dialog: " + title + ": " + message + " [" + yes + "/" + no + "]");
			open = new Dialog();
			return open;
		}

		// The host answers the dialog that is open.
		public static bool Answer(bool result)
		{
			Dialog d = open;
			open = null;
			if (d == null) return false;
			if (d.OnComplete != null) d.OnComplete(result);
			return true;
		}
	}
}
