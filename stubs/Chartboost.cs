// Stand-in for the Chartboost ad SDK (ChartboostSDK), which no registry serves: interstitials are
// printed when cached and shown.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {

	public enum CBLocation { Pause }

	public static class Chartboost {
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation> ();

		public static void cacheInterstitial (CBLocation location) {
			cached.Add (location);
			Console.WriteLine ("Chartboost interstitial cached: " + location);
		}

		public static void showInterstitial (CBLocation location) {
			Console.WriteLine ("Chartboost interstitial shown: " + location);
		}

		public static bool isInitialized () {
			return false;
		}

		public static bool hasInterstitial (CBLocation location) {
			return cached.Contains (location);
		}
	}
}
