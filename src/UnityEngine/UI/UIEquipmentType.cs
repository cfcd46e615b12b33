/*
 * Equipment slot kinds; None is zero, so default(UIEquipmentType) is None.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [SerializeField]
    public enum UIEquipmentType
    {
        None, Arrow, Item, Outfit,
        Head, Necklace, Shoulders, Chest, Bracers,
        Gloves, Belt, Pants, Boots, Trinket,
        Weapon_MainHand , Weapon_OffHand 
    };
}
