/*
 * Plays a set of numbered videos and downloads the missing ones. On start it checks which videos
 * are already in the app's persistent data folder and plays them in a loop through a VideoPlayer
 * added to the main camera. Commands arrive as static flags on CTRLGeral, which Update polls every
 * frame, clears and acts on. For downloads, CTRLVideos.Update picks the lowest missing video and
 * sets BAIXAR, DownVideo.Update starts the request, and salvarVideo adds the saved file to
 * NOMES_VIDEOS and clears BAIXANDO so the next missing video can be chosen. Changing video
 * destroys the player and builds a new one a second later, and returning to the menu destroys it
 * and loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Needs scene objects named TelaCTRLS, carrying an AudioSource, and Main Camera, both looked up by
/// name in Start. The pointer handler only logs.
/// </summary>
public class CTRLVideos : MonoBehaviour, IPointerEnterHandler
{
    [Header("Painel DOWN")]
    public Text Porcento, InfoCancelar;
    public Image Barra, BarraFD;
    public Button btCancelarDown;
    public Text TextERRO;

    [Header("Painel ALERTA")]
    public GameObject PainelAlerta;
    public Text txtVideosAtual;
    bool PainelAlertaVisivel;
    public Button btConcordar, btDiscordar;
    public Text infoConectividade;

    [Header("Extras")]
    public GameObject uiEspera;

    GameObject cam;
    private string arquivo;
    /// <summary>
    /// qVd indexes NOMES_VIDEOS, not the nomeVid slots. playPause holds only 0 or 1.
    /// </summary>
    int qVd, playPause;

    /// <summary>
    /// Slot i of both arrays refers to the same video. idVds is true when the file is on the device
    /// or is being downloaded.
    /// </summary>
    string [] nomeVid = new string[CTRLGeral.TOTAL_VIDEOS];
    bool [] idVds = new bool[CTRLGeral.TOTAL_VIDEOS];

    VideoPlayer videoPlayer;
    AudioSource audioPlayer;
    GameObject ComponenteAudio;
    /// <summary>
    /// Set only by removerVDPlayer after a clip ends, so that ClicouProx gets past its null-player
    /// guard.
    /// </summary>
    bool VD_Automatico;
    bool videoRodando;
    int VdsBaixados;

    /// <summary>
    /// Kept in a field so Update can stop the delayed autoplay when a user command arrives first.
    /// </summary>
    IEnumerator primVideo;
    public float limiteTempo = 5f;
    float contarTempo;
    void Awake(){
        for (int i = 0; i < CTRLGeral.TOTAL_VIDEOS; i++)
        {
            // With i = 0 the name is video_1.mp4, and DownVideo builds its links with the same
            // 1-based numbering, so links[i] and nomeVid[i] match.
            nomeVid[i] = "video_" +(i+1) +".mp4";
        }

        btConcordar.onClick.AddListener(ConcordarDown);
        btDiscordar.onClick.AddListener(DiscordarDown);
        btCancelarDown.onClick.AddListener(InterromperDownload);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Está sobre a interface");
    }
    void Start()
    {
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        ComponenteAudio = GameObject.Find("TelaCTRLS");
        audioPlayer = ComponenteAudio.GetComponent<AudioSource>();
        audioPlayer.volume = CTRLGeral.VOLUME_MD;
        uiEspera.gameObject.SetActive(false);

        PainelAlerta.SetActive(false);
        infoConectividade.text = "";
        Porcento.text = "";
        Barra.gameObject.SetActive(false);
        BarraFD.gameObject.SetActive(false);
        btCancelarDown.gameObject.SetActive(false);
        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.AJUSTE_ESPECIAL = true;
        // DownVideo and ReiniciarVideo both read this folder, so it must be set before either of
        // them runs.
        CTRLGeral.DIR_VIDEOS= (Application.persistentDataPath +"/Videos");
        if (!Directory.Exists(CTRLGeral.DIR_VIDEOS)){
            Porcento.text = "Preparando...";
            Directory.CreateDirectory(CTRLGeral.DIR_VIDEOS);
        }
        CTRLGeral.VIDEOS = new string[nomeVid.Length];

        for (int i = 0; i < nomeVid.Length; i++){
            // Built as DownVideo saves it, so a downloaded video is found on the next visit.
            arquivo = Path.Combine(CTRLGeral.DIR_VIDEOS, nomeVid[i]);
            if (File.Exists(arquivo)){
                // Names are appended in slot order. If only files 2 and 4 exist, NOMES_VIDEOS is
                // [video_2.mp4, video_4.mp4], while VIDEOS[1] and VIDEOS[3] hold the paths.
                CTRLGeral.NOMES_VIDEOS.Add(nomeVid[i]);
                CTRLGeral.VIDEOS[i] = arquivo;
                idVds[i] = true;
                VdsBaixados ++;
            } else{
                idVds[i] = false;
            }
            // Can be true only on the last pass, and only when every file was found.
            if (CTRLGeral.NOMES_VIDEOS.Count == nomeVid.Length){
                CTRLGeral.MOSTRAR_DOWNLOAD = false;
                CTRLGeral.AJUSTE_ESPECIAL = true;
                PainelAlerta.SetActive(false);
            }
        }
        txtVideosAtual.text = "VÍDEOS NO DISPOSITIVO: " + VdsBaixados
                    + " DE " + CTRLGeral.TOTAL_VIDEOS;
        cam = GameObject.Find ("Main Camera");
        ComponenteAudio = GameObject.Find("TelaCTRLS");
        audioPlayer = ComponenteAudio.GetComponent<AudioSource>();
        audioPlayer.clip = null;
        // The player draws over the camera's near plane at full alpha, and its first audio track
        // is routed through the scene's AudioSource so that volume changes reach it.
        videoPlayer = cam.AddComponent<VideoPlayer>();
        videoPlayer.Prepare ();
        videoPlayer.playOnAwake = false;
        audioPlayer.playOnAwake = false;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack (0, true);
        videoPlayer.SetTargetAudioSource (0, audioPlayer);
        audioPlayer.volume = CTRLGeral.VOLUME_MD;
        videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
        videoPlayer.targetCameraAlpha = 1;
        // With no local video the url stays empty and autoplay is not started. A Play command then
        // shows the download panel instead.
        if (CTRLGeral.NOMES_VIDEOS.Count > 0){
            videoPlayer.url = Path.Combine(CTRLGeral.DIR_VIDEOS, CTRLGeral.NOMES_VIDEOS[0]);
        }

        CTRLGeral.MOSTRAR_DOWNLOAD = true;
        if (!CTRLGeral.MENU_ABERTO){
            CTRLGeral.AUTO_OCULTAR_MENU = true;
        }

        primVideo = tocarPrimeiro ();
        if (!videoRodando && (CTRLGeral.NOMES_VIDEOS.Count > 0)){
            StartCoroutine(primVideo);  
        }
    }
    /// <summary>
    /// Shows the waiting overlay for 2 seconds, then starts playback as if Play were pressed, which
    /// makes playPause odd.
    /// </summary>
    IEnumerator tocarPrimeiro (){
        uiEspera.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        uiEspera.gameObject.SetActive(false);
        CTRLGeral.RODA_VIDEO_INI = true;
        ClicouPlayPause();

    }

// SEÇÃO CONTROLE DE VÍDEOS ________________________________________

    private void retornaMenu(){
        // Cleared first so that Update does not call this again on the next frame while the scene
        // is unloading.
        CTRLGeral.RETORNAR = false;
        CTRLGeral.TOCANDO = false;
        CTRLGeral.SAIU_VIDEO = true;
        ClicouBtMenu();
    }

    void iniciar()
    {
        // Resetting ATIVIDADE makes the request fire once. ClicouBtDown then toggles the download
        // panel.
        CTRLGeral.ATIVIDADE = 0;
        ClicouBtDown();
    }

    void Update(){

        if (CTRLGeral.RETORNAR){
            retornaMenu();
        }

        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual){
            iniciar();
        }
    // SEÇÃO BOTÕES E COMANDOS DE VOZ _______________________________________________

        // Play?
        if (CTRLGeral.PLAY_VIDEO)
        {
            CTRLGeral.PLAY_VIDEO = false;
            if (CTRLGeral.NOMES_VIDEOS.Count < 1){
                PainelAlerta.SetActive(true);
            } else{
                // Without this, a user Play during the 2-second wait would be followed by
                // tocarPrimeiro's own ClicouPlayPause, which would turn it into a pause.
                StopCoroutine(primVideo);
                if (uiEspera.gameObject.activeSelf){
                    uiEspera.gameObject.SetActive(false);
                }
                ClicouPlayPause();
            }
        }

        // Stop?
        if (CTRLGeral.STOP_VIDEO)
        {
            CTRLGeral.STOP_VIDEO = false;
            ClicouStop();
        }

        // Próximo?
        if (CTRLGeral.PROX_VIDEO)
        {
            CTRLGeral.PROX_VIDEO = false;
            if (CTRLGeral.NOMES_VIDEOS.Count < 1){
                PainelAlerta.SetActive(true);
            } else{
                StopCoroutine(primVideo);
                if (uiEspera.gameObject.activeSelf){
                    uiEspera.gameObject.SetActive(false);
                }
                ClicouProx();
            }
        }

        // Anterior?
        if (CTRLGeral.ANTE_VIDEO)
        {
            CTRLGeral.ANTE_VIDEO = false;
            if (CTRLGeral.NOMES_VIDEOS.Count < 1){
                PainelAlerta.SetActive(true);
            } else{
                StopCoroutine(primVideo);
                if (uiEspera.gameObject.activeSelf){
                    uiEspera.gameObject.SetActive(false);
                }
                ClicouPrev();
            }
        }
    // ----------------------------------------
        // Volume?
        if (CTRLGeral.AJUSTE_VOLUME_MIDIA)
        {
            CTRLGeral.AJUSTE_VOLUME_MIDIA = false;
            audioPlayer.volume = CTRLGeral.VOLUME_MD;
        }
    // SEÇÃO DOWNLOAD DOS VÍDEOS _____________________________________________________
            
        // Verificar se há permissão para Download
        if (CTRLGeral.CONECTIVIDADE && CTRLGeral.AUTORIZAR_DOWNS && !CTRLGeral.BAIXANDO &&
                (CTRLGeral.NOMES_VIDEOS.Count < nomeVid.Length))
        {
            CTRLGeral.BAIXANDO = true;
            CTRLGeral.MOSTRAR_DOWNLOAD = false;
            CTRLGeral.AJUSTE_ESPECIAL = true;
        
            // Walking downward leaves the lowest missing slot in INDICE_VIDEO. With idVds = [true,
            // false, true, false], i = 3 is set first and i = 1 last, so video_2.mp4 is
            // downloaded.
            for (int i = nomeVid.Length -1; i >= 0; i--){
                if  (!idVds[i])
                {
                    CTRLGeral.INDICE_VIDEO = i;
                }
            }
            CTRLGeral.DOWN_VIDEO = nomeVid[CTRLGeral.INDICE_VIDEO];
            CTRLGeral.BAIXAR = true;
            // The slot is marked taken up front so the next frame picks another video; cancelling
            // or a failed download resets it to false.
            idVds[CTRLGeral.INDICE_VIDEO] = true;
        }

        // Keeps the cancel hint's visibility equal to the cancel button's, which DownVideo shows
        // and hides.
        if (InfoCancelar.gameObject.activeSelf != btCancelarDown.gameObject.activeSelf){
            InfoCancelar.gameObject.SetActive(btCancelarDown.gameObject.activeSelf);
        }
    }

    //********************************************************************************
    void ClicouBtMenu(){

        // The download is stopped and the player halted before the list is cleared and the
        // components are destroyed.
        if (CTRLGeral.BAIXANDO){
            InterromperDownload();
        }
        if (videoRodando){
            ClicouStop();
        }

    // RETORNAR PARA A TELA PRINCIPAL --------------------------------------------
        // No download may start while the menu loads: the cleared list looks incomplete to Update.
        CTRLGeral.AUTORIZAR_DOWNS = false;
        CTRLGeral.NOMES_VIDEOS.Clear();
        StartCoroutine(excluirVDPlayer(0.5f));
    }
// BOTÕES DE BAIXAR ------------------

    public void InterromperDownload(){
        // DownVideo.Update consumes INTERROMPER_DOWN and aborts its request. Clearing
        // CONECTIVIDADE and AUTORIZAR_DOWNS means a new download needs another agreement and a new
        // Ping.
        CTRLGeral.INTERROMPER_DOWN = true;
        CTRLGeral.CONECTIVIDADE = false;
        CTRLGeral.AUTORIZAR_DOWNS = false;
        CTRLGeral.BAIXANDO = false;
        CTRLGeral.BAIXAR = false;
        // Frees the slot that Update marked as taken, so it can be chosen again later.
        idVds[CTRLGeral.INDICE_VIDEO] = false;
        Barra.gameObject.SetActive(false);
        BarraFD.gameObject.SetActive(false);
        btCancelarDown.gameObject.SetActive(false);
        
// quando cancela em primeiro plano
        if (CTRLGeral.NOMES_VIDEOS.Count < nomeVid.Length){
            // If videos are still missing, the download option is offered again.
            CTRLGeral.MOSTRAR_DOWNLOAD = true;
            CTRLGeral.AJUSTE_ESPECIAL = true;
        }
    }

    void ClicouBtDown(){
        // Toggles the panel. PainelAlertaVisivel is flipped separately and only tracks the panel
        // while nothing else shows or hides it.
        PainelAlerta.SetActive(!PainelAlerta.activeSelf);
        PainelAlertaVisivel = !PainelAlertaVisivel;
    }
        

    void ConcordarDown(){
        // Only half of the download condition in Update; Ping must also set CONECTIVIDADE.
        CTRLGeral.AUTORIZAR_DOWNS = true;
        infoConectividade.text = "Verificando conexão com a internet...";
        StartCoroutine(Ping());
    }
    public void DiscordarDown(){
        PainelAlerta.SetActive(false);
        PainelAlertaVisivel = false;
        CTRLGeral.AUTORIZAR_DOWNS = false;

        // With nothing to play, the error text stays on screen for 3 seconds before the menu
        // loads.
        if (CTRLGeral.NOMES_VIDEOS.Count <= 0)
        {
            TextERRO.text = "NÃO HÁ VÍDEOS DA COLEÇÃO NO DISPOSITIVO.\n\n";
            TextERRO.text += "VOLTANDO AO MENU.";
            StartCoroutine(excluirVDPlayer(3)); 
        }
    }

    IEnumerator Ping(){    
        // PODE SER QUE ESTA PÁGINA PARE DE FUNCIONAR, SE ISTO OCORRER, SUBSTITUIR POR QUALQUER OUTRA CONFIÁVEL!!
        using UnityWebRequest testar = UnityWebRequest.Get("https://aws.amazon.com/pt/s3/");
        testar.SendWebRequest();

        // After limiteTempo seconds the request is aborted, so the result below reports no
        // connectivity. Each check gets the whole limiteTempo.
        contarTempo = 0;
        while(!testar.isDone){
            contarTempo += Time.deltaTime;
                if (contarTempo >= limiteTempo){
                    infoConectividade.text = "Verifique sua conexão com a internet.";
                    testar.Abort();
                    break;
                }
            yield return null;
        }
        // A successful check hides the panel, and on the next frame Update can start a download if
        // videos are missing.
        if (testar.isNetworkError){
            Debug.Log("Falha: " +testar.error);
            CTRLGeral.CONECTIVIDADE = false;
            infoConectividade.text = "Verifique sua conexão com a internet e tente novamente.";
            testar.Abort();
            yield break;
            
        }else{
            CTRLGeral.CONECTIVIDADE = true;
            infoConectividade.text = "";
            PainelAlerta.SetActive(false);
            PainelAlertaVisivel = false;
        }
    }
    IEnumerator excluirVDPlayer(float t){
        // References are taken before the one-frame yield, so the components destroyed are the
        // ones current when the coroutine started.
        VideoPlayer VD = videoPlayer;
        AudioSource AD = audioPlayer;
        yield return null;
        if (CTRLGeral.VIDEOS != null)
        {
            AD.clip = null;
            Destroy(AD); 
            VD.clip = null;
            Destroy(VD);
            yield return new WaitForSeconds(t);  
            VD_Automatico = false;
        }
        // Build index 1 is loaded even when VIDEOS is null, in which case nothing is destroyed and
        // there is no wait.
        StartCoroutine(CarregarCena(1));
    }
    void Verifique(VideoPlayer videoPlayer){
        // Handler for loopPointReached. It receives the player whose clip has just ended.
        StartCoroutine(removerVDPlayer(videoPlayer, audioPlayer));
    }
    IEnumerator removerVDPlayer(VideoPlayer VD, AudioSource AD)
    {
        yield return null;

        if (CTRLGeral.VIDEOS != null)
        {
            // The scene's AudioSource is only stopped: the next player and the volume use it.
            AD.Stop(); 
            Destroy(VD);  
            yield return new WaitForSeconds(1);  
            // ClicouProx sees this flag, skips both its null guard and the stop on the camera's
            // player, and then clears it.
            VD_Automatico = true;
            ClicouProx();
        }
    }

    IEnumerator CarregarCena(int n)
    {                
        // The coroutine only waits for the load to finish; this object is unloaded with the scene.
        AsyncOperation carregar = SceneManager.LoadSceneAsync(n);
        while(!carregar.isDone){
            // Espera o loop completar
            yield return null;
        }
    }

    void ReiniciarVideo()
    {
        // VideoPlayer
        videoPlayer = cam.AddComponent<VideoPlayer> ();
        videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
        videoPlayer.playOnAwake = false;
        // qVd must already be a valid index into NOMES_VIDEOS; ClicouProx and ClicouPrev keep it
        // within range.
        videoPlayer.url = Path.Combine(CTRLGeral.DIR_VIDEOS, CTRLGeral.NOMES_VIDEOS[qVd]);
        videoPlayer.frame = 1;
        videoPlayer.isLooping = false;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack (0, true);
        videoPlayer.SetTargetAudioSource (0, audioPlayer);
        audioPlayer.volume = CTRLGeral.VOLUME_MD;
        // Subscribed once per new player, so the end of this clip advances to the next video
        // through Verifique.
        videoPlayer.loopPointReached += Verifique;
        videoPlayer.Prepare();
        videoPlayer.Play();
    }

    IEnumerator novoVDPlayer(VideoPlayer VD)
    {
        if (CTRLGeral.VIDEOS != null)
        {
            // Runs only when VIDEOS exists; otherwise no replacement player is created.
            Destroy(VD);  // destroi o player anterior
            yield return new WaitForSeconds(1);  // espera o tempo definido
            ReiniciarVideo();// cria o novo player e toca
        }
    }

    void ClicouPlayPause()
    {
        if (videoPlayer == null) return;
        // An empty url falls back to the first slot of VIDEOS.
        if (videoPlayer.url == ""){
            videoPlayer.url = CTRLGeral.VIDEOS[0];
        }
        videoRodando = true;
        // playPause alternates 1 and 0: odd means play, even means pause. Stop resets it to 0, so
        // the next press plays.
        playPause ++;
        playPause %= 2;
        if (playPause == 1){
            videoPlayer.isLooping = false;
            // Taken off before it is added, so after several pauses one clip end calls Verifique
            // once.
            videoPlayer.loopPointReached -= Verifique;
            videoPlayer.loopPointReached += Verifique;            
            videoPlayer.Play ();
            audioPlayer.Play();
        } else{
            videoPlayer.Pause();
            audioPlayer.Pause();
        }
        if (PainelAlerta.activeSelf){
            PainelAlerta.SetActive(false);
        }
        // Once every video is local, the download option is hidden.
        if (CTRLGeral.NOMES_VIDEOS.Count >= nomeVid.Length){
            CTRLGeral.MOSTRAR_DOWNLOAD = false;
            CTRLGeral.AJUSTE_ESPECIAL = true;
        }
    }

    void ClicouStop()
    {
        if (videoPlayer == null) return;
        // Resetting to 0 makes the next ClicouPlayPause increment it to 1, which plays.
        playPause = 0;
        videoPlayer.Stop();
        audioPlayer.Stop();
        videoRodando = false;
    }
    void ClicouProx()
    {
        // While the video changes there is no player, so only the clip end's own call goes on.
        if (videoPlayer == null && !VD_Automatico) return;
        playPause = 1;
        // After an automatic advance the old player was already destroyed by removerVDPlayer, so
        // it is not queried.
        if (VD_Automatico == true)
        {
            VD_Automatico = false;
        }
        else
        {
            // The player is looked up on the camera each time rather than through the field.
            if (cam.GetComponentInChildren<VideoPlayer>().isPlaying){
                cam.GetComponentInChildren<VideoPlayer>().Stop();
            }
        }
        // Wraps around: with 3 local videos, qVd goes 0, 1, 2, 0. It counts over NOMES_VIDEOS and
        // ReiniciarVideo plays the name with the same index, so a missing video is never picked.
        if (qVd < CTRLGeral.NOMES_VIDEOS.Count - 1){
            qVd ++;
        } else{
            qVd = 0;
        }

        videoRodando = true;
        StartCoroutine(novoVDPlayer(videoPlayer));
        // The field is cleared until ReiniciarVideo runs one second later; commands in that gap
        // are ignored.
        videoPlayer = null;
    }

    void ClicouPrev()
    {
        if (videoPlayer == null) return;
        playPause = 1;

        if (qVd > 0){
            qVd --;
        } else{
            // Wraps backward: with 3 local videos, qVd goes 0, 2, 1, 0.
            qVd = CTRLGeral.NOMES_VIDEOS.Count -1;
        }

        videoRodando = true;
        StartCoroutine(novoVDPlayer(videoPlayer));
        videoPlayer = null;
    }
    
}

/// <summary>
/// Downloads the video chosen by CTRLVideos and saves it under DIR_VIDEOS. It borrows its progress
/// UI from a CTRLVideos on this object or one of its children, and reports failures back through
/// InterromperDownload and DiscordarDown.
/// </summary>
public class DownVideo : MonoBehaviour
{
    string[] links = new string[CTRLGeral.TOTAL_VIDEOS];
    string[] origemVideo = new string[]{"https://videos", "videos/unicornios/video_", ".storage.example/"};
    Text TextERRO;
    Text Porcento;
    Image Barra, BarraFD;
    Button btCancelarDown;
    UnityWebRequest uwr;
    void Awake(){
        for (int i = 0; i < CTRLGeral.TOTAL_VIDEOS; i++)
        {
            // Joined as pieces 0, 2 and 1, then the 1-based number and .mp4, so i = 0 ends in
            // 1.mp4.
            links[i] = origemVideo[0] +origemVideo[2] 
                        +origemVideo[1] +(i+1) +".mp4";
        }
    }
    void Update(){
        // BAIXAR is set by CTRLVideos.Update and cleared here, so each request starts one
        // download.
        if ((CTRLGeral.BAIXAR)){
            CTRLGeral.BAIXAR = false;
            Porcento.text = "Baixando: 0%";
            Barra.gameObject.SetActive(true);
            BarraFD.gameObject.SetActive(true);
            btCancelarDown.gameObject.SetActive(true);

            // links and nomeVid share indices, so the URL and DOWN_VIDEO refer to the same video.
            string URL = links[CTRLGeral.INDICE_VIDEO];
            StartCoroutine(DownVid(URL, CTRLGeral.DOWN_VIDEO, true));

            if (CTRLGeral.NOMES_VIDEOS.Count <= 0)
            {
                TextERRO.text = "BAIXANDO O PRIMEIRO VÍDEO, AGUARDE...";
            }
        }
        if (CTRLGeral.INTERROMPER_DOWN){
            CTRLGeral.INTERROMPER_DOWN = false;
            // Aborts the current request. DownVid then sees no successful result and calls
            // InterromperDownload.
            uwr.Abort();
        }

    }

    void Start(){
        // Start runs after every Awake, so the CTRLVideos fields are already assigned when they
        // are copied here.
        Porcento = transform.gameObject.GetComponentInChildren<CTRLVideos>().Porcento;
        Barra = transform.gameObject.GetComponentInChildren<CTRLVideos>().Barra;
        BarraFD = transform.gameObject.GetComponentInChildren<CTRLVideos>().BarraFD;
        btCancelarDown = transform.gameObject.GetComponentInChildren<CTRLVideos>().btCancelarDown;
        TextERRO = transform.gameObject.GetComponentInChildren<CTRLVideos>().TextERRO;
        TextERRO.text = "";
        Porcento.text = "";
        Barra.gameObject.SetActive(false);
        BarraFD.gameObject.SetActive(false);
        btCancelarDown.gameObject.SetActive(false);
    }
    IEnumerator DownVid(string vdURL, string nomeVid, bool Sobrepor){
        string salvarDir = Path.Combine(CTRLGeral.DIR_VIDEOS, nomeVid);
        bool downOK = false;
        byte[] vidData = null;

        // The nested coroutine runs to completion before the check below. If the callback never
        // runs, downOK stays false.
        yield return downloadData(vdURL, (status, downloadData) =>
        {
            downOK = status;
            vidData = downloadData;
        });

        // Bodies of 300 bytes or less are not saved, which skips tiny error responses; a video
        // that is not saved frees its slot and BAIXANDO, so another download can start.
        if (!downOK || vidData.Length <= 300 || !salvarVideo(salvarDir, vidData))
        {
            transform.gameObject.GetComponentInChildren<CTRLVideos>().InterromperDownload();
        }
    }

    IEnumerator downloadData(string vdURL, System.Action<bool, byte[]> result){
        uwr = UnityWebRequest.Get(vdURL);
        uwr.SendWebRequest();

        while(!uwr.isDone){  
            // Refreshed every frame. A progress of 0.427 shows 42% and sets the bar width to 213.5
            // of 500.
            Porcento.text = "Baixando " 
                + Mathf.Floor(uwr.downloadProgress *100) 
                + "% do vídeo número: " 
                + (CTRLGeral.INDICE_VIDEO + 1 )
                + " (total = " + CTRLGeral.TOTAL_VIDEOS +" ).";

            Barra.rectTransform.sizeDelta = new Vector2(uwr.downloadProgress*500,10);
            yield return null;
        }

        // On a network or HTTP error the callback is never called, so DownVid saves nothing.
        if (uwr.isNetworkError || uwr.isHttpError){
            // Clearing CONECTIVIDADE blocks new downloads until Ping succeeds again.
            CTRLGeral.CONECTIVIDADE = false;
            Debug.Log("Falha: " +uwr.error);
            Porcento.text = "DOWNLOAD INTERROMPIDO.";
            StartCoroutine(LimparTextERRO());
            yield break;
        }else{
            Porcento.text = "";
            Barra.gameObject.SetActive(false);
            BarraFD.gameObject.SetActive(false);
            btCancelarDown.gameObject.SetActive(false);
        }
        // Neither error flag is set when this line is reached, so the status passed is always
        // true.
        result(!uwr.isNetworkError, uwr.downloadHandler.data);
    }

    // Salvar o video no dispositivo ---------------->>>>>>>>>>
    bool salvarVideo(string salvarDir, byte[] vidData){
        try{
            // FileMode.Create overwrites a file that is already there.
            FileStream saveVideo = new FileStream(salvarDir, FileMode.Create);//create video.mp4 file
            saveVideo.Write(vidData, 0, vidData.Length);//write video data to video.mp4
            saveVideo.Close();
            // The path goes into the video's own slot, but the name is appended at the end of
            // NOMES_VIDEOS, so later videos play in download order.
            CTRLGeral.VIDEOS[CTRLGeral.INDICE_VIDEO] = salvarDir;
            CTRLGeral.NOMES_VIDEOS.Add(CTRLGeral.DOWN_VIDEO);
            if (CTRLGeral.NOMES_VIDEOS.Count == 1){
                // With the first saved video, the "downloading first video" message is cleared.
                TextERRO.text = "";
            }
            // BAIXANDO is cleared while the slot stays marked, so Update moves on to the next
            // missing video on the next frame.
            CTRLGeral.BAIXANDO = false;
            return true;
     
        }catch(System.Exception e){
            Debug.Log("Erro salvando video: " +e.Message);
            TextERRO.text = "FALHA AO SALVAR O ARQUIVO. TENTE NOVAMENTE.";
            StartCoroutine(LimparTextERRO());
        }
        return false;
    }

    IEnumerator LimparTextERRO()
    {
        Porcento.text = "";
        // DiscordarDown hides the panel and revokes consent. If no video is on the device, it also
        // returns to the menu after 3 seconds.
        transform.gameObject.GetComponentInChildren<CTRLVideos>().DiscordarDown();
        yield return new WaitForSeconds(2);
    }
}
