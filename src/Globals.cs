// Purchase flags. Nothing in the game sets them, so every purchase stays unpaid.
public static class Globals {

	public static bool IAP_SUPPORTED_ANDROID = false;

	public static class IAP {
		public static bool IAP_EXTRA_TIME = false;
		public static bool IAP_UNLOCK_ALL = false;
		public static bool IAP_CRASH_PROTECT = false;
	}
}
