/*
 * Window identifiers, with None as zero and so the default value.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public enum UIWindowID
    {
        None,
        Custom,
        Settings,
        GameMenu,
    }
}
