/// <summary>
/// Kinds of damage origin with an int underlying type; FIRE is 0 and UNKNOWN is last at 9.
/// </summary>
public enum DamageSource : int
{
    FIRE,
    COLD,
    FALL,
    NUKE,
    LAVA,
    MINE,
    EXPLOSION,
    POISON,
    BEES,
    UNKNOWN
}
