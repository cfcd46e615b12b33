using UnityEngine;
using UnityEngine.UI;

public class UpdateShield : MonoBehaviour
{
    public Controller character;
    public UIProgressBar bar;

    // Start is called before the first frame update
    void Start()
    {
        bar.fillAmount = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        float shieldPerc = 0f;

        if (character)
        {
            shieldPerc = character.shield / character.maxHealth;
        }

        // A zero or negative share, including when no character is set, hides the bar.
        if (shieldPerc <= 0f)
        {
            bar.gameObject.SetActive(false);
        }

        else
        {
            bar.gameObject.SetActive(true);
        }
        
        bar.fillAmount = shieldPerc;
    }
}
