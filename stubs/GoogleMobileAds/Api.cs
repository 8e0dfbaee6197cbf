// Stand-in for the Google Mobile Ads plugin: no network, a load makes the ad ready and showing it is recorded as an event.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		bool loaded;
		public InterstitialAd(string adUnitId) {
		}
		public void LoadAd(AdRequest request) {
			Engine.events.Add("ad loaded");
			loaded = true;
		}
		public bool IsLoaded() { return loaded; }
		public void Show() {
			Engine.events.Add("ad shown");
			loaded = false;
		}
		public void Destroy() { loaded = false; }
	}
}
