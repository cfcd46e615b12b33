/*
 * Serializable level entry pairing an id with an icon string.
 */
using UnityEngine;

[System.Serializable]
public class levelInfo {
	public int id;
	public string icon;
}
