// A stand-in for AppLift's install referrer receiver: no store installed the game here, so the referrer is empty.
namespace AppLift {
	public static class ReferrerReceiver {
		public static string GetInstallReferrer () {
			return "";
		}
	}
}
