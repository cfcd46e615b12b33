/*
 * An arrow entry that extends UIItem with damage, count, arrows per shot and a prefab name; the
 * copy constructor duplicates each of its own fields and each inherited UIItem field.
 */
using System;
using UnityEngine;

namespace DranoDex {
	[Serializable]
	public class ArrowInfo : UIItem {
		public int Damage;
		public int Count;
		public int ArrowsPerShot;
		public string Prefab;
		public ArrowInfo() {

		}
		public ArrowInfo(ArrowInfo o) {
			Damage = o.Damage;
			Count = o.Count;
			ArrowsPerShot = o.ArrowsPerShot;
			Prefab = o.Prefab;
			ID = o.ID;
			Icon = o.Icon;
			Locked = o.Locked;
			DefaultUnlocked = o.DefaultUnlocked;
			Name = o.Name;
			type = o.type;
			Description = o.Description;
			CanBeFoundInSupplyDrops = o.CanBeFoundInSupplyDrops;
		}
	}
}
