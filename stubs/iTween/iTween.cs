// Replacement for the iTween plug-in (not served by any registry): only the Hash, MoveTo and ScaleTo forms
// that src/ calls. A tween runs over "time" seconds of frame time on the object itself and ends exactly on
// its target; a "y" key moves only y. Easing runs linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 inicio, alvo;
    bool escala;
    float tempo, decorrido;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static float Numero(object v) => System.Convert.ToSingle(v);

    public static void MoveTo(GameObject alvo, Vector3 posicao, float tempo) => Iniciar(alvo, posicao, tempo, false);
    public static void MoveTo(GameObject alvo, Hashtable args)
    {
        Vector3 p = alvo.transform.position;
        if (args.ContainsKey("y")) p.y = Numero(args["y"]);
        Iniciar(alvo, p, args.ContainsKey("time") ? Numero(args["time"]) : 1, false);
    }
    public static void ScaleTo(GameObject alvo, Vector3 escala, float tempo) => Iniciar(alvo, escala, tempo, true);
    public static void ScaleTo(GameObject alvo, Hashtable args) =>
        Iniciar(alvo, (Vector3)args["scale"], args.ContainsKey("time") ? Numero(args["time"]) : 1, true);

    static void Iniciar(GameObject obj, Vector3 alvo, float tempo, bool escala)
    {
        if (!obj) return;
        // A new tween of the same kind replaces the running one, as iTween's conflict check does.
        foreach (iTween velho in obj.GetComponents<iTween>()) if (velho.escala == escala) DestroyImmediate(velho);
        var t = obj.AddComponent<iTween>();
        t.inicio = escala ? obj.transform.localScale : obj.transform.position;
        t.alvo = alvo;
        t.tempo = tempo;
        t.escala = escala;
    }

    void Update()
    {
        decorrido += Time.deltaTime;
        float f = tempo <= 0 ? 1 : Mathf.Clamp01(decorrido / tempo);
        Vector3 v = f >= 1 ? alvo : inicio + (alvo - inicio) * f;
        if (escala) transform.localScale = v; else transform.position = v;
        if (f >= 1) Destroy(this);
    }
}
