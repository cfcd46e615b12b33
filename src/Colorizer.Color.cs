using UnityEngine;

public partial class Colorizer : MonoBehaviour {

    public Color TintColor; // the colour given to the _TintColor of every material and to the light under this object
    private Color oldColor; // the tint last applied, so a change is seen in Update
}
