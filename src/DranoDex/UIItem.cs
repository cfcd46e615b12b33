/*
 * Base serializable record for catalogue entries, keyed by ID; each entry starts locked unless
 * Locked is changed.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;
namespace DranoDex {
	[Serializable]
	public class UIItem {
		public string type;
		public int ID;
		public bool Locked = true;
		public string Name;
		public string Description;
		public bool DefaultUnlocked;
		public bool CanBeFoundInSupplyDrops;
		public string Icon;

	}
}
