/*
 * Keeps a 2D character's sprite renderers in step with its outfit data, which lives on a local
 * CharacterOutfit, a CharacterOutfitNetworked, or both. Setters write to every holder that is
 * present, while getters read the networked holder whenever it exists and fall back to the local
 * one. SetOutfit and GetSavedCharacter convert between these holders and a SavedCharacter record.
 * Each frame UpdateCharacter compares the current values with the lastData snapshot, reapplies
 * only the colors and slots that changed (or everything on the first pass), and then retakes the
 * snapshot.
 */
using UnityEngine;
using DranoDex;

/// <summary>
/// Serializable so the renderer references can be assigned as one group in the Unity inspector.
/// </summary>
[System.Serializable]
public class CharacterParts
{
    public SpriteRenderer Eyebrows;
    public SpriteRenderer Eye;
    public SpriteRenderer Mouth;
    public SpriteRenderer Beard;
    public SpriteRenderer Helmet;
    public SpriteRenderer Glasses;
    public SpriteRenderer Mask;
    public SpriteRenderer Hair;
    public SpriteRenderer Back;

    public SpriteRenderer Torso;
    public SpriteRenderer ArmL;
    public SpriteRenderer ArmR;
    public SpriteRenderer ForearmL;
    public SpriteRenderer ForearmR;
    public SpriteRenderer HandL;
    public SpriteRenderer HandR;
    public SpriteRenderer SleveR;
    public SpriteRenderer FingerL;
    public SpriteRenderer Pelvis;
    public SpriteRenderer LegR;
    public SpriteRenderer LegL;
    public SpriteRenderer ShinR;
    public SpriteRenderer ShinL;

    /// <summary>
    /// Receives a sprite loaded from a path derived from the helmet's texture name, or null when no
    /// helmet is shown.
    /// </summary>
    public SpriteMask HelmetMask;

    /// <summary>
    /// Dereferences every listed renderer, so each must be assigned; HelmetMask and the manager's
    /// skinParts are left untouched.
    /// </summary>
    public void DisableAll()
    {
        Eyebrows.enabled = false;
        Eye.enabled = false;
        Mouth.enabled = false;
        Beard.enabled = false;
        Helmet.enabled = false;
        Glasses.enabled = false;
        Mask.enabled = false;
        Hair.enabled = false;
        Back.enabled = false;

        Torso.enabled = false;
        ArmL.enabled = false;
        ArmR.enabled = false;
        ForearmL.enabled = false;
        ForearmR.enabled = false;
        HandL.enabled = false;
        HandR.enabled = false;
        SleveR.enabled = false;
        FingerL.enabled = false;
        Pelvis.enabled = false;
        LegR.enabled = false;
        LegL.enabled = false;
        ShinR.enabled = false;
        ShinL.enabled = false;
    }
}

public class CharacterOutfitManager : MonoBehaviour
{
    /// <summary>
    /// Looked up by outfit id; each result is cast to OutfitElement before its textureName is used.
    /// </summary>
    public OutfitDatabase outfits;
    /// <summary>
    /// Either holder may be null: setters write to each one present, and getters prefer outfitN
    /// when it is set.
    /// </summary>
    public CharacterOutfit outfit;
    public CharacterOutfitNetworked outfitN;

    /// <summary>
    /// Snapshot of the values applied on the previous UpdateCharacter call, used to detect what
    /// changed since then.
    /// </summary>
    SavedCharacter lastData;
    public int lastIdLength;

    public CharacterParts parts;
    /// <summary>
    /// Every entry is recolored with the skin color, so none may be null.
    /// </summary>
    public SpriteRenderer[] skinParts;

    /// <summary>
    /// Makes the first UpdateCharacter pass apply every color and slot even where nothing differs
    /// from the snapshot.
    /// </summary>
    bool forceFirstRefresh = true;
    
    void Start()
    {
        // lastData starts with a zero id per slot, so only slots whose id is not 0 count as
        // changed on the first pass.
        lastData = new SavedCharacter();
        lastData.OutfitIds = new int[(int)OutfitLocation.COUNT];
        // Applying the outfit here means the character is already dressed before the first Update.
        UpdateCharacter();
    }

    /// <summary>
    /// Only the locations listed in the switch are stored; any other value is ignored by both
    /// holders.
    /// </summary>
    public virtual void SetOutfitElement(OutfitLocation location, int id)
    {
        if(outfit != null)
        {
            switch (location)
            {
                case OutfitLocation.ARML:
                    outfit.armL = id;
                    break;
                case OutfitLocation.ARMR:
                    outfit.armR = id;
                    break;
                case OutfitLocation.BACK:
                    outfit.back = id;
                    break;
                case OutfitLocation.BEARD:
                    outfit.beard = id;
                    break;
                case OutfitLocation.EYE:
                    outfit.eye = id;
                    break;
                case OutfitLocation.EYEBROW:
                    outfit.eyebrow = id;
                    break;
                case OutfitLocation.GLASSES:
                    outfit.glasses = id;
                    break;
                case OutfitLocation.HAIR:
                    outfit.hair = id;
                    break;
                case OutfitLocation.HELMET:
                    outfit.helmet = id;
                    break;
                case OutfitLocation.LEGS:
                    outfit.legs = id;
                    break;
                case OutfitLocation.MASK:
                    outfit.mask = id;
                    break;
                case OutfitLocation.MOUTH:
                    outfit.mouth = id;
                    break;
                case OutfitLocation.PELVIS:
                    outfit.pelvis = id;
                    break;
                case OutfitLocation.TORSO:
                    outfit.torso = id;
                    break;
            }
        }

        // Writing both holders keeps the local and networked copies equal when both are present.
        if(outfitN != null)
        {
            switch (location)
            {
                case OutfitLocation.ARML:
                    outfitN.NetworkarmL = id;
                    break;
                case OutfitLocation.ARMR:
                    outfitN.NetworkarmR = id;
                    break;
                case OutfitLocation.BACK:
                    outfitN.Networkback = id;
                    break;
                case OutfitLocation.BEARD:
                    outfitN.Networkbeard = id;
                    break;
                case OutfitLocation.EYE:
                    outfitN.Networkeye = id;
                    break;
                case OutfitLocation.EYEBROW:
                    outfitN.Networkeyebrow = id;
                    break;
                case OutfitLocation.GLASSES:
                    outfitN.Networkglasses = id;
                    break;
                case OutfitLocation.HAIR:
                    outfitN.Networkhair = id;
                    break;
                case OutfitLocation.HELMET:
                    outfitN.Networkhelmet = id;
                    break;
                case OutfitLocation.LEGS:
                    outfitN.Networklegs = id;
                    break;
                case OutfitLocation.MASK:
                    outfitN.Networkmask = id;
                    break;
                case OutfitLocation.MOUTH:
                    outfitN.Networkmouth = id;
                    break;
                case OutfitLocation.PELVIS:
                    outfitN.Networkpelvis = id;
                    break;
                case OutfitLocation.TORSO:
                    outfitN.Networktorso = id;
                    break;
            }
        }
    }

    public virtual void SetName(string n)
    {
        if (outfit != null)
        {
            outfit.charName = n;
        }

        if (outfitN != null)
        {
            outfitN.NetworkcharName = n;
        }
    }

    public virtual void SetEyeColor(Color c)
    {
        if (outfit != null)
        {
            outfit.eyeColor = c;
        }

        if (outfitN != null)
        {
            outfitN.NetworkeyeColor = c;
        }
    }

    public virtual void SetSkinColor(Color c)
    {
        if (outfit != null)
        {
            outfit.skinColor = c;
        }

        if (outfitN != null)
        {
            outfitN.NetworkskinColor = c;
        }
    }

    public virtual void SetHairColor(Color c)
    {
        if (outfit != null)
        {
            outfit.hairColor = c;
        }

        if (outfitN != null)
        {
            outfitN.NetworkhairColor = c;
        }
    }

    /// <summary>
    /// The networked name wins whenever outfitN exists; with neither holder the fixed text is
    /// returned.
    /// </summary>
    public virtual string GetName()
    {
        if (outfit != null && outfitN == null)
        {
            return outfit.charName;
        }

        if (outfitN != null)
        {
            return outfitN.charName;
        }

        return "Name_Not_Found";
    }

    /// <summary>
    /// Like the other color getters, this returns white when neither holder is set.
    /// </summary>
    public virtual Color GetEyeColor()
    {
        if (outfit != null && outfitN == null)
        {
            return outfit.eyeColor;
        }

        if (outfitN != null)
        {
            return outfitN.eyeColor;
        }

        return Color.white;
    }

    public virtual Color GetSkinColor()
    {
        if (outfit != null && outfitN == null)
        {
            return outfit.skinColor;
        }

        if (outfitN != null)
        {
            return outfitN.skinColor;
        }

        return Color.white;
    }

    public virtual Color GetHairColor()
    {
        if (outfit != null && outfitN == null)
        {
            return outfit.hairColor;
        }

        if (outfitN != null)
        {
            return outfitN.hairColor;
        }

        return Color.white;
    }

    /// <summary>
    /// Returns -1 when neither holder is set or the location is not in the switch; outfitN is read
    /// second, so its value overrides the local one.
    /// </summary>
    public virtual int GetOutfitElement(OutfitLocation location)
    {
        int id = -1;

        if(outfit != null)
        {
            switch (location)
            {
                case OutfitLocation.ARML:
                    id = outfit.armL;
                    break;
                case OutfitLocation.ARMR:
                    id = outfit.armR;
                    break;
                case OutfitLocation.BACK:
                    id = outfit.back;
                    break;
                case OutfitLocation.BEARD:
                    id = outfit.beard;
                    break;
                case OutfitLocation.EYE:
                    id = outfit.eye;
                    break;
                case OutfitLocation.EYEBROW:
                    id = outfit.eyebrow;
                    break;
                case OutfitLocation.GLASSES:
                    id = outfit.glasses;
                    break;
                case OutfitLocation.HAIR:
                    id = outfit.hair;
                    break;
                case OutfitLocation.HELMET:
                    id = outfit.helmet;
                    break;
                case OutfitLocation.LEGS:
                    id = outfit.legs;
                    break;
                case OutfitLocation.MASK:
                    id = outfit.mask;
                    break;
                case OutfitLocation.MOUTH:
                    id = outfit.mouth;
                    break;
                case OutfitLocation.PELVIS:
                    id = outfit.pelvis;
                    break;
                case OutfitLocation.TORSO:
                    id = outfit.torso;
                    break;
            }
        }

        if (outfitN != null)
        {
            switch (location)
            {
                case OutfitLocation.ARML:
                    id = outfitN.armL;
                    break;
                case OutfitLocation.ARMR:
                    id = outfitN.armR;
                    break;
                case OutfitLocation.BACK:
                    id = outfitN.back;
                    break;
                case OutfitLocation.BEARD:
                    id = outfitN.beard;
                    break;
                case OutfitLocation.EYE:
                    id = outfitN.eye;
                    break;
                case OutfitLocation.EYEBROW:
                    id = outfitN.eyebrow;
                    break;
                case OutfitLocation.GLASSES:
                    id = outfitN.glasses;
                    break;
                case OutfitLocation.HAIR:
                    id = outfitN.hair;
                    break;
                case OutfitLocation.HELMET:
                    id = outfitN.helmet;
                    break;
                case OutfitLocation.LEGS:
                    id = outfitN.legs;
                    break;
                case OutfitLocation.MASK:
                    id = outfitN.mask;
                    break;
                case OutfitLocation.MOUTH:
                    id = outfitN.mouth;
                    break;
                case OutfitLocation.PELVIS:
                    id = outfitN.pelvis;
                    break;
                case OutfitLocation.TORSO:
                    id = outfitN.torso;
                    break;
            }
        }

        return id;
    }

    /// <summary>
    /// Index i of OutfitIds is cast to OutfitLocation, so the array must be ordered like the enum;
    /// indexes outside the switched locations are ignored.
    /// </summary>
    public void SetOutfit(SavedCharacter c)
    {
        SetEyeColor(c.eyeColor);
        SetSkinColor(c.skinColor);
        SetHairColor(c.hairColor);
        SetName(c.charName);
        // Sets the Unity object name directly, so it matches before UpdateCharacter's own name
        // check runs.
        name = c.charName;

        for(int i = 0; i < c.OutfitIds.Length; i++)
        {
            SetOutfitElement((OutfitLocation)i, c.OutfitIds[i]);
        }
    }

    /// <summary>
    /// Builds a new record from the getters, so it reflects the networked values whenever outfitN
    /// exists.
    /// </summary>
    public SavedCharacter GetSavedCharacter()
    {
        SavedCharacter newC = new SavedCharacter();
        newC.eyeColor = GetEyeColor();
        newC.skinColor = GetSkinColor();
        newC.hairColor = GetHairColor();
        newC.charName = GetName();
        newC.OutfitIds = new int[(int)OutfitLocation.COUNT];

        // Fills slots from EYEBROW up to, but not including, COUNT.
        for (OutfitLocation i = OutfitLocation.EYEBROW; i < OutfitLocation.COUNT; ++i)
        {
            newC.OutfitIds[(int)i] = GetOutfitElement(i);
        }

        return newC;
    }

    /// <summary>
    /// Called from Start and then every frame; the order is detect changes, apply them, then retake
    /// the snapshot.
    /// </summary>
    void UpdateCharacter()
    {
        // On the first pass this starts true, so everything is applied even with no detected
        // change.
        bool shouldUpdateAnything = forceFirstRefresh;
        if (lastData.hairColor != GetHairColor() ||
            lastData.skinColor != GetSkinColor() ||
            lastData.eyeColor != GetEyeColor())
        {
            shouldUpdateAnything = true;

            // Forcing alpha to 1 changes the stored colors, so a value that differed only in alpha
            // can end up equal to the snapshot: old hair (1,0,0,1) against new (1,0,0,0.5) becomes
            // (1,0,0,1) and the hair renderers are not recolored below.
            Color hc = GetHairColor();
            hc.a = 1;
            SetHairColor(hc);
            Color sc = GetSkinColor();
            sc.a = 1;
            SetSkinColor(sc);
            Color ec = GetEyeColor();
            ec.a = 1;
            SetEyeColor(ec);
        }

        // Any single slot whose id differs from the snapshot is enough to run the apply step.
        for (int i = 0; i < lastData.OutfitIds.Length; i++)
        {
            if(lastData.OutfitIds[i] != GetOutfitElement((OutfitLocation)i))
            {
                shouldUpdateAnything = true;
            }
        }

        if (shouldUpdateAnything)
        {
            // Keeps the GameObject's name in step with the character name held on the outfit
            // holders.
            if (name != GetName())
            {
                name = GetName();
            }

            if (lastData.skinColor != GetSkinColor() || forceFirstRefresh)
            {
                for (int i = 0; i < skinParts.Length; i++)
                {
                    skinParts[i].color = GetSkinColor();
                }
            }

            // Hair and beard share the hair color.
            if (lastData.hairColor != GetHairColor() || forceFirstRefresh)
            {
                parts.Hair.color = GetHairColor();
                parts.Beard.color = GetHairColor();
            }

            if (lastData.eyeColor != GetEyeColor() || forceFirstRefresh)
            {
                parts.Eye.color = GetEyeColor();
            }

            // Each slot is reapplied only when its id changed, except on the forced first pass.
            for (int i = 0; i < lastData.OutfitIds.Length; i++)
            {
                if (lastData.OutfitIds[i] != GetOutfitElement((OutfitLocation)i) || forceFirstRefresh)
                {

                    // Only face and head slots map to a single renderer; body slots leave toFeed
                    // null and take the atlas branch below.
                    SpriteRenderer toFeed = null;
                    switch ((OutfitLocation)i)
                    {
                        case OutfitLocation.EYEBROW:
                            toFeed = parts.Eyebrows;
                            break;
                        case OutfitLocation.EYE:
                            toFeed = parts.Eye;
                            break;
                        case OutfitLocation.MOUTH:
                            toFeed = parts.Mouth;
                            break;
                        case OutfitLocation.BEARD:
                            toFeed = parts.Beard;
                            break;
                        case OutfitLocation.HELMET:
                            toFeed = parts.Helmet;
                            break;
                        case OutfitLocation.GLASSES:
                            toFeed = parts.Glasses;
                            break;
                        case OutfitLocation.MASK:
                            toFeed = parts.Mask;
                            break;
                        case OutfitLocation.HAIR:
                            toFeed = parts.Hair;
                            break;
                        case OutfitLocation.BACK:
                            toFeed = parts.Back;
                            break;
                    }

                    if (toFeed != null)
                    {
                        //Sprites are loaded from /Resources folder
                        //1.) Check ID and get the Outfit Element from database
                        //2.) call Resources.Load(ELEMENT.textureName) and feed it into the spriteRenderer.

                        // The helmet mask is cleared here and set again below only for a helmet
                        // that is found, so an empty slot leaves no mask behind.
                        if (i == (int)OutfitLocation.HELMET)
                        {
                            parts.HelmetMask.sprite = null;
                        }

                        // A negative id marks an empty slot and hides the renderer without a
                        // database lookup.
                        if (GetOutfitElement((OutfitLocation)i) < 0)
                        {
                            toFeed.enabled = false;
                        }
                        else
                        {
                            OutfitElement out_e = (OutfitElement)outfits.GetByID(GetOutfitElement((OutfitLocation)i));

                            if (out_e != null)
                            {
                                // textureName is a path under a Resources folder, loaded as a
                                // single sprite.
                                toFeed.sprite = Resources.Load<Sprite>(out_e.textureName);

                                //9.)Helmet masking
                                if (i == (int)OutfitLocation.HELMET)
                                {
                                    // The mask path is the helmet path with one folder swapped, so
                                    // "Head/Helmet/X" becomes "Head/HelmetMasks/X"; the mask
                                    // sprite must exist at that mirrored path.
                                    string HelmetNotMasked = out_e.textureName.Replace("Head/Helmet", "Head/HelmetMasks");
                                    parts.HelmetMask.sprite = Resources.Load<Sprite>(HelmetNotMasked);
                                }

                                toFeed.enabled = true;
                            }
                            else
                            {
                                // An id the database does not return hides the renderer instead of
                                // leaving the previous sprite.
                                toFeed.enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // Body slots are looked up even for negative ids, and when no element is
                        // found their renderers keep their current sprite and enabled state.
                        OutfitElement out_e = (OutfitElement)outfits.GetByID(GetOutfitElement((OutfitLocation)i));

                        if (out_e != null)
                        {
                            // A new loader is created for each changed body slot and asked for
                            // named pieces of that element's texture.
                            MagicIconCreator.AtlasLoader atlas = new MagicIconCreator.AtlasLoader();
                            atlas.loadSprite(out_e.textureName);

                            switch ((OutfitLocation)i)
                            {
                                case OutfitLocation.LEGS:
                                    // Both legs take the same "Leg" and "Shin" pieces, so left and
                                    // right show the same art.
                                    parts.LegL.sprite = atlas.getAtlas("Leg");
                                    parts.ShinL.sprite = atlas.getAtlas("Shin");
                                    parts.LegR.sprite = atlas.getAtlas("Leg");
                                    parts.ShinR.sprite = atlas.getAtlas("Shin");

                                    parts.ShinL.enabled = true;
                                    parts.ShinR.enabled = true;
                                    parts.LegL.enabled = true;
                                    parts.LegR.enabled = true;
                                    break;

                                case OutfitLocation.ARML:
                                    // Only the left arm has a finger piece, and only the right arm
                                    // has a sleeve piece.
                                    parts.ArmL.sprite = atlas.getAtlas("ArmL");
                                    parts.FingerL.sprite = atlas.getAtlas("Finger");
                                    parts.ForearmL.sprite = atlas.getAtlas("ForearmL");
                                    parts.HandL.sprite = atlas.getAtlas("HandL");

                                    parts.ArmL.enabled = true;
                                    parts.FingerL.enabled = true;
                                    parts.ForearmL.enabled = true;
                                    parts.HandL.enabled = true;
                                    break;

                                case OutfitLocation.ARMR:
                                    parts.ArmR.sprite = atlas.getAtlas("ArmR");
                                    parts.ForearmR.sprite = atlas.getAtlas("ForearmR");
                                    parts.HandR.sprite = atlas.getAtlas("HandR");
                                    parts.SleveR.sprite = atlas.getAtlas("SleeveR");

                                    parts.ArmR.enabled = true;
                                    parts.ForearmR.enabled = true;
                                    parts.HandR.enabled = true;
                                    parts.SleveR.enabled = true;
                                    break;

                                case OutfitLocation.TORSO:
                                    parts.Torso.sprite = atlas.getAtlas("Torso");

                                    parts.Torso.enabled = true;
                                    break;

                                case OutfitLocation.PELVIS:
                                    parts.Pelvis.sprite = atlas.getAtlas("Pelvis");

                                    parts.Pelvis.enabled = true;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        // The snapshot is taken after the alpha fix and the renderer updates, so the next frame
        // compares against what is displayed now.
        lastData.hairColor = GetHairColor();
        lastData.skinColor = GetSkinColor();
        lastData.eyeColor = GetEyeColor();
        // This is a fresh array every frame rather than a reuse of the old one, so the comparison
        // above always sees exactly one id per slot.
        lastData.OutfitIds = new int[(int)OutfitLocation.COUNT];
        // Records the slot count used for the snapshot array.
        lastIdLength = (int)OutfitLocation.COUNT;
        for (int i = 0; i < (int)OutfitLocation.COUNT; ++i)
        {
            lastData.OutfitIds[i] = GetOutfitElement((OutfitLocation)i);
        }

        // Cleared last, so every branch of the first pass still sees the flag set.
        forceFirstRefresh = false;
    }

    // Update is called once per frame
    void Update()
    {
        // When nothing changed since the last frame, this only runs the comparisons and retakes
        // the snapshot.
        UpdateCharacter();
    }
}
