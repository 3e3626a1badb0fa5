/*
 * A side panel that persists across scenes, mirrors static CTRLGeral flags onto its UI each frame,
 * and plays the background music. Its buttons either write request flags into CTRLGeral or act on
 * the one AudioSource. Update first applies a one-shot layout chosen by CTRLGeral.cenaAtual
 * whenever AJUSTE_ESPECIAL is set, then syncs panel visibility, texts, the numerator toggle and
 * the volume. The media buttons drive the AudioSource when tipo is MUSICA, and only raise
 * PROX_VIDEO, ANTE_VIDEO, PLAY_VIDEO or STOP_VIDEO when tipo is VIDEO. ObjSom exists only after
 * Start has run on the first instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PainelLateral : MonoBehaviour {
    [Header("Menus")]
    // PAINEL VERDE PARA ESQUERDA
    public GameObject PainelEsquerda;
    // PAINEL VERDE PARA DIREITA
    public GameObject PainelDireita;
    // BOTAO VERDE PARA MOSTRAR E OCULTAR O PAINEL VERDE
    public GameObject btMostrarOcultarPainel;
    
    // PAINEL DE CONTROLE
    public GameObject PainelCTRL;
    public Button btIniciar;
    public Button btMenus;
    // PAINEL DE BOTAO EXTRA PRO USUARIO
    public GameObject PainelExtras;
    public Button btExtras;
    // INFO DE TEXTO SOBRE ATIVIDADE
    public GameObject PainelInfos1;
    public Text infos;
    public Text contar;
    /// <summary>
    /// True while the CONTINUE button is shown and blinking; it makes the show and hide branches in
    /// Update run once per change of MOSTRAR_CONTINUE instead of every frame.
    /// </summary>
    private bool piscarBot;
    // INFO DE TEXTO SOBRE ATIVIDADE
    public GameObject PainelInfos2;
    // CONTROLE DE IMAGEM PELO USUARIO
    public Button btIMG_Pr;
    public Button btIMG_An;
    public Toggle Numeral;
    /// <summary>
    /// Blink frame counter, kept in 0..19 by Update and reset to 0 by Retorna.
    /// </summary>
    private int n;

    public Slider audioMS;

    public Button btAnteMidias;
    public Button btPararMidias;
    public Button btTocarMidias;
    public Button btProxMidias;
    public Sprite imgPausa;
    public Sprite imgTocar;
    public AudioClip[] Musicas;
    /// <summary>
    /// Index of the current track in Musicas, starting at 0; Musicas must not be empty, or
    /// Musicas[Nm] in Start throws.
    /// </summary>
    private int Nm;
    private AudioSource ObjSom;
    /// <summary>
    /// Set when the user pauses or stops, so that Update's auto-advance does not start the next
    /// track; cleared by trocaPlay_Pause(true) and by the track-change methods.
    /// </summary>
    public bool MidiaParada;
    public Text Tit_Painel_Audios;
    public MidiaTipo tipo;
    private int cenaVideo;

    public GameObject painelVolume;
    public GameObject itemEfx;
    public Text tit_Volume;
    public GameObject itemSom;

    /// <summary>
    /// Video play state as the icon shows it: TocarMidia flips it in VIDEO mode, and RODA_VIDEO_INI
    /// forces it to true.
    /// </summary>
    private bool pausar;

    private void Awake() {
        // The panel survives scene loads, so the listeners below are added once per instance;
        // extra instances from reloaded scenes remove themselves in Start.
        DontDestroyOnLoad(transform.gameObject);

        btProxMidias.onClick.AddListener(ProxMidia);
        btAnteMidias.onClick.AddListener(AnteMidia);
        btPararMidias.onClick.AddListener(PararMidia);
        btTocarMidias.onClick.AddListener(TocarMidia);
        
        btIniciar.onClick.AddListener(Iniciar);
        btMenus.onClick.AddListener(Retorna);
        btExtras.onClick.AddListener(UsarBtExtra);

        btIMG_Pr.onClick.AddListener(imgProxima);
        btIMG_An.onClick.AddListener(imgAnterior);
    }

    private void Start() {
        // Start copies the flags once so the first frame is right; Update keeps copying them
        // afterwards.
        PainelExtras.gameObject.SetActive(CTRLGeral.PAINEL_EXTRA_VER);
        PainelCTRL.gameObject.SetActive(CTRLGeral.PAINEL_CTRL_VER);
        PainelInfos1.SetActive(CTRLGeral.PAINEL_INFO1_VER);
        PainelInfos2.SetActive(CTRLGeral.PAINEL_INFO2_VER);

        infos.text = CTRLGeral.PAINEL_INFO1_TIT;
        contar.text = CTRLGeral.PAINEL_INFO1_TXT;

        // The value is set before the listener is added, so this first assignment does not call
        // volume_MS.
        audioMS.value = CTRLGeral.VOLUME_MD;
        audioMS.onValueChanged.AddListener(volume_MS);

        tit_Volume.text = "Músicas";
        Tit_Painel_Audios.text = "MÚSICAS";

        // First instance creates the only AudioSource and marks the device as created; any later
        // copy brought in by reloading a scene destroys itself and is disabled, so its Update, which
        // would read its missing AudioSource and take the scene's layout pass, never runs.
        if(!CTRLGeral.DISP_AUDIO_CRIADO) {
            CTRLGeral.PAINEL_ESQ_VISIVEL = true;
            ObjSom = gameObject.AddComponent<AudioSource>();
            ObjSom.playOnAwake = false;
            // Nm is still 0 here, so the first clip is Musicas[0]; with tipo MUSICA, TocarMidia
            // finds the source idle and starts it.
            ObjSom.clip = Musicas[Nm];
            ObjSom.volume = CTRLGeral.VOLUME_MD;
            TocarMidia();
            CTRLGeral.DISP_AUDIO_CRIADO = true;
        } else {
            Destroy(gameObject);
            enabled = false;
        }

        cenaVideo = SceneManager.sceneCountInBuildSettings - 1;
        Numeral.isOn = false;
        // Asks Update for one per-scene layout pass on its next frame.
        CTRLGeral.AJUSTE_ESPECIAL = true;        
    }
    private void Iniciar() {
        // Only records the active scene's build index in ATIVIDADE; nothing here loads a scene.
        CTRLGeral.ATIVIDADE = SceneManager.GetActiveScene().buildIndex;        
    }
    private void Retorna() {
        // Clears every per-activity flag, so that the next Update hides the activity panels and
        // the menu starts clean.
        CTRLGeral.PAINEL_EXTRA_VER = false;
        CTRLGeral.BOTAO_EXTRA_ATIVO = false;
        CTRLGeral.BOTAO_EXTRA_COR = Color.yellow;
        CTRLGeral.BOTAO_EXTRA_TXT = "";
        CTRLGeral.PAINEL_CTRL_VER = false;

        // Retornar ao Menu escondendo informacoes
        CTRLGeral.PAINEL_INFO1_VER = false;
        CTRLGeral.PAINEL_INFO1_TIT = "";
        CTRLGeral.PAINEL_INFO1_TXT = "";
        CTRLGeral.RETORNAR = true;

        CTRLGeral.PAINEL_INFO2_VER = false;

        CTRLGeral.BT_IMAGEM_PROXIMA = false;
        CTRLGeral.BT_IMAGEM_ANTERIOR = false;

        CTRLGeral.ATIVAR_NUMERADORES = false;
        CTRLGeral.MOSTRAR_NUMERADOR = false;

        CTRLGeral.MOSTRAR_CONTINUE = false;

        // Turning the toggle off means Update writes false to ATIVAR_NUMERADORES; piscarBot and n
        // are reset so a later CONTINUE blink starts from zero.
        Numeral.isOn = false;
        btIniciar.enabled = true;
        btIniciar.GetComponent<Image>().color = Color.green;
        btIniciar.GetComponentInChildren<Text>().text = "INICIAR";
        piscarBot = false;
        n = 0;
    }
    private void UsarBtExtra() {
        // These handlers only set request flags; in this class only Retorna resets the two image
        // flags, and nothing here resets BOTAO_EXTRA_USAR.
        CTRLGeral.BOTAO_EXTRA_USAR = true;
    }
    private void imgProxima() {
        CTRLGeral.BT_IMAGEM_PROXIMA = true;
    }
    private void imgAnterior() {
        CTRLGeral.BT_IMAGEM_ANTERIOR = true;
    }
    private void Update() {
        
        // Runs once per AJUSTE_ESPECIAL request. For scenes above 1, unlisted indices such as 2,
        // 3, 7 or 9 just clear the flag and change nothing. A cenaAtual of 0 or below matches
        // neither branch and leaves the flag set.
        if(CTRLGeral.cenaAtual > 1 && CTRLGeral.AJUSTE_ESPECIAL) { 
            CTRLGeral.AJUSTE_ESPECIAL = false;
                       
            switch(CTRLGeral.cenaAtual) {
                case 4: {
                        // ATIV04
                        btIMG_Pr.GetComponent<RectTransform>().anchoredPosition = new Vector2(60, -40);
                        btIMG_An.GetComponent<RectTransform>().anchoredPosition = new Vector2(-60, -40);
                        break; 
                    }
                case 5: {
                        // ATIV05
                        btExtras.gameObject.SetActive(true);

                        btIMG_Pr.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, -30);
                        btIMG_An.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, -30);

                        Numeral.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -40);

                        // INFO2 Painel - Medidas            
                        PainelInfos2.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 130);
                        PainelInfos2.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 400);
                        // EXTRA Painel - Medidas
                        PainelExtras.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 525);
                        break; 
                    }
                case 6: {
                        // Cases 6, 8 and 11 apply the same layout: the start button is hidden and
                        // the control panel is cut to height 100, with the menu button moved up to
                        // fit.
                        btIniciar.gameObject.SetActive(false);
                        PainelCTRL.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 100);
                        btMenus.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
                        PainelInfos1.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 340);
                        break; 
                    }
                case 8: {
                        btIniciar.gameObject.SetActive(false);
                        PainelCTRL.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 100);
                        btMenus.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
                        PainelInfos1.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 340);
                        break; 
                    }
                case 10: {
                        // MOSTRAR_DOWNLOAD is used once. If it is set, the start button turns red,
                        // shows DOWNLOAD and highlights yellow. Otherwise the button is only
                        // disabled and greyed, and keeps its current active state.
                        if(CTRLGeral.MOSTRAR_DOWNLOAD) {
                            CTRLGeral.MOSTRAR_DOWNLOAD = false;                            
                            PainelCTRL.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 160);
                            PainelCTRL.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 185);
                            btMenus.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -40);

                            btIniciar.gameObject.SetActive(true);
                            btIniciar.enabled = true;
                            btIniciar.GetComponent<Image>().color = Color.red;
                            var cr = btIniciar.GetComponent<Button>().colors;
                            cr.highlightedColor = Color.yellow;
                            btIniciar.GetComponent<Button>().colors = cr;
                            btIniciar.GetComponentInChildren<Text>().text = "DOWNLOAD";
                        } else {
                            btIniciar.enabled = false;
                            btIniciar.GetComponent<Image>().color = Color.grey;
                        }

                        // The video layout shrinks the volume panel to height 90 and hides the
                        // effects item, leaving a single slider.
                        painelVolume.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 90);
                        itemSom.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                        // painel audio video
                        itemEfx.gameObject.SetActive(false);
                        Tit_Painel_Audios.text = "VÍDEOS";
                        tit_Volume.text = "Vídeos";
                        // Must run before tipo changes: PararMidia branches on tipo, and
                        // afterwards it would raise STOP_VIDEO instead of stopping the music.
                        if(ObjSom.isPlaying) {
                            PararMidia();
                        }
                        // With tipo VIDEO, Update's auto-advance condition stays false, so the
                        // music stays silent in this scene.
                        tipo = MidiaTipo.VIDEO;
                        CTRLGeral.TOCANDO = false;
                        trocaPlay_Pause(false);
                        break; 
                    }
                case 11: {
                        print("Portal");
                        btIniciar.gameObject.SetActive(false);
                        PainelCTRL.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 100);
                        btMenus.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
                        PainelInfos1.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 340);
                        break;
                    }
            }
                        
        } else if(CTRLGeral.cenaAtual == 1 && CTRLGeral.AJUSTE_ESPECIAL) { // MENU
            // Menu scene: restores the full layout. The green highlight undoes the yellow that
            // case 10 set, and the volume panel returns to height 150 with the effects item shown.
            CTRLGeral.AJUSTE_ESPECIAL = false;

            // CTRL
            PainelCTRL.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 160);
            PainelCTRL.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 242);
            btMenus.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -40);
            Numeral.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30);

            PainelInfos1.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 400);

            // INFO2 Painel - Medidas            
            PainelInfos2.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 120);
            PainelInfos2.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 400);
            // EXTRA Painel - Medidas
            PainelExtras.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 520);

            btIniciar.gameObject.SetActive(true);
            btIniciar.enabled = true;
            btIniciar.GetComponent<Image>().color = Color.green;
            var c = btIniciar.GetComponent<Button>().colors;
            c.highlightedColor = Color.green;
            btIniciar.GetComponent<Button>().colors = c;
            btIniciar.GetComponentInChildren<Text>().text = "INICIAR";

            painelVolume.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 150);
            itemSom.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30);

            itemEfx.gameObject.SetActive(true);
            Tit_Painel_Audios.text = "MÚSICAS";
            tit_Volume.text = "Músicas";
            tipo = MidiaTipo.MUSICA;
            // Back from VÍDEOS, which stopped the music: the auto-advance below resumes the track.
            if(CTRLGeral.SAIU_VIDEO) {
                MidiaParada = false;
            }
            // Fetches again the AudioSource that Start added to this same GameObject.
            ObjSom = gameObject.GetComponent<AudioSource>();
        }

        // Piscar botao = mostrar CONTINUE
        if(CTRLGeral.MOSTRAR_CONTINUE && !piscarBot) {
            piscarBot = true;
            btIniciar.enabled = true;
            btIniciar.gameObject.SetActive(true);
            btIniciar.GetComponentInChildren<Text>().text = "CONTINUE";
        } else if(!CTRLGeral.MOSTRAR_CONTINUE && piscarBot) {
            piscarBot = false;
            btIniciar.enabled = false;
            btIniciar.gameObject.SetActive(false);
            btIniciar.GetComponent<Image>().color = Color.gray;
            btIniciar.GetComponentInChildren<Text>().text = "";
        }

        if(piscarBot) {
            // One step per frame over a 20-frame cycle: the colour turns yellow at n 9 and green
            // at n 19, so each colour holds for 10 frames. From n 0, frame 9 is yellow and frame
            // 19 is green.
            n++;
            n %= 20;
            if(n == 19) {
                btIniciar.GetComponent<Image>().color = Color.green;
            } else if(n == 9) {
                btIniciar.GetComponent<Image>().color = Color.yellow;
            }
        }

        // From here on, every frame copies CTRLGeral onto the UI, so other code controls these
        // panels only by writing flags.
        PainelExtras.GetComponentInChildren<Text>().text = CTRLGeral.TITULO_EXTRA;
        PainelExtras.gameObject.SetActive(CTRLGeral.PAINEL_EXTRA_VER);

        // The extra button is synced only while it is active, which happens once the scene 5
        // layout has shown it.
        if(btExtras.gameObject.activeSelf) {
            btExtras.enabled = CTRLGeral.BOTAO_EXTRA_ATIVO;
            btExtras.GetComponent<Image>().color = CTRLGeral.BOTAO_EXTRA_COR;
            btExtras.GetComponentInChildren<Text>().text = CTRLGeral.BOTAO_EXTRA_TXT;
        }

        PainelCTRL.gameObject.SetActive(CTRLGeral.PAINEL_CTRL_VER);

        PainelInfos1.SetActive(CTRLGeral.PAINEL_INFO1_VER);
        if(PainelInfos1.gameObject.activeSelf) {
            infos.text = CTRLGeral.PAINEL_INFO1_TIT;
            contar.text = CTRLGeral.PAINEL_INFO1_TXT;
        }

        PainelInfos2.SetActive(CTRLGeral.PAINEL_INFO2_VER);

        Numeral.gameObject.SetActive(CTRLGeral.MOSTRAR_NUMERADOR);
        // The toggle's state is exported every frame for other code to read.
        CTRLGeral.ATIVAR_NUMERADORES = Numeral.isOn;

        // Auto-advance: when a track ends on its own, the next one starts. After a video, Nm is
        // first stepped back so that ProxMidia's increment lands on the same track and restarts
        // it. With Nm 0 and 3 tracks, Nm becomes 2 and ProxMidia wraps it back to 0.
        if(!ObjSom.isPlaying && !MidiaParada && tipo == MidiaTipo.MUSICA) {
            if(CTRLGeral.SAIU_VIDEO) {
                CTRLGeral.SAIU_VIDEO = false;
                if(Nm > 0) {
                    Nm--;
                } else {
                    Nm = Musicas.Length - 1;
                }
            }
            ProxMidia();
        }

        // Volume changes from the slider are applied here, once per request.
        if(CTRLGeral.AJUSTE_VOLUME_MIDIA) {
            CTRLGeral.AJUSTE_VOLUME_MIDIA = false;
            ObjSom.volume = CTRLGeral.VOLUME_MD;
        }

        // A request to start a video shows the pause icon and sets pausar, so the next press of
        // play flips it to false.
        if(CTRLGeral.RODA_VIDEO_INI) {
            CTRLGeral.RODA_VIDEO_INI = false;
            pausar = true;
            trocaPlay_Pause(pausar);
        }
    }


    /// <summary>
    /// MUSICA mode: Nm moves forward and wraps from the last index to 0, and the source restarts on
    /// the new clip. VIDEO mode only raises PROX_VIDEO. The button shows the pause icon in white in
    /// both modes.
    /// </summary>
    private void ProxMidia() {
        switch(tipo) {
            case MidiaTipo.MUSICA: {
                    if(Nm < Musicas.Length - 1) {
                        Nm++;
                    } else {
                        Nm = 0;
                    }

                    if(ObjSom.isPlaying) {
                        ObjSom.Stop();
                    }
                    MidiaParada = false;
                    ObjSom.clip = Musicas[Nm];
                    ObjSom.Play();
                    CTRLGeral.TOCANDO = true;
                    break; 
                }
            case MidiaTipo.VIDEO: {
                    CTRLGeral.PROX_VIDEO = true;
                    break; 
                }
        }
        btTocarMidias.GetComponent<Image>().sprite = imgPausa;
        btTocarMidias.GetComponent<Image>().color = Color.white;
    }
    /// <summary>
    /// Mirror of ProxMidia: Nm moves back and wraps from 0 to the last index.
    /// </summary>
    private void AnteMidia() {
        switch(tipo) {
            case MidiaTipo.MUSICA: {
                    if(Nm > 0) {
                        Nm--;
                    } else {
                        Nm = Musicas.Length - 1;
                    }

                    if(ObjSom.isPlaying) {
                        ObjSom.Stop();
                    }
                    MidiaParada = false;
                    ObjSom.clip = Musicas[Nm];
                    ObjSom.Play();
                    CTRLGeral.TOCANDO = true;
                    break; 
                }
            case MidiaTipo.VIDEO: {
                    CTRLGeral.ANTE_VIDEO = true;
                    break; 
                }
        }

        print("Anterior: " + tipo);
        btTocarMidias.GetComponent<Image>().sprite = imgPausa;
        btTocarMidias.GetComponent<Image>().color = Color.white;
    }

    // Play - Pause
    public void TocarMidia() {
        switch(tipo) {
            case MidiaTipo.MUSICA: {
                    if(!ObjSom.isPlaying) {
                        ObjSom.Play();
                        CTRLGeral.TOCANDO = true;
                        trocaPlay_Pause(true);
                    } else {
                        ObjSom.Pause();
                        MidiaParada = true;
                        CTRLGeral.TOCANDO = false;
                        trocaPlay_Pause(false);
                    }
                    ObjSom.volume = CTRLGeral.VOLUME_MD;
                    break; 
                }
            case MidiaTipo.VIDEO: {
                    // In VIDEO mode it flips pausar and raises PLAY_VIDEO, and the icon follows
                    // the new pausar.
                    pausar = !pausar;

                    CTRLGeral.PLAY_VIDEO = true;
                    trocaPlay_Pause(pausar);                    
                    break;
                }
        }
    }
    /// <summary>
    /// true shows the pause icon in green and clears MidiaParada; false shows the play icon and
    /// leaves MidiaParada unchanged.
    /// </summary>
    public void trocaPlay_Pause(bool ativo) {
        if(ativo) {
            btTocarMidias.GetComponent<Image>().sprite = imgPausa;
            btTocarMidias.GetComponent<Image>().color = new Color32(0, 255, 33, 255);
            MidiaParada = false;
        } else {
            btTocarMidias.GetComponent<Image>().sprite = imgTocar;
            btTocarMidias.GetComponent<Image>().color = Color.white;
        }
    }
    /// <summary>
    /// Stop rewinds the clip, unlike Pause; MidiaParada keeps Update from restarting playback.
    /// </summary>
    public void PararMidia() {
        switch(tipo) {
            case MidiaTipo.MUSICA: {
                    if(ObjSom.isPlaying) {
                        ObjSom.Stop();
                    }
                    MidiaParada = true;
                    CTRLGeral.TOCANDO = false;
                    break; 
                }
            case MidiaTipo.VIDEO: {
                    CTRLGeral.STOP_VIDEO = true;
                    break; 
                }
        }
        print("Stop: " + tipo);
        btTocarMidias.GetComponent<Image>().sprite = imgTocar;
        btTocarMidias.GetComponent<Image>().color = Color.white;
    }
    /// <summary>
    /// Stores the slider value and raises AJUSTE_VOLUME_MIDIA; Update then applies it to ObjSom.
    /// </summary>
    void volume_MS(float value) {
        CTRLGeral.AJUSTE_VOLUME_MIDIA = true;
        CTRLGeral.VOLUME_MD = audioMS.value;
    }
}
