/*
 * Shuffles string arrays, and the characters of a single string, by sorting on random keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class RandomStringTool {
  private static System.Random _random = new System.Random();

	/// <summary>
	/// Each string gets a random int key; OrderBy is stable, so equal keys keep input order. An
	/// empty array gives an empty array.
	/// </summary>
	public static string[] RandomizeStringArray (string[] arr) {

		var list = new List<KeyValuePair<int, string>>();
		
		foreach (string s in arr) {
		
			list.Add(new KeyValuePair<int, string>(_random.Next(), s));		//added a random int value to list
			
		}

		var sorted = list.OrderBy(item => item.Key);
		string[] sortedString = new string[arr.Length];
		int stringArrayIndex = 0;
		
		foreach (KeyValuePair<int, string> pair in sorted) {
		
			sortedString[stringArrayIndex] = pair.Value;
			
			stringArrayIndex++;
			
		}

		return sortedString;
	}
	
	public static string RandomizeString(string word) {

		System.Random rnd = new System.Random();
		
		// Characters drawing false sort first and each group keeps its order: cat with keys true,
		// false, false becomes atc.
		string word_randomized = new string((word.ToCharArray().OrderBy(s => (rnd.Next(2) % 2) == 0)).ToArray());

		return word_randomized;

	}
}
