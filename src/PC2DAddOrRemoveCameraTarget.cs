/// <summary>
/// Chooses whether a camera target is added or removed; Add is the default value.
/// </summary>
public enum PC2DAddOrRemoveCameraTarget {
	Add,
	Remove
}
