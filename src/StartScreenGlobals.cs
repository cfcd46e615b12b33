/*
 * Start-screen singleton for shared settings and links, reached through the static globals field.
 * Update treats lockAllItems and UnlockAllItems as one-shot requests. Each one clears itself and
 * then locks or unlocks every arrow, item and outfit piece that is not unlocked by default.
 */
using UnityEngine;

public class StartScreenGlobals : MonoBehaviour {
	public static StartScreenGlobals globals;
	public bool designingBots;
	public bool lockAllItems;
	public bool UnlockAllItems;
	public GameObject player;
	public StartScreenManager manager;
	public bool LoggedIn;
	public int currentUserId = -1;
	public int lastUserId = -1;
	// Use this for initialization

	void Awake () {
		// The first instance to wake is kept; any later one destroys its whole GameObject.
		if (globals == null) {
			globals = this;
		} else {
			Destroy(this.gameObject);
		}
	}

	public void UnlockAllitems()
	{
		UnlockAllItems = true;
	}

	// Update is called once per frame
	void Update () {
		if (lockAllItems)
		{
			lockAllItems = false;
			foreach(DranoDex.ArrowInfo arrow in manager.db.arrows.data)
			{
				if (!arrow.DefaultUnlocked)
					arrow.Locked = true;
			}


			foreach(DranoDex.ItemInfo item in manager.db.items.data)
			{
				if (!item.DefaultUnlocked)
					item.Locked = true;
			}

			foreach(DranoDex.OutfitElement item in manager.db.outfits.data)
			{
				if (!item.DefaultUnlocked)
					item.Locked = true;
			}
		}

		// If both flags are set in the same frame, locking runs first and unlocking second, so the
		// items end up unlocked.
		if (UnlockAllItems)
		{
			UnlockAllItems = false;
			foreach(DranoDex.ArrowInfo arrow in manager.db.arrows.data)
			{
				if (!arrow.DefaultUnlocked)
					arrow.Locked = false;
			}
			
			
			foreach(DranoDex.ItemInfo item in manager.db.items.data)
			{
				if (!item.DefaultUnlocked)
					item.Locked = false;
			}
			
			foreach(DranoDex.OutfitElement item in manager.db.outfits.data)
			{
				if (!item.DefaultUnlocked)
					item.Locked = false;
			}
		}
	}
}
