/*
 * Recolors every child renderer's _TintColor and the first child light whenever TintColor differs
 * from the oldColor recorded last frame.
 */
using UnityEngine;

public partial class Colorizer : MonoBehaviour {

    public bool UseInstanceWhenNotEditorMode = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (oldColor != TintColor)
            ChangeColor(gameObject, TintColor);
        oldColor = TintColor;
	}


    private void ChangeColor(GameObject effect, Color color)
    {
        var renderers = effect.GetComponentsInChildren<Renderer>();
        foreach (var r in renderers)
        {
            Material t;
            // material gives each renderer its own copy, while sharedMaterial changes the asset
            // for every renderer that uses it.
            if (UseInstanceWhenNotEditorMode)
                t = r.material;
            else
                t = r.sharedMaterial;

            // Materials lacking _TintColor are skipped, and each material keeps its own alpha.
            if (t == null || !t.HasProperty("_TintColor"))
                continue;
            color.a = t.GetColor("_TintColor").a;
            t.SetColor("_TintColor", color);
        }
        var light = effect.GetComponentInChildren<Light>();
        if (light != null)
            light.color = color;
    }
}
