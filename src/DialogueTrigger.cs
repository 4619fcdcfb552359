/*
 * Starts a Dialogue when an object tagged Player enters this trigger, at most once per component
 * lifetime, and only while the dialogue box is hidden.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour {
    [SerializeField] private Dialogue _dialogue;
    [SerializeField] private GameObject _dialogueBox;
    private int ColliCount;

    private void Start() {
        ColliCount = 0;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (!_dialogueBox.activeInHierarchy && collision.CompareTag("Player") && ColliCount < 1) {
            ColliCount++;
            _dialogueBox.SetActive(true);
            _dialogue.gameObject.SetActive(true);
            // Cleared because Dialogue appends characters onto the existing text.
            _dialogue.textComponent.text = string.Empty;
            _dialogue.StartDialogue();
        }
    }
}
