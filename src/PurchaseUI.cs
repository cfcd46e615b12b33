/*
 * Shows one purchase offer in the shop UI and marks it sold out when nothing it could grant is
 * still locked. SetOffer fills the texts and icon, shows only the pay buttons that apply, and
 * clears the sold-out label. After that, Update checks every frame whether the offer's chances all
 * fall into a single reward category, and for each such category it scans the start screen
 * manager's databases. A sold-out label is only ever switched on in Update, and only the next
 * SetOffer hides it again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DranoDex;

public class PurchaseUI : MonoBehaviour {
	public Text title;
	public Text desc;
	public Image icon;
	public GameObject CashButton;
	public GameObject DiamondButton;
	public GameObject VideoButton;
	public Text cashText;
	public Text diamondText;
	public PurchaseOffer purchaseOffer;

	public GameObject SoldOutText;

	public void SetOffer(PurchaseOffer offer)
	{
		SoldOutText.SetActive (false);
		title.text = offer.title;
		desc.text = offer.description;
		icon.sprite = Resources.Load<Sprite> (offer.icon);
		// Prices are stored in hundredths and shown with two decimals in the current culture's
		// currency format, e.g. cashPrice 199 shows as 1.99 with the currency symbol.
		cashText.text = string.Format ("{0:C2}", offer.cashPrice / 100.0f);
		diamondText.text = "" + offer.jemPrice;
		purchaseOffer = offer;
		// A zero or negative price hides that payment button, so a free offer shows neither cash
		// nor diamond buttons.
		if (offer.cashPrice > 0) {
			CashButton.SetActive (true);
		} else {
			CashButton.SetActive (false);
		}

		if (offer.jemPrice > 0) {
			DiamondButton.SetActive (true);
		} else {
			DiamondButton.SetActive (false);
		}
		
		if (offer.videoPurchase) {
			VideoButton.SetActive (true);
		} else {
			VideoButton.SetActive (false);
		}
	}

	/// <summary>
	/// True when the two values differ by less than 0.001; e.g. 0.5 and 0.5005 match, 0.5 and 0.502
	/// do not.
	/// </summary>
	bool AproxEqual(float a, float b)
	{
		return a - .001f < b && a + .001f > b;
	}

	void Update()
	{
		if (purchaseOffer == null)
			return;

		// The total of all reward chances. Each check below asks whether one category holds all of
		// it. Example: levelChance 1 with the rest 0 gives a total of 1, so only the level check
		// applies. If every chance is 0, all five checks match.
		float total = purchaseOffer.levelChance + purchaseOffer.faceChance + purchaseOffer.hairChance + purchaseOffer.helmetChance + purchaseOffer.itemChance + purchaseOffer.arrowChance + purchaseOffer.outfitChance + purchaseOffer.diamondChance;
		//check if sold out..
		if (AproxEqual(purchaseOffer.levelChance, total))
		{
			//check if all the levels are unlocked..
			List<int> unlockedLevels = new List<int>();
			// Unlocked level ids are de-duplicated before counting, so a repeated id cannot make
			// the count reach the number of levels early.
			foreach (int level in StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels)
			{
				if (!unlockedLevels.Contains(level))
					unlockedLevels.Add(level);
			}

			// Sold out once at least as many distinct levels are unlocked as the manager has level
			// entries.
			if (unlockedLevels.Count >= StartScreenGlobals.globals.manager.levelInfo.Length)
			{
				SoldOutText.SetActive(true);
			}
		}

		// Arrows and items count as one category, but only locked arrows are scanned.
		if (AproxEqual(purchaseOffer.arrowChance + purchaseOffer.itemChance, total))
		{
			bool locked = false;
			foreach (ArrowInfo arrow in StartScreenGlobals.globals.manager.db.arrows.data)
			{
				if (arrow.Locked)
				{
					locked = true;
				}
			}

			if (!locked)
			{
				SoldOutText.SetActive(true);
			}
		}

		// Face offers cover glasses, eye, eyebrow and mouth pieces; any locked one keeps the offer
		// available.
		if (AproxEqual(purchaseOffer.faceChance, total))
		{
			bool locked = false;
			foreach (OutfitElement outfit in StartScreenGlobals.globals.manager.db.outfits.data)
			{
				if (outfit.Locked)
				{
					if (outfit.characterLocation == OutfitLocation.GLASSES ||
						outfit.characterLocation == OutfitLocation.EYE ||
					    outfit.characterLocation == OutfitLocation.EYEBROW ||
					    outfit.characterLocation == OutfitLocation.MOUTH)
						{
						locked = true;
						}
				}
			}

			if (!locked)
			{
				SoldOutText.SetActive(true);
			}
		}
		
		// Hair and helmet chances together cover the hair and beard locations.
		if (AproxEqual(purchaseOffer.hairChance + purchaseOffer.helmetChance, total))
		{
			bool locked = false;
			foreach (OutfitElement outfit in StartScreenGlobals.globals.manager.db.outfits.data)
			{
				if (outfit.Locked)
				{
					if (outfit.characterLocation == OutfitLocation.HAIR ||
					    outfit.characterLocation == OutfitLocation.BEARD)
					{
						locked = true;
					}
				}
			}
			
			if (!locked)
			{
				SoldOutText.SetActive(true);
			}
		}

		// Outfit offers cover body pieces: both arms, torso, pelvis, legs and back.
		if (AproxEqual(purchaseOffer.outfitChance, total))
		{
			bool locked = false;
			foreach (OutfitElement outfit in StartScreenGlobals.globals.manager.db.outfits.data)
			{
				if (outfit.Locked)
				{
					if (outfit.characterLocation == OutfitLocation.ARML ||
					    outfit.characterLocation == OutfitLocation.ARMR ||
					    outfit.characterLocation == OutfitLocation.TORSO ||
					    outfit.characterLocation == OutfitLocation.PELVIS ||
					    outfit.characterLocation == OutfitLocation.LEGS ||
					    outfit.characterLocation == OutfitLocation.BACK)
					{
						locked = true;
					}
				}
			}
			
			if (!locked)
			{
				SoldOutText.SetActive(true);
			}
		}
	}
}
