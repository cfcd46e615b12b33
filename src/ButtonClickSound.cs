/*
 * Plays the assigned audio clip from a set point whenever the Button on the same GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour
{
    public AudioSource audioSource;

    private Button button;
    public float playPosition;

    void Start()
    {
        button = GetComponent<Button>();

        button.onClick.AddListener(ButtonClicked);
    }

    public void ButtonClicked()
    {
        // playPosition is a fraction of the clip, so a 2 s clip at 44100 Hz with 0.5 starts at
        // sample 44100.
        audioSource.timeSamples = (int)(audioSource.clip.frequency * audioSource.clip.length * playPosition);
        audioSource.Play();
    }
}
