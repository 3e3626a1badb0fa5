// Stand-in for Unity's video module (UnityEngine.Video): not Unity, and no renderer. A VideoPlayer only keeps
// time: a clip that plays for VideoPlayer.duracaoClipe seconds of frame time (set by the host) reaches its end
// and raises loopPointReached.
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { AudioSource }
    public enum VideoRenderMode { CameraNearPlane }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        /// <summary>Length of every clip, in seconds; set by the host.</summary>
        public static float duracaoClipe = 10;

        public string url = "";
        public VideoClip clip;
        public bool playOnAwake = true, isLooping;
        public long frame;
        public VideoAudioOutputMode audioOutputMode;
        public VideoRenderMode renderMode;
        public float targetCameraAlpha = 1;
        public event EventHandler loopPointReached;
        float decorrido;
        public bool isPlaying { get; private set; }

        public void Prepare() { }
        public void Play() { if (url != "" || clip != null) isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; decorrido = 0; }
        public void EnableAudioTrack(ushort faixa, bool ligada) { }
        public void SetTargetAudioSource(ushort faixa, AudioSource fonte) { }

        internal override void AoQuadro()
        {
            if (!isPlaying) return;
            decorrido += Time.deltaTime;
            if (decorrido < duracaoClipe - 1e-5f) return;
            decorrido = 0;
            isPlaying = isLooping;
            loopPointReached?.Invoke(this);
        }
    }
}
