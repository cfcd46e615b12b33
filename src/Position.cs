//-- defines where on the screen the button will be placed
//-- Middle is semantic, not an actual location
public enum Position {
    /// <summary>
    /// Middle is zero, so an unset position falls back to it.
    /// </summary>
    Middle,
    Bottom,
    Bottom02
}
