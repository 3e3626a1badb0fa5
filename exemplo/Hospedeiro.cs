/*
 * Drives the scripted engine from typed commands. Iniciar registers the builders, requests scene 1
 * and runs one frame so that scene is built. Executar splits a line into a verb and arguments and
 * turns it into a click, a drag, a raw mouse press, a slider or toggle value, a wait, or a dump of
 * the screen. Each action is followed by frames so the scripts react. Objects are found by name in
 * hierarchy order through Achar, and Tela prints each active object with its text, sprite, colour,
 * position, value, disabled state and playing audio or video.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Exemplo
{
    /// <summary>The engine's part: steps frames and turns each typed command into input.</summary>
    public static class Hospedeiro
    {
        /// <summary>
        /// Numbers are parsed and printed with a dot as the decimal mark whatever the machine's
        /// locale.
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static void Iniciar()
        {
            Cenas.Registrar();
            Motor.CarregarCena(1);
            // The requested load happens at the start of the next frame, so this frame builds
            // scene 1 and runs its first Start and Update.
            Motor.Quadro();
        }

        /// <summary>
        /// Stops early once Application.Quit has set encerrado.
        /// </summary>
        public static void Quadros(int n) { for (int i = 0; i < n && !Motor.encerrado; i++) Motor.Quadro(); }

        public static void Esperar(float segundos)
        {
            // Uses the same step as Motor. With no frame rate set, 60 per second applies, so
            // Esperar(2) runs 120 frames; with 30 it runs 60.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Quadros((int)Math.Round(segundos / dt));
        }

        /// <summary>NOME, or NOME#k: the k-th active object of that name in scene order.</summary>
        public static GameObject Achar(string nome)
        {
            // For "btSair#2" this gives k = 2 and the name btSair. A leading #, or a suffix that
            // is not a number, keeps the whole text as the name.
            int k = 1, h = nome.LastIndexOf('#');
            if (h > 0 && int.TryParse(nome.Substring(h + 1), out int n)) { k = n; nome = nome.Substring(0, h); }
            // Returns null when fewer than k active objects have that name.
            return Motor.Hierarquia().Where(g => g.name == nome).Skip(k - 1).FirstOrDefault();
        }

        public static void Executar(string linha)
        {
            // Repeated spaces produce no empty parts.
            string[] p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return;
            // A missing or non-numeric argument throws, and the catch below reports it.
            float F(int i) => float.Parse(p[i], inv);
            GameObject Alvo(int i)
            {
                GameObject g = Achar(p[i]);
                if (g == null) Console.WriteLine("nenhum objeto se chama " + p[i]);
                return g;
            }
            try
            {
                switch (p[0])
                {
                    case "clicar":
                        // The rest of the line is the name, which may hold spaces ("PCS (4)").
                        p = new[] { p[0], linha.Trim().Substring(p[0].Length).Trim() };
                        // One frame runs so the click's effects show in the next dump.
                        if (Alvo(1) is GameObject c) { Motor.Clicar(c); Quadros(1); }
                        break;
                    case "arrastar":
                        if (Alvo(1) is GameObject a && Alvo(2) is GameObject b)
                        {
                            // The delta is the difference of the two anchors. For example, an
                            // object at (0, 0) dropped onto one at (100, 50) moves by (100, 50).
                            Motor.Arrastar(a, Motor.Ancora(b) - Motor.Ancora(a));
                            Quadros(1);
                        }
                        break;
                    case "tocar":
                        // Press and release at the same point, one frame apart.
                        Clique(new Vector3(F(1), F(2), 0), new Vector3(F(1), F(2), 0));
                        break;
                    case "deslizar":
                        Clique(new Vector3(F(1), F(2), 0), new Vector3(F(3), F(4), 0));
                        break;
                    case "valor":
                        if (Alvo(1) is GameObject v)
                        {
                            // A slider takes the number as given. Otherwise a toggle turns on for
                            // any non-zero value.
                            if (v.GetComponent<Slider>() is Slider s) s.value = F(2);
                            else if (v.GetComponent<Toggle>() is Toggle t) t.isOn = F(2) != 0;
                            Quadros(1);
                        }
                        break;
                    case "esperar": Esperar(F(1)); break;
                    case "tela": Console.Write(Tela()); break;
                    default: Console.WriteLine("comando desconhecido: " + p[0]); break;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
            {
                // Only format and index errors are caught. Any other exception propagates to the
                // caller.
                Console.WriteLine("uso: " + p[0] + " com argumentos que faltam ou não são números");
            }
        }

        static void Clique(Vector3 de, Vector3 ate)
        {
            // The press and the release fall in separate frames because Input clears both flags at
            // the end of each frame.
            Motor.Mouse(de, true, false);
            Quadros(1);
            Motor.Mouse(ate, false, true);
            Quadros(1);
        }

        /// <summary>
        /// Rounds to two decimals with a dot, so 0.456 prints as 0.46.
        /// </summary>
        static string N(float f) => Math.Round(f, 2).ToString(inv);

        /// <summary>`cena N`, then a line for each active object in hierarchy order, indented by depth.</summary>
        public static string Tela()
        {
            var s = new System.Text.StringBuilder();
            // The build index comes from Motor's active scene.
            s.Append("cena ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex).Append('\n');
            foreach (GameObject g in Motor.Hierarquia())
            {
                int prof = 0;
                // Counts ancestors, so a child of a root is indented by two spaces.
                for (Transform t = g.transform.parent; t != null; t = t.parent) prof++;
                s.Append(' ', prof * 2).Append(g.name);
                // Newlines inside the text are escaped so each object stays on one line.
                if (g.GetComponent<Text>() is Text tx) s.Append(" texto=\"").Append(tx.text.Replace("\n", "\\n")).Append('"');
                if (g.GetComponent<Image>() is Image im)
                {
                    if (im.sprite != null) s.Append(" sprite=").Append(im.sprite.name);
                    // Colour is printed only when it differs from white, as r,g,b,a.
                    if (im.color != Color.white) s.Append(" cor=").Append(string.Join(",", new[] { im.color.r, im.color.g, im.color.b, im.color.a }.Select(N)));
                }
                Vector2 p = Motor.Ancora(g);
                s.Append(" pos=").Append(N(p.x)).Append(',').Append(N(p.y));
                if (g.GetComponent<Slider>() is Slider sl) s.Append(" valor=").Append(N(sl.value));
                // Marked when either the component is disabled or interactable is false.
                if (g.GetComponent<Button>() is Button b && (!b.enabled || !b.interactable)) s.Append(" desligado");
                // Lists only sources that are playing, with their clip and volume.
                foreach (AudioSource a in g.GetComponents<AudioSource>())
                    if (a.isPlaying) s.Append(" tocando=").Append(a.clip.name).Append(" volume=").Append(N(a.volume));
                foreach (VideoPlayer vp in g.GetComponents<VideoPlayer>())
                    s.Append(" video=").Append(vp.url).Append(vp.isPlaying ? " tocando" : "");
                s.Append('\n');
            }
            return s.ToString();
        }
    }
}
