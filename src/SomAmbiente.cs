using UnityEngine;

/// <summary>
/// Music player driven by painelToques through static requests instead of direct calls; each request
/// is cleared when it is handled.
/// </summary>
public class SomAmbiente : MonoBehaviour {
    public static int musicaLoop;
    public static bool ReiniciarSomMusicas;
    public static bool TocarMusica;
    public static bool PararMusica;

    public AudioClip[] Musicas = new AudioClip[3];
    private AudioSource som;

    private void Awake() {
        som = gameObject.AddComponent<AudioSource>();
        som.playOnAwake = false;
    }
    private void Update() {
        som.volume = CTRLGeral.VOLUME_MD;
        if(ReiniciarSomMusicas) {
            ReiniciarSomMusicas = false;
            som.Stop();
            som.clip = Musicas[musicaLoop];
            som.Play();
        }
        if(TocarMusica) {
            TocarMusica = false;
            if(som.clip == null) {
                som.clip = Musicas[musicaLoop];
            }
            som.Play();
        }
        if(PararMusica) {
            PararMusica = false;
            som.Stop();
        }
    }
}
