using System;

namespace UIWidgets
{
    /// <summary>
    /// Range slider Type
    /// </summary>
    public enum RangeSliderType
    {
        /// <summary>
        /// Allow handle to handle overlay
        /// </summary>
        AllowHandleOverlay,
        /// <summary>
        /// DisableHandleOverlay
        /// </summary>
        DisableHandleOverlay
    }
}
