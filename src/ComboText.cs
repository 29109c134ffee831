/*
 * Shows one pooled combo popup, tints it and the panel's shared label by combo size, and tells the
 * panel when it turns off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboText : MonoBehaviour {
    public Text text;
    Color color = new Color(1.0f, 0.3f, 0.3f);
    ComboTextPanel comboTextPanel;

    public void Init(int combo, ComboTextPanel panel) {
        comboTextPanel = panel;
        text.text = combo.ToString();
        transform.SetParent(transform.parent, false);
        transform.localPosition = Vector3.zero;
        // Green falls 0.1 per combo, so combo 2 gives the colour (1, 0.8, 0.3).
        color.g = 1.0f - (combo * 0.1f);
        text.color = color;
        gameObject.SetActive(true);

        panel.comboText.color = color;
    }

    public void OnDeactive() {
        comboTextPanel.ComboTextDeactived();
        gameObject.SetActive(false);
    }
}
