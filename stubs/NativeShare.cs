// Stand-in for the NativeShare plug-in: no share sheet opens; Share prints the text.
using System;

public class NativeShare {

	string text;

	public NativeShare SetText (string text) {
		this.text = text;
		return this;
	}

	public void Share () {
		Console.WriteLine ("share: " + text);
	}
}
