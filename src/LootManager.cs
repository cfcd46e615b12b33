/*
 * Drives a loot reward panel that shows one of four pages (diamonds, a map, an item or arrow, or
 * an outfit) and lets the player either unlock what was found or trade it in for gems. A caller
 * picks the page with one of the Set...Page methods, which store the ItemUnlock record and set
 * texts and visibility. The button handlers wired in Start then read that record, write into the
 * shared player data reached through StartScreenGlobals, and save to the server. After a trade-in,
 * or an unlock with no remaining trade-in value, the panel moves beside the store, hides,
 * schedules its own destruction and asks the store to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootManager : MonoBehaviour
{
    public OutfitElementUI outfit;
    public GameObject gems;
    public GameObject item;
    public GameObject level;
    public DranoDex.PurchaseOffer offer;

    public Text titleText;
    public Text descText;
    public Text tradeInText;
    public Text unlockText;
    public Button unlockButton;
    public Button tradeInButton;
    public Image ItemImage;
    public Image levelImage;

    public StoreManager storeManager;

    private ItemUnlock itemUnlock;

    /// <summary>
    /// Diamond count set only by SetGemPage. TradeInPressed adds it on top of any itemUnlock
    /// trade-in value, so it stays zero unless the gem page was shown.
    /// </summary>
    private int GemValue;
    /// <summary>
    /// Set once the panel has paid out or fully unlocked; both handlers ignore every press after
    /// that, so a reward can't be collected twice.
    /// </summary>
    private bool finished;
    void Start()
    {
        unlockButton.onClick.AddListener(UnlockPressed);
        tradeInButton.onClick.AddListener(TradeInPressed);
    }

    public void UnlockPressed()
    {
        if(!finished)
        {
            // After an unlock, the trade-in offer drops to the post-unlock value, so a later
            // TradeInPressed pays that amount instead of the original one.
            itemUnlock.tradeInValue = itemUnlock.tradeInValueAfterUnlock;
            for(int i = 0; i < itemUnlock.ids.Count; i++)
            {
                DranoDex.UIItem oi = StartScreenGlobals.globals.manager.db.GetByID(itemUnlock.ids[i]);
                // Only locked entries are hidden from the outfit view and unlocked; ids that are
                // already unlocked are skipped.
                if(oi.Locked)
                {
                    outfit.HideId(oi.ID);
                    oi.Locked = false;
                }
            }

            // levelId is the map chosen by SetLevelPage. The array is copied into one a slot
            // longer with the id appended, e.g. unlocked {1,4} with levelId 7 becomes {1,4,7}.
            if(itemUnlock.levelId > 0)
            {
                int[] newUnlocked = new int[StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels.Length + 1];
                for(int i = 0; i < StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels.Length; i++)
                {
                    newUnlocked[i] = StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels[i];
                }
                newUnlocked[newUnlocked.Length - 1] = itemUnlock.levelId;
                StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels = newUnlocked;
            }

            StartScreenGlobals.globals.manager.db.SaveDataToServer();

            // A positive post-unlock value keeps the panel open with only the trade-in button
            // left; otherwise the panel closes right away.
            if(itemUnlock.tradeInValueAfterUnlock > 0)
            {
                unlockButton.gameObject.SetActive(false);
            }
            else
            {
                finished = true;
                // The panel is moved under the store's parent, set to be destroyed in one second
                // and hidden at once, with the store refreshed in between.
                gameObject.transform.parent = storeManager.transform.parent;
                Destroy(gameObject, 1.0f);
                storeManager.ForceUpdate();
                gameObject.SetActive(false);
            }
        }
    }

    public void TradeInPressed()
    {
        if(!finished)
        {
            finished = true;
            // The gem page never sets itemUnlock, so it can be null here; in that case only
            // GemValue is paid.
            if(itemUnlock != null)
                StartScreenGlobals.globals.manager.db.playerInfo.data.jems += itemUnlock.tradeInValue;
            StartScreenGlobals.globals.manager.db.playerInfo.data.jems += GemValue;
            StartScreenGlobals.globals.manager.db.SaveDataToServer();



            gameObject.transform.parent = storeManager.transform.parent;
            Destroy(gameObject, 1.0f);
            storeManager.ForceUpdate();
            gameObject.SetActive(false);
        }
    }

    public void SetGemPage(int count)
    {
        // On the gem page the unlock button is hidden, so collecting is the only choice.
        GemValue = count;
        gems.SetActive(true);
        outfit.gameObject.SetActive(false);
        item.SetActive(false);
        level.SetActive(false);
        descText.gameObject.SetActive(false);
        titleText.text = "You found " + count.ToString() + " Diamonds!";
        tradeInText.text = "Collect: " + count.ToString();
        unlockButton.gameObject.SetActive(false);
    }

    public void SetLevelPage(ItemUnlock itm)
    {
        itemUnlock = itm;
        gems.SetActive(false);
        outfit.gameObject.SetActive(false);
        item.SetActive(false);
        level.SetActive(true);
        unlockButton.gameObject.SetActive(true);
        tradeInText.text = "Trade In: " + itemUnlock.tradeInValue.ToString();
        unlockButton.gameObject.SetActive(true);

        descText.gameObject.SetActive(false);
        // The integer overload of Random.Range excludes its upper bound, so with 5 levels i is 0
        // to 4. The chosen id overwrites any levelId already in the record.
        int i = UnityEngine.Random.Range(0, StartScreenGlobals.globals.manager.levelInfo.Length);
        levelImage.sprite = Resources.Load<Sprite>(StartScreenGlobals.globals.manager.levelInfo[i].icon);
        itemUnlock.levelId = StartScreenGlobals.globals.manager.levelInfo[i].id;

        bool unlocked = false;
        // Scans the whole unlocked list; a match shows "Already Unlocked" and disables the unlock
        // button.
        foreach(int i2 in StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels)
        {
            if(i2 == itemUnlock.levelId)
            {
                unlocked = true;
            }
        }

        if(unlocked)
        {
            unlockText.color = Color.red;
            unlockText.text = "Already Unlocked";
            unlockButton.enabled = false;
        }
        titleText.text = "You found a map!";
    }

    public void SetItemPage(ItemUnlock itm)
    {
        itemUnlock = itm;
        gems.SetActive(false);
        outfit.gameObject.SetActive(false);
        item.SetActive(true);
        level.SetActive(false);
        tradeInText.text = "Trade In: " + itemUnlock.tradeInValue.ToString();
        unlockButton.gameObject.SetActive(true);

        // Only ids[0] is shown, so the list must not be empty. The entry is tried as ItemInfo and
        // then as ArrowInfo, and whichever cast succeeds fills the image, text and title.
        DranoDex.ItemInfo ii = StartScreenGlobals.globals.manager.db.GetByID(itm.ids[0]) as DranoDex.ItemInfo;
        if(ii != null)
        {
            descText.gameObject.SetActive(true);
            ItemImage.sprite = Resources.Load<Sprite>(ii.Icon);
            descText.text = ii.Description;
            if(!ii.Locked)
            {
                unlockText.color = Color.red;
                unlockText.text = "Already Unlocked";
                unlockButton.enabled = false;
            }
            titleText.text = "You found the " + ii.Name + "!";
        }

        DranoDex.ArrowInfo ai = StartScreenGlobals.globals.manager.db.GetByID(itm.ids[0]) as DranoDex.ArrowInfo;
        if(ai != null)
        {
            descText.gameObject.SetActive(true);
            ItemImage.sprite = Resources.Load<Sprite>(ai.Icon);
            descText.text = ai.Description;
            if(!ai.Locked)
            {
                unlockText.color = Color.red;
                unlockText.text = "Already Unlocked";
                unlockButton.enabled = false;
            }
            titleText.text = "You found the " + ai.Name + "!";
        }
    }

    public void SetOutfitPage(string type, ItemUnlock itm)
    {
        itemUnlock = itm;
        
        gems.SetActive(false);
        outfit.gameObject.SetActive(true);
        item.SetActive(false);
        level.SetActive(false);
        // The label follows the outfit element's flags: nothing locked means everything is owned;
        // locked and unlocked pieces together give a partial unlock; only locked pieces give a
        // plain unlock.
        if(!outfit.foundLocked)
        {
            unlockText.color = Color.red;
            unlockText.text = "Already Unlocked";
            unlockButton.enabled = false;
        }
        else if(outfit.foundUnlocked)
        {
            unlockText.text = "Unlock Partial";
        }
        else
        {
            unlockText.text = "Unlock";
        }
        titleText.text = "You found " + type + "!";
        descText.gameObject.SetActive(false);
        tradeInText.text = "Trade In: " + itemUnlock.tradeInValue;
        unlockButton.gameObject.SetActive(true);
    }
}
