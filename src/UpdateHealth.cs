using UnityEngine;
using UnityEngine.UI;

public class UpdateHealth : MonoBehaviour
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
        float healthPerc = 0f;

        if (character)
        {
            healthPerc = character.health / character.maxHealth;
        }

        // The bar shows the share of max health left, from empty to full.
        bar.fillAmount = Mathf.Clamp01(healthPerc);
    }
}
