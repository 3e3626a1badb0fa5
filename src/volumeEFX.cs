/*
 * Binds the effects slider to CTRLGeral.VOLUME_FX, loading the stored value first and then writing
 * back every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class volumeEFX : MonoBehaviour {
    public Slider audioEFX;
    void volume_EFX(float value) {
        CTRLGeral.VOLUME_FX = audioEFX.value;
    }
    private void Awake() {
        audioEFX.value = CTRLGeral.VOLUME_FX;
        audioEFX.onValueChanged.AddListener(volume_EFX);
    }
}
