/*
 * Ten serializable game modes; DEATHMATCH is zero and so the default value.
 */
namespace DranoDex
{
    // Available Gametypes
    [System.Serializable()]
    public enum GameType
    {
        DEATHMATCH,
        TEAM_DEATHMATCH,
        CAPTURE_THE_FLAG, 
        KING_OF_THE_HILL,
        TERMINATOR,
        TUTORIAL,
        TAG,
        SOCCER,
        CHESS,
        ASSISTED_SUICIDE
    }
}
