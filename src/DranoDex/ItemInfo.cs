/*
 * A serializable item record that adds stack-count and consume settings to UIItem, with a copy
 * constructor for duplicating items.
 */
using UnityEngine;
using System;

namespace DranoDex
{
	[System.Serializable]
	public class ItemInfo : UIItem
	{
		public bool Consumable;
		public int Count = 0;
		public string ButtonIcon;
		public bool AutoConsume;
		public bool FillToMax;
		public int MaxCount = 99;

		public ItemInfo()
		{
		}

		/// <summary>
		/// Copies base and own fields one by one, so a new field must be added here too; o must not
		/// be null.
		/// </summary>
		public ItemInfo(ItemInfo o) : this()
		{
			this.ID = o.ID;
			this.Icon = o.Icon;
			this.Locked = o.Locked;
			this.DefaultUnlocked = o.DefaultUnlocked;
			this.Name = o.Name;
			this.type = o.type;
			this.Description = o.Description;
			this.CanBeFoundInSupplyDrops = o.CanBeFoundInSupplyDrops;
			this.Count = o.Count;
			this.MaxCount = o.MaxCount;
			this.Consumable = o.Consumable;
			this.ButtonIcon = o.ButtonIcon;
			this.AutoConsume = o.AutoConsume;
			this.FillToMax = o.FillToMax;
		}
	}
}
