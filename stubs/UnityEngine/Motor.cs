// Stand-in for the Unity player loop and its static services (Time, Application, QualitySettings, Debug,
// Input, SceneManager): not Unity. Motor is the host's handle: it holds the scene builders, steps frames
// and delivers the host's clicks and drags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Motor
    {
        /// <summary>Scene builders by build index, filled by the host.</summary>
        public static Dictionary<int, Action> Cenas = new Dictionary<int, Action>();
        /// <summary>While set, new GameObjects are prefabs: outside the scene, cloned by Instantiate.</summary>
        public static bool criandoPrefab;
        public static bool encerrado;

        internal static List<GameObject> raizes = new List<GameObject>();
        internal static List<Component> todos = new List<Component>();
        internal static List<Rotina> rotinas = new List<Rotina>();
        internal static List<(MonoBehaviour dono, string metodo, double ate)> invocacoes = new List<(MonoBehaviour, string, double)>();
        internal static double tempo;
        internal static int quadro, cenaAtiva;
        static int adiando;
        static List<Component> pendentes = new List<Component>();
        static List<Object> aDestruir = new List<Object>();
        static (int indice, AsyncOperation op)? cenaPendente;
        static Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();

        public static void Limpar()
        {
            raizes.Clear(); todos.Clear(); rotinas.Clear(); invocacoes.Clear(); pendentes.Clear(); aDestruir.Clear();
            Cenas.Clear();
            cenaPendente = null; tempo = 0; quadro = 0; cenaAtiva = 0; adiando = 0;
            criandoPrefab = encerrado = false;
            Time.deltaTime = 0; Time.time = 0;
            Application.targetFrameRate = -1;
            Input.Mouse(Vector3.zero, false, false);
            EventSystem.current = null;
        }

        /// <summary>Active objects in hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarquia() =>
            raizes.ToList().SelectMany(r => r.transform.Descendentes(false)).Select(t => t.gameObject);

        public static void CarregarCena(int indice) => cenaPendente = (indice, new AsyncOperation());
        internal static AsyncOperation PedirCena(int indice) { CarregarCena(indice); return cenaPendente.Value.op; }

        /// <summary>One frame: a pending scene load, Start, Update, coroutines, Invoke, LateUpdate, destroys.</summary>
        public static void Quadro()
        {
            if (cenaPendente is (int indice, AsyncOperation op))
            {
                cenaPendente = null;
                foreach (GameObject r in raizes.ToList()) if (!r.naoDestruir) Remover(r);
                cenaAtiva = indice;
                adiando++;
                if (Cenas.TryGetValue(indice, out Action construir)) construir();
                Soltar();
                op.isDone = true;
            }
            // Time advances by a fixed step of one over the target rate (or 1/60) each frame,
            // unlike Unity, where deltaTime is the measured time of the last frame.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            tempo += Time.deltaTime;
            Time.time = (float)tempo;
            quadro++;

            List<Component> lista = todos.ToList();
            Partir(lista);
            foreach (Component c in lista)
            {
                if (!Vivo(c)) continue;
                if (c is MonoBehaviour m) { if (m.iniciou) Chamar(m, "Update"); }
                else c.AoQuadro();
            }
            foreach (Rotina r in rotinas.ToList())
            {
                if (!r.fim && (!r.dono || !r.dono.gameObject.activeInHierarchy)) r.fim = true;
                if (!r.fim && Pronta(r)) Avancar(r);
            }
            rotinas.RemoveAll(r => r.fim);
            foreach (var inv in invocacoes.Where(i => i.ate <= tempo + 1e-6).ToList())
            {
                invocacoes.Remove(inv);
                if (inv.dono) Chamar(inv.dono, inv.metodo);
            }
            foreach (Component c in lista)
                if (c is MonoBehaviour m && m.iniciou && Vivo(m)) Chamar(m, "LateUpdate");
            foreach (Object o in aDestruir.ToList()) Destruir(o, true);
            aDestruir.Clear();
            todos.RemoveAll(c => c.destruido);
            Input.FimDoQuadro();
        }

        static void Partir(List<Component> lista)
        {
            foreach (Component c in lista)
                if (c is MonoBehaviour m && !m.iniciou && Vivo(m)) { m.iniciou = true; Chamar(m, "Start"); }
        }

        static bool Vivo(Component c) =>
            !c.destruido && c.gameObject.activeInHierarchy &&
            (!(c is Behaviour b) || b.enabled);

        internal static MethodInfo Metodo(Type tipo, string nome)
        {
            if (metodos.TryGetValue((tipo, nome), out MethodInfo m)) return m;
            for (Type t = tipo; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            return metodos[(tipo, nome)] = m;
        }

        internal static void Chamar(MonoBehaviour m, string nome)
        {
            MethodInfo metodo = Metodo(m.GetType(), nome);
            if (metodo == null) return;
            try
            {
                if (metodo.Invoke(m, null) is IEnumerator e) m.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Erro(ex.InnerException); }
        }

        /// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
        internal static void Erro(Exception ex)
        {
            string onde = ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Debug.Log(ex.GetType().Name + ": " + ex.Message + " " + onde);
        }

        internal static bool Pronta(Rotina r)
        {
            if (r.condicao != null) return r.condicao();
            return r.espera ? tempo >= r.ate - 1e-6 : quadro > r.quadro;
        }

        internal static void Avancar(Rotina r)
        {
            r.condicao = null; r.espera = false;
            while (r.pilha.Count > 0)
            {
                IEnumerator e = r.pilha.Peek();
                bool mais;
                try { mais = e.MoveNext(); }
                catch (Exception ex) { Erro(ex); r.fim = true; return; }
                if (!mais) { r.pilha.Pop(); continue; }
                switch (e.Current)
                {
                    case IEnumerator aninhada: r.pilha.Push(aninhada); continue;
                    case WaitForSeconds w: r.espera = true; r.ate = tempo + w.segundos; return;
                    case Coroutine c: r.condicao = () => c.rotina.fim; return;
                    case AsyncOperation op: r.condicao = () => op.isDone; return;
                    default: r.quadro = quadro; return;
                }
            }
            r.fim = true;
        }

        internal static void NovoComponente(Component c)
        {
            todos.Add(c);
            if (adiando > 0) pendentes.Add(c);
            else if (c.gameObject.activeInHierarchy) Acordar(c);
        }

        /// <summary>Awake of the components made while deferred (a scene's build, a clone's copy).</summary>
        static void Soltar()
        {
            if (--adiando > 0) return;
            List<Component> lista = pendentes.ToList();
            pendentes.Clear();
            foreach (Component c in lista) if (!c.destruido && c.gameObject.activeInHierarchy) Acordar(c);
        }

        static void Acordar(Component c)
        {
            if (c.acordou) return;
            c.acordou = true;
            c.AoAcordar();
            if (c is MonoBehaviour m) Chamar(m, "Awake");
        }

        internal static void AoAtivar(GameObject go)
        {
            if (adiando > 0) return;
            foreach (Transform t in go.transform.Descendentes(false))
                foreach (Component c in t.gameObject.componentes.ToList())
                    if (!c.destruido && t.gameObject.activeInHierarchy) Acordar(c);
        }

        internal static void Destruir(Object o, bool imediato)
        {
            if (!o) return;
            if (!imediato && (o is GameObject || o is Component)) { if (!aDestruir.Contains(o)) aDestruir.Add(o); return; }
            if (o is GameObject go) Remover(go);
            else if (o is Component c) { c.destruido = true; c.gameObject.componentes.Remove(c); }
            else o.destruido = true;
        }

        static void Remover(GameObject go)
        {
            if (go.transform.pai != null) go.transform.pai.filhos.Remove(go.transform); else raizes.Remove(go);
            foreach (Transform t in go.transform.Descendentes(true))
            {
                t.gameObject.destruido = true;
                foreach (Component c in t.gameObject.componentes) c.destruido = true;
            }
        }

        /// <summary>Instantiate: the object and its children with copies of their components, arrays, lists and
        /// events; references into the original point at the copy.</summary>
        internal static GameObject Clonar(GameObject original, Action<GameObject> antes)
        {
            var mapa = new Dictionary<Object, Object>();
            var novos = new List<Component>();
            bool prefab = criandoPrefab;
            criandoPrefab = false;
            GameObject copia = CopiarObjeto(original, null, mapa, novos);
            criandoPrefab = prefab;
            copia.name = original.name + "(Clone)";
            foreach (Component c in novos) CorrigirCampos(c, mapa);
            antes?.Invoke(copia);
            adiando++;
            foreach (Component c in novos) NovoComponente(c);
            Soltar();
            return copia;
        }

        static GameObject CopiarObjeto(GameObject o, Transform pai, Dictionary<Object, Object> mapa, List<Component> novos)
        {
            var g = (GameObject)o.CopiaRasa();
            g.componentes = new List<Component>();
            g.ehPrefab = g.naoDestruir = false;
            mapa[o] = g;
            foreach (Component c in o.componentes.Where(c => !c.destruido))
            {
                var k = (Component)c.CopiaRasa();
                k.gameObject = g;
                k.acordou = false;
                if (k is MonoBehaviour m) m.iniciou = false;
                g.componentes.Add(k);
                mapa[c] = k;
                if (k is Transform t) { g.transform = t; t.pai = pai; t.filhos = new List<Transform>(); }
                else novos.Add(k);
            }
            if (pai == null) raizes.Add(g); else pai.filhos.Add(g.transform);
            foreach (Transform f in o.transform.filhos.ToList()) CopiarObjeto(f.gameObject, g.transform, mapa, novos);
            return g;
        }

        static void CorrigirCampos(Component c, Dictionary<Object, Object> mapa)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object ob && mapa.TryGetValue(ob, out Object novo)) f.SetValue(c, novo);
                    else if (v is Array a && !(v is string))
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && mapa.TryGetValue(e, out Object n)) b.SetValue(n, i);
                        f.SetValue(c, b);
                    }
                    else if (v is IList l && v.GetType().IsGenericType)
                    {
                        var b = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) b.Add(e is Object eo && mapa.TryGetValue(eo, out Object n) ? n : e);
                        f.SetValue(c, b);
                    }
                    else if (v is Events.UnityEventBase ev) f.SetValue(c, ev.Copiar());
                }
        }

        /// <summary>A touch after the pending Starts: enter, down, up, click and exit, each to the object or its
        /// nearest parent that handles it, which becomes the selected one. False when it can't be reached.</summary>
        public static bool Clicar(GameObject alvo)
        {
            if (!(Tocar(alvo) is PointerEventData dados)) return false;
            GameObject baixo = Enviar<IPointerDownHandler>(alvo, h => h.OnPointerDown(dados));
            GameObject clique = Manipulador<IPointerClickHandler>(alvo);
            if (EventSystem.current) EventSystem.current.SetSelectedGameObject(baixo ?? clique);
            Enviar<IPointerUpHandler>(alvo, h => h.OnPointerUp(dados));
            Enviar<IPointerClickHandler>(alvo, h => h.OnPointerClick(dados));
            Enviar<IPointerExitHandler>(alvo, h => h.OnPointerExit(dados));
            return true;
        }

        /// <summary>A touch that drags the object by delta, in anchoredPosition units, and drops it.</summary>
        public static bool Arrastar(GameObject alvo, Vector2 delta, int passos = 5)
        {
            if (!(Tocar(alvo) is PointerEventData dados)) return false;
            Enviar<IPointerDownHandler>(alvo, h => h.OnPointerDown(dados));
            Enviar<IBeginDragHandler>(alvo, h => h.OnBeginDrag(dados));
            for (int i = 0; i < passos; i++)
            {
                dados.delta = delta / passos;
                dados.position += dados.delta;
                Enviar<IDragHandler>(alvo, h => h.OnDrag(dados));
            }
            Enviar<IPointerUpHandler>(alvo, h => h.OnPointerUp(dados));
            Enviar<IEndDragHandler>(alvo, h => h.OnEndDrag(dados));
            Enviar<IPointerExitHandler>(alvo, h => h.OnPointerExit(dados));
            return true;
        }

        /// <summary>The pending Starts, then pointer enter; null when nothing can reach the object.</summary>
        static PointerEventData Tocar(GameObject alvo)
        {
            Partir(todos.ToList());
            // Only the target's own Graphics can refuse the touch. Unity instead raycasts from the
            // pointer position, so an object drawn above the target would take the touch first.
            if (!alvo || !alvo.activeInHierarchy || alvo.GetComponents<UI.Graphic>().Any(g => !g.raycastTarget && g.enabled)) return null;
            var dados = new PointerEventData
            {
                position = Ancora(alvo),
                pointerCurrentRaycast = new RaycastResult { gameObject = alvo }
            };
            Enviar<IPointerEnterHandler>(alvo, h => h.OnPointerEnter(dados));
            return dados;
        }

        public static Vector2 Ancora(GameObject g) => g.transform is RectTransform r ? r.anchoredPosition : (Vector2)g.transform.position;

        static GameObject Manipulador<T>(GameObject alvo)
        {
            for (Transform t = alvo.transform; t != null; t = t.pai)
                if (t.gameObject.componentes.Any(c => c is T && !c.destruido && (!(c is Behaviour b) || b.isActiveAndEnabled)))
                    return t.gameObject;
            return null;
        }

        static GameObject Enviar<T>(GameObject alvo, Action<T> acao)
        {
            GameObject quem = Manipulador<T>(alvo);
            if (quem == null) return null;
            foreach (Component c in quem.componentes.ToList())
                if (c is T h && !c.destruido && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try { acao(h); } catch (Exception ex) { Erro(ex); }
                }
            return quem;
        }

        public static void Mouse(Vector3 posicao, bool desce, bool sobe) => Input.Mouse(posicao, desce, sobe);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Taken from an environment variable, or else from a folder under the user profile, unlike
        /// Unity's platform-defined folder.
        /// </summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("JOGOS_DADOS") is string d && d != "" ? d
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jogos");
        public static void Quit() { Motor.encerrado = true; }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The value is only stored and never affects frame timing, unlike Unity.
        /// </summary>
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object mensagem) => Console.WriteLine(mensagem);
    }

    public enum TouchPhase { Began, Moved }
    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool desceu, subiu;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always zero here, unlike Unity, so code that reads touches never sees one and only the
        /// mouse path runs.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => throw new ArgumentException("Index out of bounds.");
        /// <summary>
        /// Only button 0 ever reports a press or release in this stub. Unity reports every mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int botao) => botao == 0 && desceu;
        public static bool GetMouseButtonUp(int botao) => botao == 0 && subiu;
        internal static void Mouse(Vector3 posicao, bool desce, bool sobe)
        {
            mousePosition = posicao; desceu = desce; subiu = sobe;
        }
        internal static void FimDoQuadro() { desceu = subiu = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int indice) => Motor.PedirCena(indice);
        public static Scene GetActiveScene() => new Scene { buildIndex = Motor.cenaAtiva };
        public static int sceneCountInBuildSettings => Motor.Cenas.Count == 0 ? 0 : Motor.Cenas.Keys.Max() + 1;
    }
}
