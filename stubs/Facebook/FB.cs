// Stand-in for the Facebook SDK: not initialised here, so the game never activates the app.
using System;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; set; }

		public static void ActivateApp() { Console.WriteLine("[facebook] app activated"); }
	}
}
