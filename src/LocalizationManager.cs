using System.Collections.Generic;
using System;
using UnityEngine;

public static class LocalizationManager {

    public static Dictionary<string, string> Strings { get; private set; }


	public static event Action OnRdyToLocalize;

	/// <summary>
	///		Sets/Reload the Dictionary with keys and language values
	/// </summary>	
	/// <param name="strings"> Dictionary with keys and languages </param>
	public static void SetStrings(Dictionary<string, string> strings){
		// Replaces the whole dictionary, then tells every subscriber to reload its text.
		Strings = strings;
		if (OnRdyToLocalize != null) {
			OnRdyToLocalize ();
		}
	}

	/// <summary>
	///		Gets value from the dictionary based on key.
	/// </summary>
	/// <param name="key"> Key in the dictionary </param>
	/// <returns>The text for the key, or "---" if it is not found.</returns>
	public static string GetText(string key) {
		string r;
		// Before SetStrings has been called, Strings is null and every key returns "---", the same
		// as a missing key.
		if (Strings != null && Strings.TryGetValue(key, out r)) {
			return r;
		} else {
			return "---";
		}
	}
}
