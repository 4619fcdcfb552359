/*
 * Struct pairing a dialogue string with its sentences, set only by the constructor.
 */
using UnityEngine;

public struct DialogueData {
    private string[] sentences;
    private string _dialogue;

    public DialogueData(string _dialogue, string[] sentences) {
        this._dialogue = _dialogue;
        this.sentences = sentences;
    }
}
