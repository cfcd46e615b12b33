/*
 * Buttons that add one to or subtract one from the integer shown in a Text label, and do nothing
 * when no label is assigned.
 */
using UnityEngine;

namespace UnityEngine.UI {
public class UIStatsAdd : MonoBehaviour {
    [SerializeField]
    private Text m_ValueText;

    public void OnButtonPress() {
        if (m_ValueText == null) {
            return;
        }
        // int.Parse throws if the label text is not an integer.
        m_ValueText.text = (int.Parse(m_ValueText.text) + 1).ToString();
    }

    public void OnSubtractButtonPress() {
        if (m_ValueText == null) {
            return;
        }
        m_ValueText.text = (int.Parse(m_ValueText.text) - 1).ToString();
    }
}
} // namespace UnityEngine.UI
