// Stand-in for the Prime31 plugins (P31Prefs, Etcetera, IAP/Google billing, Utils, Flurry): no phone here.
// P31Prefs hands on to the engine's PlayerPrefs, so both read one store. Native alerts, permissions, reviews and
// e-mails are recorded; a host answers an alert with EtceteraAndroidManager.RaiseAlertButtonClicked.
// Billing answers unpaid: every purchase fails and no item is owned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class P31Prefs
	{
		public static bool getBool (string key) { return PlayerPrefs.GetInt (key, 0) == 1; }
		public static void setBool (string key, bool value) { PlayerPrefs.SetInt (key, value ? 1 : 0); }
		public static int getInt (string key, int defaultValue) { return PlayerPrefs.GetInt (key, defaultValue); }
		public static void setInt (string key, int value) { PlayerPrefs.SetInt (key, value); }
	}

	public static class EtceteraAndroid
	{
		/// <summary>Every native dialog shown, as "title|message|buttons".</summary>
		public static List<string> Alerts = new List<string> ();
		public static List<string> Emails = new List<string> ();
		public static HashSet<string> GrantedPermissions = new HashSet<string> ();
		public static List<string> RequestedPermissions = new List<string> ();
		public static int ReviewRequests;

		public static void showAlert (string title, string message, string positiveButton) { showAlert (title, message, positiveButton, null); }
		public static void showAlert (string title, string message, string positiveButton, string negativeButton)
		{
			string a = title + "|" + message + "|" + positiveButton + (negativeButton == null ? "" : "|" + negativeButton);
			Alerts.Add (a);
			Debug.Log ("[alert] " + a);
		}
		public static void askForReview (int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
		{
			ReviewRequests++;
			Debug.Log ("[review] " + title);
		}
		public static bool checkSelfPermission (string permission) { return GrantedPermissions.Contains (permission); }
		public static bool shouldShowRequestPermissionRationale (string permission) { return RequestedPermissions.Contains (permission) && !GrantedPermissions.Contains (permission); }
		/// <summary>
		/// Only records the request: nothing is granted here and no result follows, whereas Android
		/// asks the player.
		/// </summary>
		public static void requestPermissions (string[] permissions, int requestCode) { RequestedPermissions.AddRange (permissions); Debug.Log ("[permissions] " + string.Join (",", permissions)); }
		public static void showEmailComposer (string toAddress, string subject, string text, bool isHTML)
		{
			Emails.Add (toAddress + "|" + subject);
			Debug.Log ("[email] " + toAddress + " " + subject);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		/// <summary>The player taps a button of the alert shown last.</summary>
		public static void RaiseAlertButtonClicked (string button) { if (alertButtonClickedEvent != null) alertButtonClickedEvent (button); }
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }
		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class IAPProduct
	{
		public string productId;
		public string price;
		public override string ToString () { return productId + " " + price; }
	}

	public static class IAP
	{
		public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase> ();
		/// <summary>Prices the store lists for each SKU asked for.</summary>
		public static Dictionary<string, string> Prices = new Dictionary<string, string> ();
		/// <summary>Answers a purchase: the stand-in store is unpaid, so every purchase fails.</summary>
		public static Func<string, bool> Billing = sku => false;

		public static void requestProductData (string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			// The handler runs before the call returns, with "0.99" for any SKU not in Prices; the
			// Prime31 plugin answers later with the store's own data.
			List<IAPProduct> list = androidSkus.Select (s => new IAPProduct { productId = s, price = Prices.ContainsKey (s) ? Prices[s] : "0.99" }).ToList ();
			completionHandler (list);
		}
		public static void purchaseConsumableProduct (string productId, Action<bool, string> completionHandler) { Purchase (productId, completionHandler); }
		public static void purchaseNonconsumableProduct (string productId, Action<bool, string> completionHandler) { Purchase (productId, completionHandler); }
		static void Purchase (string sku, Action<bool, string> completionHandler)
		{
			// Decided at once by Billing rather than a store dialog, and the completion handler
			// runs before the call returns.
			bool paid = Billing (sku);
			if (paid) androidPurchasedItems.Add (new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			Debug.Log ("[billing] " + sku + (paid ? " purchased" : " refused"));
			completionHandler (paid, paid ? null : "Billing is unavailable: the purchase was not made.");
		}
	}

	public static class GoogleIABManager
	{
		/// <summary>
		/// Never raised in this stub; Prime31 raises one of them once billing has initialised.
		/// </summary>
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
	}

	public static class Utils
	{
		public static void logObject (object obj)
		{
			IEnumerable e = obj as IEnumerable;
			Debug.Log (e != null && !(obj is string) ? "[" + string.Join (", ", e.Cast<object> ()) + "]" : "" + obj);
		}
	}
}

public static class FlurryAnalytics
{
	public static void startSession (string apiKey, bool enableCrashReporting) { Debug.Log ("[flurry] session"); }
}
