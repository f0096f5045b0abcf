// Stand-in for the store billing, ads/offer-wall and analytics plugins that GlobalObject calls
// (namespace Prime31, which SetTextColor imports). Nothing here reaches a store or a network:
// billing answers unpaid unless test code switches it to paid, restore gives nothing back, ads and
// offer walls show and grant nothing, and analytics prints each event to the log.
using UnityEngine;

namespace Prime31
{
	public static class Billing
	{
		// Only the test assembly (InternalsVisibleTo "Tests") can switch this on.
		internal static bool paid;

		// True when the product was paid for.
		public static bool Purchase(string productId)
		{
			return paid;
		}

		// The product ids of earlier purchases that the store gives back: none here.
		public static string[] Restore()
		{
			return new string[0];
		}
	}

	public static class Ads
	{
		public static void ShowVideoOffer(string placement)
		{
		}

		public static void ShowOfferWall()
		{
		}

		public static void ShowMoreApps()
		{
		}

		public static void ShowAd(string location)
		{
		}

		public static void AwardPoints(int amount)
		{
		}
	}

	public static class Analytics
	{
		public static void LogEvent(string category, string name)
		{
			Debug.Log("Analytics event: " + category + " / " + name);
		}
	}
}
