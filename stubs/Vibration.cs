// Stand-in for the Vibration plug-in: there is no vibrator; each call prints one line.
using System;

public static class Vibration {

	public static void Vibrate (long milliseconds) {
		Console.WriteLine ("vibrate " + milliseconds + " ms");
	}
}
