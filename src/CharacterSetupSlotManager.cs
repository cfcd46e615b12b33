using UnityEngine;
using UnityEngine.UI;
using DranoDex;

/// <summary>
/// Start-screen slot that shows one outfit item from itemDatabase, mirrors its lock state on
/// lockIcon and dresses outfit when clicked.
/// </summary>
public class CharacterSetupSlotManager : MonoBehaviour
{
	public UIItemSlot slot;
	public int assignItem;
	public OutfitDatabase itemDatabase;	
	public CharacterOutfitManager outfit;
	
	public GameObject lockIcon;

	private UIItem itemInfo;
	private bool lockedState;

	// Use this for initialization
	void Awake()
	{
        if (slot == null)
            slot = GetComponent<UIItemSlot>();
	}

	// Use this for initialization
	void Start () 
    {
		
	}

	/// <summary>
	/// An id with no database entry counts as unlocked.
	/// </summary>
	public bool ItemLocked()
	{
        var info = itemDatabase.GetByID(assignItem);
        if (info != null)
            return info.Locked;
        else
            return false;
	}

    /// <summary>
    /// Does nothing until both slot and itemDatabase are set; assignItem is kept unchanged in that
    /// case.
    /// </summary>
    public void SetItem(int id)
    {
        if (slot == null || itemDatabase == null)
            return;

        this.assignItem = id;
        this.itemInfo = itemDatabase.GetByID(assignItem);
        slot.Assign(itemInfo);

        if (itemInfo != null)
        {
            lockedState = itemInfo.Locked;
            lockIcon.SetActive(itemInfo.Locked);
        }
        else
            lockIcon.SetActive(false);
    }

	/// <summary>
	/// Polls the lock flag so the icon follows unlocks made elsewhere; while designing bots the
	/// icon is always hidden.
	/// </summary>
	void Update()
	{
		if (itemInfo != null)
		{
			// Used to state the lock icon if we are in the prospector menu
			if (StartScreenGlobals.globals.designingBots){
				lockIcon.SetActive(false);
				// lockedState follows the hidden icon, so a locked item shows its icon again once
				// bot design is left.
				lockedState = false;
			} else {
				if (lockedState != itemInfo.Locked){
					lockIcon.SetActive(itemInfo.Locked);
				}
				lockedState = itemInfo.Locked;
			}
			
		}
		
	}

    public void OnClick()
	{
		if (itemInfo != null)
		{
			// Locked items can still be worn while designing bots.
			if (!itemInfo.Locked || (StartScreenGlobals.globals.designingBots)) {
				var info = (OutfitElement)itemInfo;
				outfit.SetOutfitElement(info.characterLocation, info.ID);
				outfit.GetSavedCharacter().modified = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
		}
	}
}
