// Stand-in for the Appodeal ad service's engine API (AppodealAds.Unity.Api.Appodeal). There is no ad
// network here: an ad that is asked for is only reported on one line, and none is shown.
using System;

namespace AppodealAds.Unity.Api {
	public class Appodeal {
		public static bool show(int adTypes) {
			Console.WriteLine("Appodeal: an ad was asked for (type " + adTypes + "); no ad network here, none shown");
			return false;
		}
	}
}
