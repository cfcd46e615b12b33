/*
 * Binds one slot to the item with ID assignItem from itemDatabase and shows its lock, cross and
 * count state. Start takes locked items out of supply drops and zeroes their counts. Update
 * redraws the lock icon only when the lock flag changes. OnClick toggles supply-drop eligibility
 * and OnStartSupplyClick steps the starting count through fixed values; both ignore missing or
 * locked items.
 */
using UnityEngine;
using DranoDex;
using UnityEngine.UI;

public class GameSettingsSlotManager : MonoBehaviour {
	public UIItemSlot slot;
	public int assignItem;
	public GlobalDatabase itemDatabase;
	public GameObject lockIcon;
	public GameObject xIcon;
	public Text itemCount;

	private UIItem itemInfo;
	private bool lockedState;

	void Awake() {
		if(slot == null)
			slot = GetComponent<UIItemSlot>();
			
	}

	// Use this for initialization
	void Start () {
		// Returning here leaves itemInfo null, so Update, OnClick and OnStartSupplyClick do
		// nothing.
		if(slot == null || itemDatabase == null) {
			return;
		}

		// get info for assignItem
		itemInfo = itemDatabase.GetByID(assignItem);

		// login assign items. This is used on your inventory panel to
		//  assign your inventory items, which can change.
		slot.Assign(itemInfo);

		if(null != itemInfo) {
			if(itemInfo.Locked) {
				itemInfo.CanBeFoundInSupplyDrops = false;
			}
			if(xIcon) {
				// The cross shows only for unlocked items excluded from drops; locked items show
				// the lock icon instead.
				xIcon.SetActive(!itemInfo.CanBeFoundInSupplyDrops && !itemInfo.Locked);
			}
			lockedState = itemInfo.Locked;
			lockIcon.SetActive(itemInfo.Locked);
			if(itemCount) {
				ArrowInfo arrowInfo  = itemInfo as ArrowInfo;
				if(arrowInfo != null) {
					if(arrowInfo.Locked) {
						arrowInfo.Count = 0;
					}
					itemCount.text = arrowInfo.Count.ToString();
				}
				ItemInfo itInfo = itemInfo as ItemInfo;
				if(itInfo != null) {
					if(itInfo.Locked) {
						itInfo.Count = 0;
					}
					itemCount.text = itInfo.Count.ToString();
				}				
			}
		} else {
			if(itemCount != null) {
				itemCount.enabled = false;
			}
			if(xIcon != null) {
				xIcon.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(itemInfo != null) {
			// lockedState keeps the last seen lock flag so the icon is touched only when it
			// changes.
			if(lockedState != itemInfo.Locked) {
				lockIcon.SetActive(itemInfo.Locked);
			}
            lockedState = itemInfo.Locked;
        }
	}

	public void OnClick() {
		if(itemInfo != null && !itemInfo.Locked) {
			itemInfo.CanBeFoundInSupplyDrops = !itemInfo.CanBeFoundInSupplyDrops;
			xIcon.SetActive(!itemInfo.CanBeFoundInSupplyDrops);
		}
	}

	public void OnStartSupplyClick() {
		if(itemInfo != null && !itemInfo.Locked) {
			ArrowInfo ai = itemInfo as ArrowInfo;
			if(ai != null) {
				// Arrow counts cycle 0, 1, 2, 5, 10, then 0; a count of 3 reaches the <=5 branch
				// and becomes 10.
				if(ai.Count <= 0) {
					ai.Count = 1;
				} else if(ai.Count <= 1) {
					ai.Count = 2;
				} else if(ai.Count <= 2) {
					ai.Count = 5;
				} else if(ai.Count <= 5) {
					ai.Count = 10;
				} else if(ai.Count >= 6) {
					ai.Count = 0;
				}
				itemCount.text = ai.Count.ToString();
			}

			ItemInfo ii = itemInfo as ItemInfo;
			if(ii != null) {
				// Item counts cycle 0, 10, 20, 50, 100, then 0; a count of 15 reaches the <=20
				// branch and becomes 50.
				if(ii.Count <= 0) {
					ii.Count = 10;
				} else if(ii.Count <= 10) {
					ii.Count = 20;
				} else if(ii.Count <= 20) {
					ii.Count = 50;
				} else if(ii.Count <= 50) {
					ii.Count = 100;
				} else if(ii.Count >= 60) {
					ii.Count = 0;
				}
				itemCount.text = ii.Count.ToString();
			}			
		}
	}
}
