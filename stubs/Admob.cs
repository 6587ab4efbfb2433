// Stand-in for the admob plug-in: no ad service is reached; each call prints one line.
using System;

namespace admob {

	public enum AdSize { Banner }

	public enum AdPosition { TOP_CENTER, BOTTOM_CENTER }

	public class Admob {

		static Admob instance;
		bool interstitialReady;

		public static Admob Instance () {
			return instance ?? (instance = new Admob ());
		}

		public void initAdmob (string bannerID, string fullID) {
			Console.WriteLine ("ad: init " + bannerID + " " + fullID);
		}

		public void loadInterstitial () {
			interstitialReady = true;
			Console.WriteLine ("ad: interstitial loaded");
		}

		/// <summary>
		/// True from a load until the ad is shown.
		/// </summary>
		public bool isInterstitialReady () {
			Console.WriteLine ("ad: interstitial ready " + interstitialReady);
			return interstitialReady;
		}

		public void showInterstitial () {
			interstitialReady = false;
			Console.WriteLine ("ad: interstitial shown");
		}

		public void showBannerRelative (AdSize size, AdPosition position, int marginY, string instanceName) {
			Console.WriteLine ("ad: banner " + size + " " + position);
		}

		public void removeAllBanner () {
			Console.WriteLine ("ad: banners removed");
		}
	}
}
