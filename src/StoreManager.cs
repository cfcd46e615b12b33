/*
 * Runs the in-game store: it connects each configured offer to its diamond, cash and
 * rewarded-video buttons, rolls what a purchased offer grants, and shows the results as pages in
 * the unlocks window. Every purchase path ends in OfferPurchased. It makes numberOfItems weighted
 * rolls into ItemUnlock entries and a gem total, then passes them to ShowUnlcoks, which builds one
 * LootManager page per entry. Outfit-style unlocks pick random outfit entries for each body
 * location through UnlockByOutfitLocation. The gem balance lives in the shared database reached
 * through StartScreenGlobals.globals.manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DranoDex;

/// <summary>
/// One reward from a roll. type chooses the page style in ShowUnlcoks, ids lists the database IDs
/// granted, and ShowUnlcoks overwrites both trade-in values according to the type.
/// </summary>
public class ItemUnlock
{
    public string type;
    public List<int> ids = new List<int>();
    public int levelId = -1;
    public int tradeInValue = 6;
    public int tradeInValueAfterUnlock;
}

public class StoreManager : MonoBehaviour
{

    public PurchaseUI item;
    public InAppPurchaseDatabase offerDb;
    public GameObject NotEnoughGemsWindow;

    public LootManager page1;
    public GameObject pageContainer;
    public GameObject unlocksWindow;
    public Text jemsRemaining;
    public UIPagination pagination;

    public GameObject CodeInvalidWindow;
    public InputField codeInput;

    /// <summary>
    /// The first offer uses the existing item template in place; each further offer gets a clone
    /// under the same parent, so the template itself is the first entry in the list.
    /// </summary>
    void Start()
    {
        if (offerDb.data.Length > 0)
        {
            PurchaseOffer offer = offerDb.data[0];

            item.SetOffer(offer);

            VideoAddButton videohandler = item.VideoButton.GetComponent<VideoAddButton>();
            videohandler.adWatchedCallback = BuyWithVideo;
            videohandler.Reward = offer;

            IAPButton cashBtn = item.CashButton.GetComponent<IAPButton>();
            if (cashBtn)
            {
                cashBtn.productId = offer.productId;
                // offer is declared inside this block, so the delegate keeps this offer even after
                // Start returns.
                cashBtn.onPurchaseComplete.AddListener(delegate
                {
                    BuyWithCash(offer);

                });
            }

            item.VideoButton.GetComponent<Button>().onClick.AddListener(videohandler.ShowRewardedAd);
            
            item.DiamondButton.GetComponent<Button>().onClick.AddListener(delegate
            {
                BuyWithDiamonds(offer);
            });
            
        }

        // Starts at 1 because offer 0 was bound to the template above.
        for (int i = 1; i < offerDb.data.Length; i++)
        {
            PurchaseUI itm = Object.Instantiate(item);
            itm.transform.parent = item.transform.parent;
            // The template's localScale is copied onto the clone after reparenting, so clones
            // match the template's size.
            itm.transform.localScale = item.transform.localScale;

            PurchaseOffer offer = offerDb.data[i];

            itm.SetOffer(offer);

            VideoAddButton videohandler = itm.VideoButton.GetComponent<VideoAddButton>();
            videohandler.adWatchedCallback = BuyWithVideo;
            videohandler.Reward = offer;

            IAPButton cashBtn = itm.CashButton.GetComponent<IAPButton>();
            if (cashBtn)
            {
                cashBtn.productId = offer.productId;
                // offer is declared inside the loop body, so each iteration's delegates capture
                // their own offer, not the last one in the loop.
                cashBtn.onPurchaseComplete.AddListener(delegate
                {
                    BuyWithCash(offer);

                });
            }

            itm.VideoButton.GetComponent<Button>().onClick.AddListener(videohandler.ShowRewardedAd);

            itm.DiamondButton.GetComponent<Button>().onClick.AddListener(delegate
            {
                BuyWithDiamonds(offer);
            });
        }
    }

    /// <summary>
    /// Closes the unlocks window once no pages are left under pageContainer, and rewrites the gem
    /// label only when its text differs from the balance.
    /// </summary>
    void Update()
    {
        if (pageContainer.transform.childCount < 1)
        {
            HideUnlocks();
        }

        if (jemsRemaining != null && jemsRemaining.text != StartScreenGlobals.globals.manager.db.playerInfo.data.jems.ToString())
        {
            jemsRemaining.text = StartScreenGlobals.globals.manager.db.playerInfo.data.jems.ToString();
        }
    }

    public void ShowNotEnoughGems()
    {
        if (NotEnoughGemsWindow)
        {
            NotEnoughGemsWindow.SetActive(true);
        }
    }

    public void HideNotEnoughGems()
    {
        if (NotEnoughGemsWindow)
        {
            NotEnoughGemsWindow.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the unlock pages: old pages are destroyed, one page is made from page1 for each
    /// unlock, and a gem page is added at the end when gems is positive. Destroy takes effect at
    /// the end of the frame, so old pages still count as children until then.
    /// </summary>
    public void ShowUnlcoks(List<ItemUnlock> unlocks, int gems)
    {
        // Get Rid of Any Existing Unlocks
        LootManager[] olds = pageContainer.GetComponentsInChildren<LootManager>(true);
        foreach (LootManager old in olds)
        {
            Destroy(old.gameObject);
        }

        // Now Create Some New Unlock Pages
        foreach (ItemUnlock unlock in unlocks)
        {
            LootManager itm = Object.Instantiate(page1);
            itm.storeManager = this;

            RectTransform rect = itm.GetComponent<RectTransform>();
            // anchoredPosition is read before reparenting and restored afterwards, because
            // assigning transform.parent keeps the world position and would move the page.
            Vector2 pos = rect.anchoredPosition;
            Vector3 vPos = itm.transform.position;
            Vector3 vScale = itm.transform.localScale;
            Vector3 vLocalPos = itm.transform.localPosition;

            itm.transform.parent = pageContainer.transform;
            itm.transform.localScale = pageContainer.transform.localScale;
            itm.outfit.Clear();
            rect.anchoredPosition = pos;

            // Each known type sets the trade-in value (20 for a level, 6 for the others) and sets
            // the after-unlock value to 0 before the page reads the unlock. Outfit, Face, Hair and
            // Helmet also show every granted id on the page's outfit preview. A type not listed
            // gets a page without any Set*Page call.
            switch (unlock.type)
            {
                case "Arrow":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        itm.SetItemPage(unlock);
                        break;
                    }
                case "Item":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        itm.SetItemPage(unlock);
                        break;
                    }
                case "Outfit":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        foreach (int id in unlock.ids)
                        {
                            UIItem olditem = StartScreenGlobals.globals.manager.db.GetByID(id);

                            itm.outfit.ShowId(id);
                        }
                        itm.SetOutfitPage("an Outfit", unlock);
                        break;
                    }
                case "Level":
                    {
                        unlock.tradeInValue = 20;
                        unlock.tradeInValueAfterUnlock = 0;
                        itm.SetLevelPage(unlock);
                        break;
                    }
                case "Face":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        foreach (int id in unlock.ids)
                        {
                            UIItem olditem = StartScreenGlobals.globals.manager.db.GetByID(id);
                            
                            itm.outfit.ShowId(id);
                        }
                        itm.SetOutfitPage("a Face", unlock);
                        break;
                    }
                case "Hair":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        foreach (int id in unlock.ids)
                        {
                            itm.outfit.ShowId(id);
                        }
                        itm.SetOutfitPage("some Hair", unlock);
                        break;
                    }
                case "Helmet":
                    {
                        unlock.tradeInValue = 6;
                        unlock.tradeInValueAfterUnlock = 0;
                        foreach (int id in unlock.ids)
                        {
                            itm.outfit.ShowId(id);
                        }
                        itm.SetOutfitPage("a Hat", unlock);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        // Gems from all diamond rolls are added together and shown on a single page, built the
        // same way as the unlock pages.
        if (gems > 0)
        {

            // Now Create Some New Unlock Pages
            LootManager itm = Object.Instantiate(page1);
            itm.storeManager = this;

            RectTransform rect = itm.GetComponent<RectTransform>();
            Vector2 pos = rect.anchoredPosition;
            Vector3 vPos = itm.transform.position;
            Vector3 vScale = itm.transform.localScale;
            Vector3 vLocalPos = itm.transform.localPosition;

            itm.transform.parent = pageContainer.transform;
            itm.transform.localScale = pageContainer.transform.localScale;
            itm.outfit.Clear();
            rect.anchoredPosition = pos;

            itm.SetGemPage(gems);
        }

        unlocksWindow.SetActive(true);
        // Pagination is refreshed after every page exists, so it counts the full new set.
        pagination.ForceUpdate();
    }

    public void ForceUpdate()
    {
        pagination.ForceUpdate();
    }

    public void HideUnlocks()
    {
        unlocksWindow.SetActive(false);
    }

    /// <summary>
    /// Takes jemPrice only when the balance covers it. With 120 gems and a price of 100, 20 remain
    /// and the offer is granted; with 80 gems the not-enough-gems window opens and nothing changes.
    /// </summary>
    public void BuyWithDiamonds(PurchaseOffer itm)
    {
        if (StartScreenGlobals.globals.manager.db.playerInfo.data.jems >= itm.jemPrice)
        {
            StartScreenGlobals.globals.manager.db.playerInfo.data.jems -= itm.jemPrice;

            OfferPurchased(itm);
        }
        else
        {
            ShowNotEnoughGems();
        }
    }

    /// <summary>
    /// The cash and video paths grant the offer directly; they are the callbacks registered on the
    /// IAP and video buttons in Start.
    /// </summary>
    public void BuyWithCash(PurchaseOffer itm)
    {
        OfferPurchased(itm);
    }

    public void BuyWithVideo(PurchaseOffer itm)
    {
        OfferPurchased(itm);
    }

    public void ShowCodeInvalidWindow()
    {
        CodeInvalidWindow.SetActive( true );
    }

    public void HideCodeInvalidWindow()
    {
        CodeInvalidWindow.SetActive( false );
    }

    /// <summary>
    /// Checking first lets an invalid code open the error window; ApplyCode repeats the same check
    /// itself.
    /// </summary>
    public void ApplyCodePressed()
    {
        if( StartScreenGlobals.globals.manager.CodeValid(codeInput.text) )
        {
            StartScreenGlobals.globals.manager.ApplyCode(codeInput.text);
        }
        else
        {
            ShowCodeInvalidWindow();
        }
    }

    /// <summary>
    /// Each of the numberOfItems iterations makes one weighted roll across all the chance fields.
    /// The bands run in the order arrow, diamond, face, hair, level, helmet, and anything beyond
    /// them is an outfit. Example: arrow 2, diamond 1, face 1 and the rest 0 give total 4; a roll
    /// of 2.5 falls in the diamond band and adds diamondValue to gems, while 3.5 gives a Face
    /// unlock.
    /// </summary>
    public void OfferPurchased( PurchaseOffer itm )
    {
        // Ok lets go and unlock some stuffs!!!
        List<ItemUnlock> unlocks = new List<ItemUnlock>();
        int gems = 0;

        for (int i = 0; i < itm.numberOfItems; i++)
        {
            float total = itm.arrowChance + itm.diamondChance + itm.faceChance + itm.hairChance + itm.helmetChance + itm.levelChance + itm.outfitChance;
            // Float Random.Range can return either end, so a roll equal to total falls through to
            // the outfit branch.
            float roll = Random.Range(0, total);

            if (roll < itm.arrowChance)
            {
                // Select and Arrow or Item
                float itemRatio = (float)StartScreenGlobals.globals.manager.db.items.data.Length/(float)(StartScreenGlobals.globals.manager.db.items.data.Length + StartScreenGlobals.globals.manager.db.arrows.data.Length);
                // The arrow band is split between items and arrows in proportion to the two
                // database sizes. With 30 items and 10 arrows, itemRatio is 0.75, so three
                // quarters of these rolls grant an item.
                if (Random.Range(0, 1.0f) < itemRatio)
                {
                    // Pick an Item
                    int index = Random.Range(0, StartScreenGlobals.globals.manager.db.items.data.Length);
                    int id = StartScreenGlobals.globals.manager.db.items.data[index].ID;

                    ItemUnlock unlock = new ItemUnlock();
                    unlock.ids.Add(id);
                    unlock.type = "Item";

                    unlocks.Add(unlock);
                }
                else
                {
                    // Pick an Arrow
                    int index = Random.Range(0, StartScreenGlobals.globals.manager.db.arrows.data.Length);
                    int id = StartScreenGlobals.globals.manager.db.arrows.data[index].ID;

                    ItemUnlock unlock = new ItemUnlock();
                    unlock.ids.Add(id);
                    unlock.type = "Arrow";

                    unlocks.Add(unlock);
                    
                }
            }
            else if (roll < itm.arrowChance + itm.diamondChance)
            {
                gems += itm.diamondValue;

            }
            else if (roll < itm.arrowChance + itm.diamondChance + itm.faceChance)
            {
                // Face
                ItemUnlock unlock = new ItemUnlock();
                unlock.type = "Face";

                UnlockByOutfitLocation(unlock, OutfitLocation.EYEBROW);
                UnlockByOutfitLocation(unlock, OutfitLocation.EYE);
                UnlockByOutfitLocation(unlock, OutfitLocation.MOUTH);

                // glassesChance, beardChance and backChance work as percentages against an int
                // roll from 0 to 99; for example, glassesChance 25 adds glasses on a roll from 0
                // to 24.
                int glassesroll = Random.Range(0, 100);
                if (glassesroll < itm.glassesChance)
                {
                    UnlockByOutfitLocation(unlock, OutfitLocation.GLASSES);
                }

                unlocks.Add(unlock);
            }
            else if (roll < itm.arrowChance + itm.diamondChance + itm.faceChance + itm.hairChance)
            {
                // Hair
                ItemUnlock unlock = new ItemUnlock();
                unlock.type = "Hair";

                UnlockByOutfitLocation(unlock, OutfitLocation.HAIR);

                int beardroll = Random.Range(0, 100);
                if (beardroll < itm.beardChance)
                {
                    UnlockByOutfitLocation(unlock, OutfitLocation.BEARD);
                }

                unlocks.Add(unlock);
            }
            else if (roll < itm.arrowChance + itm.diamondChance + itm.faceChance + itm.hairChance + itm.levelChance)
            {
                // Level
                ItemUnlock unlock = new ItemUnlock();
                // A level unlock is created without any ids.
                unlock.type = "Level";
                unlocks.Add(unlock);
            }
            else if (roll < itm.arrowChance + itm.diamondChance + itm.faceChance + itm.hairChance + itm.levelChance + itm.helmetChance)
            {
                // Helmet
                ItemUnlock unlock = new ItemUnlock();
                unlock.type = "Helmet";
                // An even split: 0 to 49 grants a helmet, 50 to 99 a mask.
                int helmetOrMask = Random.Range(0, 100);
                if (helmetOrMask < 50)
                {
                    // Helmet
                    UnlockByOutfitLocation(unlock, OutfitLocation.HELMET);
                }
                else
                {
                    // Mask
                    UnlockByOutfitLocation(unlock, OutfitLocation.MASK);
                }
                unlocks.Add(unlock);
            }
            else
            {
                // Oulfit Piece
                ItemUnlock unlock = new ItemUnlock();
                unlock.type = "Outfit";

                UnlockByOutfitLocation(unlock, OutfitLocation.ARML);
                UnlockByOutfitLocation(unlock, OutfitLocation.ARMR);
                UnlockByOutfitLocation(unlock, OutfitLocation.LEGS);
                UnlockByOutfitLocation(unlock, OutfitLocation.PELVIS);
                UnlockByOutfitLocation(unlock, OutfitLocation.TORSO);
                int backroll = Random.Range(0, 100);
                if (backroll < itm.backChance)
                    UnlockByOutfitLocation(unlock, OutfitLocation.BACK);

                unlocks.Add(unlock);
            }
        }

        ShowUnlcoks(unlocks, gems);
    }

    /// <summary>
    /// Picks one entry at random from the outfits at the given location whose type does not contain
    /// "/_No", and adds its ID. The first pass counts the matches; the second walks until the
    /// roll-th match, and because index follows i at each step it ends on that match. Example:
    /// matches at 2, 5 and 7 give count 3; a roll of 1 stops the walk at i = 5 and adds that
    /// entry's ID.
    /// </summary>
    void UnlockByOutfitLocation(ItemUnlock unlocks, OutfitLocation location)
    {
        // Count First
        int count = 0;
        for (int i = 0; i < StartScreenGlobals.globals.manager.db.outfits.data.Length; i++)
        {
            if (StartScreenGlobals.globals.manager.db.outfits.data[i].characterLocation == location)
            {
                if (!StartScreenGlobals.globals.manager.db.outfits.data[i].type.Contains("/_No"))
                    count++;
            }
        }

        // Now Roll
        int roll = Random.Range(0, count);

        // Select the item
        int itemCount = -1;
        int index = 0;
        for (int i = 0; i < StartScreenGlobals.globals.manager.db.outfits.data.Length && itemCount < roll; i++)
        {
            if (StartScreenGlobals.globals.manager.db.outfits.data[i].characterLocation == location)
            {
                if (!StartScreenGlobals.globals.manager.db.outfits.data[i].type.Contains("/_No"))
                {
                    itemCount++;
                }
            }
            index = i;
        }

        unlocks.ids.Add(StartScreenGlobals.globals.manager.db.outfits.data[index].ID);
    }
}
