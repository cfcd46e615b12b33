/*
 * Mirrors the current player's jemsCollected into a UI Text, rewriting it only when the count
 * differs from the last frame's.
 */
using DranoDex;
using UnityEngine;
using UnityEngine.UI;

public class UpdateJemsDisplay : MonoBehaviour
{
    public PlayerInfoDatabase db;
    public Text text;
    private long curJems;
    public bool Init = true;

    void Update()
    {
        // Clearing Init forces one write; otherwise curJems starts at 0, so a count of 0 is never
        // written.
        if (World.globals.currentPlayer != null && !Init)
        {           
            text.text = "" + World.globals.currentPlayer.jemsCollected;
            curJems = World.globals.currentPlayer.jemsCollected;
            Init = true;
        }

        if (World.globals.currentPlayer != null)
        {
            if (curJems != World.globals.currentPlayer.jemsCollected)
            {
                text.text = "" + World.globals.currentPlayer.jemsCollected;
            }

            curJems = World.globals.currentPlayer.jemsCollected;
        }
    }
}
