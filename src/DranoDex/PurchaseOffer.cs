/*
 * Serializable data for one shop offer: display text and icon, a product ID, cash and jem prices,
 * a video-purchase flag, per-category chances with a diamond value, an item count and a
 * matching-outfit flag.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DranoDex;

namespace DranoDex {
	[Serializable]
	public class PurchaseOffer {
		public string title;
		public string description;
		public string icon;
		public string productId;

		public int cashPrice;
		public int jemPrice;
		public bool videoPurchase;


		public float diamondChance;
		public int diamondValue;

		public float hairChance;
		public float faceChance;
		public float helmetChance;
		public float outfitChance;
		public float arrowChance;
		public float itemChance;
		public float levelChance;
        public float glassesChance;
        public float beardChance;
        public float backChance;

		public int numberOfItems;


		public bool matchingOutfit;

	}
}
