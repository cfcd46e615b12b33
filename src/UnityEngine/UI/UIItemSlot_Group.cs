/*
 * Item slot groups, with None as zero and so the default value.
 */
namespace UnityEngine.UI
{
    [System.Serializable]
    public enum UIItemSlot_Group
    {
        None,
        Inventory 
    };
}
