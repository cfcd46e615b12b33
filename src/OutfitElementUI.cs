/*
 * Drives a layered character preview built from separate UI Images, one per body part or accessory
 * slot. ShowId looks an item up in the start-screen database, loads its art and turns on the
 * Images for that item's slot. HideId turns that slot's Images off, and Clear turns every Image
 * off. The legs and both arms take named sub-sprites from an atlas loaded by texture name, while
 * single-piece slots load one sprite straight from Resources. ShowId also records whether any
 * shown item was locked or unlocked in two flags that callers can read afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using DranoDex;

public class OutfitElementUI : MonoBehaviour {

    public Image Hair;
    public Image Helmet;
    public Image Eyes;
    public Image Eyebrows;
    public Image Mask;
    public Image Mouth;
    public Image Glasses;
    public Image Back;
    public Image Beard;

    /// <summary>
    /// Limb and body pieces that the multi-piece slots fill from one atlas; Leg1/Leg2 and
    /// Shin1/Shin2 are the two legs, which get the same sprites.
    /// </summary>
    public Image ArmR, ForearmR, HandR, SleveR, ArmL, ForearmL, HandL, Finger, Torso, Pelvis, Leg1, Leg2, Shin1, Shin2;

    /// <summary>
    /// ShowId sets these to true and nothing here sets them back to false. After several ShowId
    /// calls they tell whether any of those ids was locked or missing (foundLocked) or unlocked
    /// (foundUnlocked); Clear leaves them unchanged.
    /// </summary>
    public bool foundLocked;
    public bool foundUnlocked;

    /// <summary>
    /// Disables only the Images of the slot that the id's element occupies, leaving their sprites
    /// and colours in place; a later ShowId for the same slot overwrites both. Ids that are missing
    /// or are not OutfitElement entries do nothing.
    /// </summary>
    public void HideId(int id) {
        OutfitElement elem = StartScreenGlobals.globals.manager.db.GetByID(id) as OutfitElement;

        if(elem != null) {
            switch(elem.characterLocation) {
                // The leg slot covers both legs, so all four leg Images go off together.
                case OutfitLocation.LEGS:
                    Shin1.enabled = false;
                    Shin2.enabled = false;
                    Leg1.enabled = false;
                    Leg2.enabled = false;
                    break;
                case OutfitLocation.ARML:
                    ArmL.enabled = false;
                    Finger.enabled = false;
                    ForearmL.enabled = false;
                    HandL.enabled = false;
                    break;
                case OutfitLocation.ARMR:
                    ArmR.enabled = false;
                    ForearmR.enabled = false;
                    HandR.enabled = false;
                    SleveR.enabled = false;
                    break;
                case OutfitLocation.TORSO:
                    Torso.enabled = false;
                    break;
                case OutfitLocation.PELVIS:
                    Pelvis.enabled = false;
                    break;
                case OutfitLocation.HAIR:
                    Hair.enabled = false;
                    break;
                case OutfitLocation.HELMET:
                    Helmet.enabled = false;
                    break;
                case OutfitLocation.EYE:
                    Eyes.enabled = false;
                    break;
                case OutfitLocation.EYEBROW:
                    Eyebrows.enabled = false;
                    break;
                case OutfitLocation.MASK:
                    Mask.enabled = false;
                    break;
                case OutfitLocation.MOUTH:
                    Mouth.enabled = false;
                    break;
                case OutfitLocation.GLASSES:
                    Glasses.enabled = false;
                    break;
                case OutfitLocation.BACK:
                    Back.enabled = false;
                    break;
                case OutfitLocation.BEARD:
                    Beard.enabled = false;
                    break;
            }

        }
    }

    /// <summary>
    /// Shows an item's art in its slot, tinted by lock state. A locked id leaves the Images at full
    /// white and sets foundLocked, while an unlocked id gets a half-grey colour at quarter alpha
    /// and sets foundUnlocked. An id absent from the database also counts as locked but shows
    /// nothing, because the cast below then yields null.
    /// </summary>
    public void ShowId(int id) {
        Color tint = Color.white;

        UIItem item = StartScreenGlobals.globals.manager.db.GetByID(id);

        if(item != null && !item.Locked) {
            tint = new Color(.5f, .5f, .5f, .25f);
            foundUnlocked = true;
        } else {
            foundLocked = true;
        }


        // Second lookup of the same id, this time keeping it only if it is an OutfitElement; other
        // item kinds have already updated the flags above but show nothing.
        OutfitElement elem = StartScreenGlobals.globals.manager.db.GetByID(id) as OutfitElement;

        if(elem != null) {
            // A fresh loader is made per call and given the element's texture name before any
            // getAtlas lookup. The lookups below ask for piece names such as Leg or HandL, and the
            // right sleeve Image asks for SleeveR.
            MagicIconCreator.AtlasLoader atlasLoader = new MagicIconCreator.AtlasLoader();

            atlasLoader.loadSprite(elem.textureName);

            switch(elem.characterLocation) {
                // Both legs get the same Leg and Shin pieces; colour and sprite are set before the
                // four Images are enabled.
                case OutfitLocation.LEGS:                   
                    Leg1.color = tint;
                    Leg1.sprite = atlasLoader.getAtlas("Leg");

                    Shin1.color = tint;
                    Shin1.sprite = atlasLoader.getAtlas("Shin");
            

                    Leg2.color = tint;
                    Leg2.sprite = atlasLoader.getAtlas("Leg");

                    Shin2.color = tint;
                    Shin2.sprite = atlasLoader.getAtlas("Shin");

            
                    Shin1.enabled = true;
                    Shin2.enabled = true;
                    Leg1.enabled = true;
                    Leg2.enabled = true;
                    break;
                case OutfitLocation.ARML:
                    ArmL.sprite = atlasLoader.getAtlas("ArmL");
                    Finger.sprite = atlasLoader.getAtlas("Finger");
                    ForearmL.sprite = atlasLoader.getAtlas("ForearmL");
                    HandL.sprite = atlasLoader.getAtlas("HandL");

                    ArmL.enabled = true;
                    Finger.enabled = true;
                    ForearmL.enabled = true;
                    HandL.enabled = true;

                    ArmL.color = tint;
                    Finger.color = tint;
                    ForearmL.color = tint;
                    HandL.color = tint;
                    break;
                case OutfitLocation.ARMR:
                    ArmR.sprite = atlasLoader.getAtlas("ArmR");
                    ForearmR.sprite = atlasLoader.getAtlas("ForearmR");
                    HandR.sprite = atlasLoader.getAtlas("HandR");
                    SleveR.sprite = atlasLoader.getAtlas("SleeveR");

                    ArmR.enabled = true;
                    ForearmR.enabled = true;
                    HandR.enabled = true;
                    SleveR.enabled = true;

                    ArmR.color = tint;
                    ForearmR.color = tint;
                    HandR.color = tint;
                    SleveR.color = tint;
                    break;
                case OutfitLocation.TORSO:
                    Torso.sprite = atlasLoader.getAtlas("Torso");
                    Torso.enabled = true;
                    Torso.color = tint;
                    break;
                case OutfitLocation.PELVIS:
                    Pelvis.sprite = atlasLoader.getAtlas("Pelvis");
                    Pelvis.enabled = true;
                    Pelvis.color = tint;
                    break;
                // Single-image slots skip the atlas and load a whole sprite from Resources at the
                // element's texture name.
                case OutfitLocation.HAIR:
                    Hair.sprite = Resources.Load<Sprite>(elem.textureName);
                    Hair.enabled = true;
                    Hair.color = tint;
                    break;
                case OutfitLocation.HELMET:
                    Helmet.sprite = Resources.Load<Sprite>(elem.textureName);
                    Helmet.enabled = true;
                    Helmet.color = tint;
                    break;
                case OutfitLocation.EYE:
                    Eyes.sprite = Resources.Load<Sprite>(elem.textureName);
                    // A sprite whose texture is under 500 pixels wide gets the Eyes rect enlarged
                    // to 400 by 400. Nothing here sets it back, so the larger size carries over to
                    // later eye items.
                    if(Eyes.sprite.texture.width < 500) { //ugly hack to fix smaller eyesprites
                        Eyes.rectTransform.sizeDelta = new Vector2(400,400);
                    }
                    Eyes.enabled = true;
                    Eyes.color = tint;
                    break;
                case OutfitLocation.EYEBROW:
                    Eyebrows.sprite = Resources.Load<Sprite>(elem.textureName);
                    Eyebrows.enabled = true;
                    Eyebrows.color = tint;
                    break;
                case OutfitLocation.MASK:
                    Mask.sprite = Resources.Load<Sprite>(elem.textureName);
                    Mask.enabled = true;
                    Mask.color = tint;
                    break;
                case OutfitLocation.MOUTH:
                    Mouth.sprite = Resources.Load<Sprite>(elem.textureName);
                    Mouth.enabled = true;
                    Mouth.color = tint;
                    break;
                case OutfitLocation.GLASSES:
                    Glasses.sprite = Resources.Load<Sprite>(elem.textureName);
                    Glasses.enabled = true;
                    Glasses.color = tint;
                    break;
                case OutfitLocation.BACK:
                    Back.sprite = Resources.Load<Sprite>(elem.textureName);
                    Back.enabled = true;
                    Back.color = tint;
                    break;
                case OutfitLocation.BEARD:
                    Beard.sprite = Resources.Load<Sprite>(elem.textureName);
                    Beard.enabled = true;
                    Beard.color = tint;
                    break;
            }
        }
    }

    /// <summary>
    /// Hides all 23 Images without changing sprites, colours, the eye rect size or the found flags.
    /// </summary>
    public void Clear() {
        Hair.enabled = false;
        Helmet.enabled = false;
        Eyes.enabled = false;
        Eyebrows.enabled = false;
        Mask.enabled = false;
        Mouth.enabled = false;
        Glasses.enabled = false;
        Back.enabled = false;
        Beard.enabled = false;
        ArmR.enabled = false;
        ForearmR.enabled = false;
        HandR.enabled = false;
        SleveR.enabled = false;
        ArmL.enabled = false;
        ForearmL.enabled = false;
        HandL.enabled = false;
        Finger.enabled = false;
        Torso.enabled = false;
        Pelvis.enabled = false;
        Leg1.enabled = false;
        Leg2.enabled = false;
        Shin1.enabled = false;
        Shin2.enabled = false;
    }
}
