// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that no registry serves: no
// video is ready unless the host says so, and a shown video is printed and ends finished, or as a
// test's own call sets the next one to end.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool ready;
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady (string placementId = null) {
			return ready;
		}

		public static void Show (string placementId = null, ShowOptions options = null) {
			Console.WriteLine ("Unity Ads video shown" + (placementId == null ? "" : ": " + placementId));
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			options?.resultCallback?.Invoke (result);
		}
	}
}
