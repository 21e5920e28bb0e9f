/*
 * Checks connectivity by opening a stream to a fixed web address and returns false on any
 * exception.
 */
using UnityEngine;

public class ScrWebTools : MonoBehaviour {
	public static ScrWebTools instance;

	void Awake() {
		instance = this;
	}

	public static bool IsConnect() {
		try {
			using (var client = new System.Net.WebClient()) 
				using (client.OpenRead("http://www.google.com"))
				return true;
		} catch {
			return false;
		}

	}
}
