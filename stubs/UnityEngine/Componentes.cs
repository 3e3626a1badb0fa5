// Stand-in for Unity's assets and built-in components that src/ uses (Sprite, AudioClip, AudioSource, Camera,
// Physics2D with BoxCollider2D, Renderer, Animator): not Unity, plain replacements. An AudioSource plays its
// clip for the clip's length of frame time; a ray hits the 1 by 1 box around a collider's object.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string nome) { name = nome; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string nome, float duracao) { name = nome; length = duracao; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        float decorrido;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            if (clip.length <= decorrido) decorrido = 0;
            isPlaying = true;
        }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; decorrido = 0; }

        internal override void AoAcordar() { if (playOnAwake && enabled) Play(); }
        internal override void AoQuadro()
        {
            if (!isPlaying) return;
            decorrido += Time.deltaTime;
            if (decorrido < clip.length - 1e-5f) return;
            decorrido = 0;
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
        public static Camera[] allCameras =>
            Motor.Hierarquia().SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
        /// <summary>The screen point is taken as the world x, y.</summary>
        public Ray ScreenPointToRay(Vector3 ponto) => new Ray(new Vector3(ponto.x, ponto.y, -10), new Vector3(0, 0, 1));
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The enabled BoxCollider2D whose 1 by 1 box around its object holds the ray's x, y; the
        /// nearest centre wins.</summary>
        public static RaycastHit2D GetRayIntersection(Ray raio, float distancia)
        {
            BoxCollider2D melhor = null;
            float menor = float.MaxValue;
            foreach (BoxCollider2D c in Motor.Hierarquia().SelectMany(g => g.GetComponents<BoxCollider2D>()))
            {
                if (!c.enabled) continue;
                Vector3 p = c.transform.position;
                float dx = Math.Abs(p.x - raio.origin.x), dy = Math.Abs(p.y - raio.origin.y);
                if (dx > 0.5f || dy > 0.5f || dx * dx + dy * dy >= menor) continue;
                menor = dx * dx + dy * dy;
                melhor = c;
            }
            return new RaycastHit2D { collider = melhor };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }
}
