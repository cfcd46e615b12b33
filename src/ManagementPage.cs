/// <summary>
/// The two management pages; AccountInfo is zero and so the default value.
/// </summary>
public enum ManagementPage {
    AccountInfo,
    CustomInfo
}
