// Stand-in for Unity Ads: once initialized it has a video ready (unless fill is off), shows
// nothing and reports each show as a log line; a rewarded show hands result, Finished unless a
// test sets another, to the result callback.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool fill = true;
		public static ShowResult result = ShowResult.Finished;
		static bool initialized;

		public static void Initialize (string gameId) => initialized = true;
		public static bool IsReady (string placementId) => initialized && fill;
		public static void Show () => Debug.Log ("Unity Ads video shown");

		public static void Show (string placementId, ShowOptions showOptions) {
			Debug.Log ("Unity Ads " + placementId + " shown: " + result);
			showOptions.resultCallback (result);
		}
	}
}
