/*
 * On each enable, copies scanningText[i] into text[i]; scanningText needs at least as many entries
 * as text.
 */
using UnityEngine;
using TMPro;

public class ScanningHandler : MonoBehaviour {

    public string[] scanningText;
    public TextMeshProUGUI[] text;

    private void OnEnable() {

        for (int i = 0; i<text.Length; i++) {

            text[i].text=scanningText[i];
        }
    }
}
