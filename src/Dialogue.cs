/*
 * Types out sentences one character every textSpeed seconds; a click either finishes the current
 * sentence or advances, and after the last one hides itself and its parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour {
    public GameObject ParentObj;
    public float textSpeed = 0.025f;
    public Text textComponent;
    [TextArea(3, 10)] public string[] sentences;
    private int index;

    private void Update() {
        // A sentence counts as finished when the shown text equals it, so the text must be empty
        // when a sentence starts.
        if (Input.GetMouseButtonDown(0))
            if (textComponent.text == sentences[index])
                NextLine();
            else {
                // Stops the typing coroutine before writing the whole sentence, so no more
                // characters get appended.
                StopAllCoroutines();
                textComponent.text = sentences[index];
            }
    }

    public void StartDialogue() {
        index = 0;
        StartCoroutine(TypeLine());
    }

    private IEnumerator TypeLine() {
        foreach (var c in sentences[index]) {
            textComponent.text += c;
            yield return new WaitForSeconds(textSpeed);
        }
    }

    private void NextLine() {
        if (index < sentences.Length - 1) {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(TypeLine());
        }
        else {
            textComponent.text = string.Empty;
            gameObject.SetActive(false);
            ParentObj.SetActive(false);
        }
    }
}
