/*
 * Links three UI sliders to exposed AudioMixer parameters. Start copies the mixer's current values
 * into the sliders. After that, master volume is written from its slider every frame, while music
 * and SFX are written only when their slider callbacks run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SettingsWindowManager : MonoBehaviour {
	public AudioMixer mixer;
	public Slider musicSlider;
	public Slider sfxSlider;
	public Slider masterSlider;

	// Use this for initialization
	void Start () {
		float val = 0;
		// GetFloat returns false when the parameter is not exposed, and the slider then keeps its
		// own value.
		if (mixer.GetFloat ("MasterVol", out val)) {
			masterSlider.value = val;
		}

		if (mixer.GetFloat ("MusicVol", out val)) {
			musicSlider.value = val;
		}

		if (mixer.GetFloat ("SfxVol", out val)) {
			sfxSlider.value = val;
		}
	}
	
	// Update is called once per frame
	void Update () {
		mixer.SetFloat ("MasterVol", masterSlider.value);
	}

	public void MasterVolChanged()
	{
	}

	public void MusicVolChanged()
	{
		mixer.SetFloat ("MusicVol", musicSlider.value);
	}

	public void SfxVolChanged()
	{
		mixer.SetFloat ("SfxVol", sfxSlider.value);
	}

}
