/*
 * Each time the object is about to render, even in edit mode, copies SurfaceLevel into the
 * sprite's shared material if its shader has that property.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PIDI_2DSimpleReflection : MonoBehaviour {

    [Range(-5.0f, 5.0f)]
    public float SurfaceLevel;

    void OnWillRenderObject(){
        if (GetComponent<SpriteRenderer> ().sharedMaterial.HasProperty ("_SurfaceLevel")){
            GetComponent<SpriteRenderer> ().sharedMaterial.SetFloat ("_SurfaceLevel", SurfaceLevel);
        }
    }
}
