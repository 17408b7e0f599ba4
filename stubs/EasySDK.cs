// Stand-in for the EasySDK share service, which is not here: it shares nothing and prints what
// would be shared.
public static class EasySDK {
	public static void CallShare(string text) {
		System.Console.WriteLine("share: " + text);
	}
}
