using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Holds the item shown in the inventory detail panel, which can differ from the one equipped on
/// the HUD.
/// </summary>
public class InventoryManager : MonoBehaviour {

	HUDController hudController;
	
	DranoDex.ArrowInfo currentArrow;
	DranoDex.ItemInfo currentItem;
	public Text itemName;
	public Image itemImage;
	public Text itemDesc;
	public Text itemCount;
	
	public Text equipButtonText;
	
	//Dummy item to mean "no item"
	DranoDex.ItemInfo noItem = new DranoDex.ItemInfo();
	
	//All inventory slots in manager for refreshing
    public List<Test_UIItemSlot_Assign> allSlots = new List<Test_UIItemSlot_Assign>();
    // Use this for initialization
    void Start () {
		// Has to sit under a HUDController in the hierarchy.
		hudController = GetComponentInParent<HUDController>();
		// Stands for "no item". Its icon path makes the HUD show the placeholder when equipping
		// it.
		noItem.Name = "None";
		noItem.Consumable = false;
		noItem.MaxCount = 0;
		noItem.Count = 0;
		noItem.Icon = "Icons/Items/NoItem";
	}
	
	public void UpdateInventory() {
		foreach(Test_UIItemSlot_Assign s in allSlots) {
			s.Refresh();
		}
	}

	public void Update()
	{
        // The label is recomputed every frame. Consumables always read "Use".
        if (currentItem != null && currentItem.Consumable)
        {
            equipButtonText.text = "Use";
        }
        else if (hudController.IsCurrentItem(currentItem))
        {
            equipButtonText.text = "Un-Equip";
        }
        else
        {
            equipButtonText.text = "Equip";
        }
	}
	//Set the current active arrow
	public void SetCurrent(DranoDex.ArrowInfo item)
	{
		// Selecting an arrow clears the item, so at most one of the two is set after any
		// selection.
		currentItem = null;
		currentArrow = item;
		itemImage.sprite = Resources.Load<Sprite>(item.Icon);
		itemDesc.text = item.Description;
		itemName.text = item.Name;
		itemCount.text = item.Count.ToString();
	}
	
	//Set the current active item
	public void SetCurrent(DranoDex.ItemInfo item)
	{
		currentArrow = null;
		currentItem = item;
		itemImage.sprite = Resources.Load<Sprite>(item.Icon);
		itemDesc.text = item.Description;
		itemName.text = item.Name;
		itemCount.text = item.Count.ToString();
	}
	
	//Equip the selected arrow or item in hudController; consumable items are used right away,
	//and selecting the item that is already equipped switches to no item
	public void EquipItem()
	{
		
		if(currentArrow != null)
		{
			hudController.SetCurrentItem(currentArrow);
            hudController.HideInventory();
		}
		
        // Consumables are used immediately, and the inventory stays open.
        if (currentItem != null)
        {
            if(currentItem.Consumable)
            {
                World.globals.currentPlayer.ConsumeItem(currentItem);
            }
            else if (hudController.IsCurrentItem(currentItem))
            {
                // Equipping the item that is already equipped swaps it for the no-item entry.
                hudController.SetCurrentItem(noItem);
                hudController.HideInventory();
            }
            else
            {
                hudController.SetCurrentItem(currentItem);
                hudController.HideInventory();
            }
        }
    }
}
