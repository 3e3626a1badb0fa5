/*
 * A music panel that plays nothing itself: its buttons write a track index and play or stop
 * requests into SomAmbiente, and its slider writes the volume into CTRLGeral. Once the audio
 * device flag is set, Start destroys any new copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class painelToques : MonoBehaviour {
    public Slider audioMS;
    public Button btProxMusicas;
    public Button btAnteMusicas;
    public Button btTocarMusicas;
    public Button btPararMusicas;
    
    private int musica;

    void volume_MS(float value) {
        CTRLGeral.AJUSTE_VOLUME_MIDIA = true;
        CTRLGeral.VOLUME_MD = audioMS.value;
    }

    private void ProxMusica() {
        musica++;
        // Cycles through three tracks; previous adds 2 mod 3, which steps back without going
        // negative, so 0 becomes 2.
        musica %= 3;
        SomAmbiente.musicaLoop = musica;
        SomAmbiente.ReiniciarSomMusicas = true;
    }
    private void AnteMusica() {
        musica += 2;
        musica %= 3;
        SomAmbiente.musicaLoop = musica;
        SomAmbiente.ReiniciarSomMusicas = true;
    }
    private void TocarMusica() {
        SomAmbiente.TocarMusica = true;
    }
    private void PararMusica() {
        SomAmbiente.PararMusica = true;
    }


    private void Awake() {
        // Set before the listener is added, so this default does not fire volume_MS.
        audioMS.value = 0.5f;
        audioMS.onValueChanged.AddListener(volume_MS);

        btProxMusicas.onClick.AddListener(ProxMusica);
        btAnteMusicas.onClick.AddListener(AnteMusica);
        btTocarMusicas.onClick.AddListener(TocarMusica);
        btPararMusicas.onClick.AddListener(PararMusica);
    }
    private void Start() {
        if(!CTRLGeral.DISP_AUDIO_CRIADO) {
            // A stored volume above zero replaces the 0.5 default; zero counts as unset and is
            // overwritten with the slider's 0.5.
            if(CTRLGeral.VOLUME_MD > 0) {
                audioMS.value = CTRLGeral.VOLUME_MD;
            } else {
                CTRLGeral.VOLUME_MD = audioMS.value;
            }
            CTRLGeral.AJUSTE_VOLUME_MIDIA = true;
        } else {
            Destroy(gameObject);
        }
    }
}
