/// <summary>
/// Status conditions a character can be in; Normal is zero, so it is the default value.
/// </summary>
public enum CharacterStates
{
    Normal,
    Slowed,
    Frozen,
    Dizzy,
    Sleeping,
    Charmed,
    Burning,
    Blind,
    Rooted,
    Controlled,
    Infected,
    Undead
}
