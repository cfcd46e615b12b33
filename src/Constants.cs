/// <summary>
/// Fixed tuning values for gravity, the fall-speed cap, walking, jumping, the jump frame threshold
/// and bot position tolerance.
/// </summary>
public class Constants
{
    public const float cGravity = -1030f;
    public const float cMaxFallingSpeed = -900f;
    public const float cWalkSpeed = 160f;
    public const float cJumpSpeed = 410f;
    public const int cJumpFramesThreshold = 4;

    public const float cBotMaxPositionError = 1f;
}
