/*
 * A per-character component that holds the name, three colors and one integer outfit id per body
 * or face slot, which other components read and write.
 */
using UnityEngine;

public class CharacterOutfit : MonoBehaviour
{
    public string charName;

    public Color eyeColor;
    public Color skinColor;
    public Color hairColor;

    public int eyebrow;
    public int eye;
    public int mouth;
    public int beard;
    public int helmet;
    public int glasses;
    public int mask;
    public int hair;
    public int back;
    public int legs;
    public int armL;
    public int armR;
    public int torso;
    public int pelvis;
}
