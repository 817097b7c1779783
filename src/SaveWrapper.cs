/*
 * Wraps PlayerPrefs with typed getters and setters; every value ends up stored as a PlayerPrefs
 * int or string under its key. incrementInt and decrementInt read then write, so a missing key
 * counts from 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed saves over PlayerPrefs. A bool is kept as 0/1, a list as its values joined by commas.
/// </summary>
public static class SaveWrapper {

	public static int getInt(string key, int default_value = 0) {
		return PlayerPrefs.GetInt(key, default_value);
	}

	public static void setInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static void incrementInt(string key) {
		setInt(key, getInt(key) + 1);
	}

	public static void decrementInt(string key) {
		setInt(key, getInt(key) - 1);
	}

	public static bool getBool(string key, bool default_value = false) {
		// Only a stored 1 reads as true; any other int, such as 2, reads as false.
		return PlayerPrefs.GetInt(key, default_value ? 1 : 0) == 1;
	}

	public static void setBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static string getString(string key, string default_value = "") {
		return PlayerPrefs.GetString(key, default_value);
	}

	public static void setString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	// An absent key gives an empty list.
	public static List<T> getList<T>(string key) {
		List<T> list = new List<T>();
		string saved = getString(key);
		// An empty saved string gives an empty list, so an empty list saved by setList reads back
		// empty.
		if (saved == string.Empty) return list;
		foreach (string value in saved.Split(',')) {
			// Invariant culture on both sides, so "1.5" round-trips under any locale; an item
			// holding a comma comes back as two items, e.g. "a,b" gives "a" and "b".
			list.Add((T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture));
		}
		return list;
	}

	public static void setList<T>(string key, List<T> list) {
		List<string> values = new List<string>();
		foreach (T value in list) {
			values.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		setString(key, string.Join(",", values));
	}
}
