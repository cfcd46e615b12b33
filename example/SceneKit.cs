using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers for building scene objects in code, as the Unity editor would hold them.</summary>
public static class SceneKit
{
	/// <summary>A GameObject under parent (or at the root), active unless told otherwise.</summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true) => Obj(name, parent != null ? parent.transform : null, active);

	/// <summary>A GameObject with one component of type T.</summary>
	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button whose onClick calls target.method (with an optional argument), wired as in the inspector.</summary>
	public static Button Button(string name, GameObject parent, UnityEngine.Object target = null, string method = null, object argument = null)
	{
		Button b = Add<Button>(name, parent);
		if (target != null)
		{
			if (argument == null) b.onClick.AddPersistentListener(target, method);
			else b.onClick.AddPersistentListener(target, method, argument);
		}
		return b;
	}

	public static InputField Input(string name, GameObject parent, string text = "")
	{
		InputField f = Add<InputField>(name, parent);
		f.textComponent = Label(name + "Text", f.gameObject);
		f.text = text;
		return f;
	}

	public static Vector3 V(float x, float y) => new Vector3(x, y, 0);

	/// <summary>A slider from min to max at value, whose onValueChanged calls target.method (wired as in the inspector).</summary>
	public static Slider Slider(string name, GameObject parent, float min, float max, float value, UnityEngine.Object target = null, string method = null)
	{
		Slider s = Add<Slider>(name, parent);
		s.minValue = min;
		s.maxValue = max;
		s.SetValueWithoutNotify(value);
		if (target != null) s.onValueChanged.AddPersistentListener(target, method);
		return s;
	}

	static UnityEngine.Audio.AudioMixer mixer;
	static object mixerAssets;

	/// <summary>The game's AudioMixer asset, shared by both scenes, with its exposed volumes (dB) MasterVol,
	/// MusicVol and SfxVol at 0. Like the other assets it lives as long as the loaded GameAssets (a new one
	/// after each GameAssets.Load, so tests start from the defaults).</summary>
	public static UnityEngine.Audio.AudioMixer Mixer
	{
		get
		{
			if (mixer == null || mixerAssets != (object)GameAssets.rules)
			{
				mixer = ScriptableObject.CreateInstance<UnityEngine.Audio.AudioMixer>();
				mixer.name = "GameMixer";
				foreach (string p in new[] { "MasterVol", "MusicVol", "SfxVol" }) mixer.SetFloat(p, 0f);
				mixerAssets = GameAssets.rules;
			}
			return mixer;
		}
	}
}
