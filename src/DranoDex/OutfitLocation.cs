/*
 * Declares PlayType, the ways a match can be played, and OutfitLocation, the body places for
 * outfit pieces, which ends with a count member.
 */
using System;

namespace DranoDex
{
    [Serializable]
    public enum PlayType
    {
        PASS_THE_PHONE_MULTIPLAYER,
        NETWORK_MULTIPLAYER,
        NETWORK_MULTIPLAYER_HOST,
        MATCHMAKER_MULTIPLAYER,
        MATCHMAKER_MULTIPLAYER_HOST,
    }

    //-- this must remain in alignment with sprites and armature bones --// 

    public enum OutfitLocation
    {
        EYEBROW,
        EYE,
        MOUTH,
        BEARD,
        HELMET,
        GLASSES,
        MASK,
        HAIR,
        BACK,
        LEGS,
        ARML,
        ARMR,
        TORSO,
        PELVIS,
        /// <summary>
        /// COUNT equals 14, the number of locations above it, because the values start at zero.
        /// </summary>
        COUNT
    }

}
