using System;
using System.Collections;

public static class Randomizer {

	/// <summary>
	/// Draws a key of weights (index → weight) with a chance in proportion to its weight.
	/// </summary>
	public static int makeRandomWithWeight(Hashtable weights) {
		int total = 0;
		foreach (DictionaryEntry entry in weights) {
			total += Convert.ToInt32(entry.Value);
		}
		int roll = UnityEngine.Random.Range(0, total);
		foreach (DictionaryEntry entry in weights) {
			roll -= Convert.ToInt32(entry.Value);
			if (roll < 0) return Convert.ToInt32(entry.Key);
		}
		return 0;
	}
}
