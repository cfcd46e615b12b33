/*
 * Declares spell slot groups and spell info flags. The flags are powers of two that combine
 * bitwise, so Passive|InstantCast is 3.
 */
namespace UnityEngine.UI
{
    [System.Serializable]
    public enum UISpellSlot_Group
    {
        None,
        ActionBar_Main,
        ActionBar_Extra
    }
    [System.Flags]
    public enum UISpellInfo_Flags
    {
        Passive = 1,
        InstantCast = 2,
        PowerCostInPct = 4
    }
}
