/*
 * Integer stepper: its two buttons move Value by one within minValue to maxValue, refreshing the
 * label and raising OnValueChanged.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputSlider : MonoBehaviour {
    public TMP_Text valueTxt;
    public Button decreaseBtn;
    public Button increaseBtn;

    public int minValue;
    public int maxValue = 10;
    public int Value { get; set; }

    public Action OnValueChanged;

    public void SetupBtns() {
        decreaseBtn.onClick.AddListener(() => { ChangeValue(-1); });
        increaseBtn.onClick.AddListener(() => { ChangeValue(1); });
        // Shows Value as it is now, so set Value before calling this.
        valueTxt.text = Value.ToString();
    }

    private void ChangeValue(int change) {
        // Out-of-range steps are ignored, so an increase at maxValue fires no callback.
        if (Value + change < minValue || Value + change > maxValue)
            return;
        Value = Mathf.Clamp(Value + change, minValue, maxValue);
        valueTxt.text = Value.ToString();
        OnValueChanged?.Invoke();
    }

    private void OnDestroy() {
        decreaseBtn.onClick = null;
        increaseBtn.onClick = null;
    }
}
