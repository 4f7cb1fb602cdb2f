/*
 * On start, in the scene whose ID is 8, swaps the label for a fixed hint text with a 34-point font
 * and tighter spacing.
 */
using UnityEngine;
using TMPro;

public class SceneIDtoTextChange : MonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI text;

	void Start () {
		if(text != null && SceneMerge.GetActiveSceneID() == 8) {
            text.text = "ひんと";
            text.fontSize = 34;
            text.characterSpacing = -2;
        }
	}
}
