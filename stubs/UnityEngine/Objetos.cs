// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, RectTransform, Behaviour,
// MonoBehaviour, coroutines and Invoke): not Unity, a plain replacement. Motor.cs runs their frames.
// Positions have no rotation or scale: position = parent's position + localPosition.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destruido;
        string nome = "";
        public virtual string name { get => nome; set => nome = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destruido;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destruido, bn = b is null || b.destruido;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && destruido;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>
        /// A shallow MemberwiseClone, so collection fields such as lists are shared with the
        /// original, unlike Unity, which copies serialized data into the clone.
        /// </summary>
        internal virtual Object Copiar() { var c = (Object)MemberwiseClone(); c.name = name + "(Clone)"; return c; }

        internal object CopiaRasa() => MemberwiseClone();

        public static void Destroy(Object o) => Motor.Destruir(o, false);
        public static void DestroyImmediate(Object o) => Motor.Destruir(o, true);
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Any object, child or root, is marked, whereas Unity keeps only root objects this way
            // and warns for a child.
            if (go) go.naoDestruir = true;
        }
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 posicao, Quaternion rotacao) where T : Object =>
            Instantiate(original, go => { go.transform.position = posicao; go.transform.rotation = rotacao; });
        static T Instantiate<T>(T original, Action<GameObject> antes) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Motor.Clonar(go, antes);
            if (original is Component c) return (T)(Object)Motor.Clonar(c.gameObject, antes).GetComponent(c.GetType());
            return (T)original.Copiar();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> componentes = new List<Component>();
        internal bool ativoProprio = true, naoDestruir, ehPrefab;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        /// <summary>A new root object of the active scene (or a prefab while Motor.criandoPrefab).</summary>
        public GameObject(string nome, params Type[] tipos)
        {
            name = nome;
            ehPrefab = Motor.criandoPrefab;
            transform = tipos.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            componentes.Add(transform);
            Motor.raizes.Add(this);
            foreach (Type t in tipos) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => ativoProprio;
        public bool activeInHierarchy => ativoProprio && !destruido &&
            (transform.pai == null ? !ehPrefab : transform.pai.gameObject.activeInHierarchy);
        public void SetActive(bool valor)
        {
            if (valor == ativoProprio) return;
            ativoProprio = valor;
            // Switching an object off calls nothing here, while Unity runs OnDisable on its
            // enabled behaviours and stops their coroutines.
            if (valor) Motor.AoAtivar(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in componentes) if (!c.destruido && c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>() => componentes.Where(c => !c.destruido).OfType<T>().ToArray();
        public Component GetComponent(Type tipo) => componentes.FirstOrDefault(c => !c.destruido && tipo.IsInstanceOfType(c));
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type tipo)
        {
            var c = (Component)Activator.CreateInstance(tipo, true);
            c.gameObject = this;
            componentes.Add(c);
            Motor.NovoComponente(c);
            return c;
        }
        public T GetComponentInChildren<T>(bool inativos = false) => transform.GetComponentInChildren<T>(inativos);
        public T[] GetComponentsInChildren<T>(bool inativos = false) => transform.GetComponentsInChildren<T>(inativos);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>An active object by name, or by a path of names ("Tela/Painel").</summary>
        public static GameObject Find(string caminho)
        {
            string[] partes = caminho.Split('/');
            foreach (GameObject go in Motor.Hierarquia())
            {
                if (go.name != partes[0]) continue;
                Transform t = go.transform;
                for (int i = 1; i < partes.Length && t != null; i++)
                    t = t.filhos.FirstOrDefault(f => f.name == partes[i] && f.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// A tag that was never defined gives an empty array here, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Motor.Hierarquia().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool acordou;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool inativos = false) => transform.GetComponentInChildren<T>(inativos);
        public T[] GetComponentsInChildren<T>(bool inativos = false) => transform.GetComponentsInChildren<T>(inativos);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        /// <summary>The engine's own part of Awake (an AudioSource's playOnAwake, the current EventSystem).</summary>
        internal virtual void AoAcordar() { }
        /// <summary>The engine's own part of a frame (an AudioSource's or VideoPlayer's clock).</summary>
        internal virtual void AoQuadro() { }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform pai;
        internal List<Transform> filhos = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field holding the rotation as set and not combined with the parent's, whereas
        /// Unity's rotation is a world-space property derived from the hierarchy.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        internal Transform() { }

        public Transform parent => pai;
        public Vector3 position
        {
            get => pai == null ? localPosition : pai.position + localPosition;
            set => localPosition = pai == null ? value : value - pai.position;
        }
        public Transform GetChild(int i) => filhos[i];
        public IEnumerator GetEnumerator() => filhos.ToList().GetEnumerator();
        /// <summary>
        /// Adds the angles straight onto the quaternion's x, y and z parts and leaves w, unlike
        /// Unity, which turns the object by Euler angles in degrees.
        /// </summary>
        public void Rotate(float x, float y, float z) { rotation = new Quaternion(rotation.x + x, rotation.y + y, rotation.z + z, rotation.w); }

        public void SetParent(Transform novo) => SetParent(novo, true);
        public void SetParent(Transform novo, bool manterPosicaoMundo)
        {
            Vector3 mundo = position;
            if (pai != null) pai.filhos.Remove(this); else Motor.raizes.Remove(gameObject);
            pai = novo;
            if (novo != null) novo.filhos.Add(this); else Motor.raizes.Add(gameObject);
            if (manterPosicaoMundo) position = mundo;
            if (gameObject.activeInHierarchy) Motor.AoAtivar(gameObject);
        }

        /// <summary>This transform and those below it, depth first; inativos false skips inactive objects.</summary>
        internal IEnumerable<Transform> Descendentes(bool inativos) =>
            inativos || gameObject.activeInHierarchy ? Abaixo(inativos) : Enumerable.Empty<Transform>();
        /// <summary>This object, then, depth first, the children whose own active flag is on (all of them with
        /// inativos) and those below them, as Unity's GetComponent(s)InChildren walks.</summary>
        IEnumerable<Transform> Abaixo(bool inativos)
        {
            yield return this;
            foreach (Transform f in filhos.ToList())
                if (inativos || f.gameObject.activeSelf)
                    foreach (Transform d in f.Abaixo(inativos)) yield return d;
        }
        public new T GetComponentInChildren<T>(bool inativos = false)
        {
            foreach (Transform t in Abaixo(inativos))
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public new T[] GetComponentsInChildren<T>(bool inativos = false) =>
            Abaixo(inativos).SelectMany(t => t.gameObject.componentes.Where(c => !c.destruido).OfType<T>()).ToArray();
        public new T GetComponentInParent<T>()
        {
            for (Transform t = this; t != null; t = t.pai)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public Vector2 sizeDelta = new Vector2(100, 100);
        internal RectTransform() { }
        /// <summary>Anchors and pivot sit in the middle of the parent, so this is localPosition's x, y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis eixo, float tamanho)
        {
            if (eixo == Axis.Horizontal) sizeDelta.x = tamanho; else sizeDelta.y = tamanho;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain auto-property: setting it runs no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal Rotina rotina;
    }

    internal class Rotina
    {
        internal MonoBehaviour dono;
        internal IEnumerator raiz;
        internal Stack<IEnumerator> pilha = new Stack<IEnumerator>();
        internal double ate;
        internal int quadro;
        internal Func<bool> condicao;
        internal bool fim, espera;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool iniciou;

        /// <summary>
        /// Starts even on an inactive object, where Unity logs an error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator e)
        {
            var r = new Rotina { dono = this, raiz = e };
            r.pilha.Push(e);
            Motor.Avancar(r);
            if (!r.fim) Motor.rotinas.Add(r);
            return new Coroutine { rotina = r };
        }
        public Coroutine StartCoroutine(string metodo) => StartCoroutine((IEnumerator)Motor.Metodo(GetType(), metodo).Invoke(this, null));
        public void StopCoroutine(IEnumerator e)
        {
            foreach (Rotina r in Motor.rotinas) if (r.dono == this && r.raiz == e) r.fim = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Rotina r in Motor.rotinas) if (r.dono == this) r.fim = true;
        }
        public void Invoke(string metodo, float tempo) => Motor.invocacoes.Add((this, metodo, Motor.tempo + tempo));
        public static void print(object mensagem) => Debug.Log(mensagem);
    }

    public sealed class WaitForSeconds
    {
        internal float segundos;
        public WaitForSeconds(float segundos) { this.segundos = segundos; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
