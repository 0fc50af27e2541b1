/*
 * Adds a tap sound to every click of the Button on the same object, plus a light haptic impact
 * where the device supports it.
 */
using UnityEngine;
using UnityEngine.UI;
using MTools;

public class ButtonFx : MonoBehaviour {
    
    private void Awake() {
        Button button = GetComponent<Button>();

        if (button != null) {
            button.onClick.AddListener(OnClick);
        }
    }

    private void OnClick() {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Tap);

        if (TapticManager.IsSupported())
        {
            TapticManager.Impact(ImpactFeedback.Light);
        }
    }
}
