/*
 * Shared setup for every test. The global usings bring Jogo and Ver into each file. Novo rebuilds
 * the game from a clean state through Motor and the host, Cmd feeds it script lines, and Ver reads
 * names, text, sprites, positions and sounds back from the scene.
 */
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using UnityEngine;
global using UnityEngine.UI;
global using Xunit;
global using static Testes.Jogo;
global using static Testes.Ver;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using Exemplo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testes
{
    /// <summary>A fresh start of exemplo for each test: the stand-in and the scripts' statics are global.</summary>
    public static class Jogo
    {
        /// <summary>
        /// Holds the console output of the current run; tests search it for exceptions.
        /// </summary>
        public static StringWriter Saida;

        /// <summary>
        /// Filled once, on the first Novo, before any test has changed a static.
        /// </summary>
        static List<(FieldInfo campo, object valor)> iniciais;

        /// <summary>Each static field of the scripts back to the value its type initializer gave it.</summary>
        static void RestaurarEstaticos()
        {
            if (iniciais == null)
            {
                iniciais = new List<(FieldInfo, object)>();
                foreach (Type t in typeof(CTRLGeral).Assembly.GetTypes())
                {
                    // Static fields of an open generic type can't be read, so those types are
                    // skipped.
                    if (t.IsGenericTypeDefinition) continue;
                    // Runs the type initializer first, so the snapshot holds the values it set.
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) iniciais.Add((f, f.GetValue(null)));
                }
            }
            foreach (var (f, v) in iniciais)
                f.SetValue(null, v is Array a ? a.Clone() : v is IList l ? Activator.CreateInstance(v.GetType(), l) : v);
        }

        public static void Novo(int semente = 1)
        {
            // The scene is cleared before the statics go back, and the seed is set before the host
            // starts, so the same seed gives the same start. The console goes to a new writer, so
            // one test's output never shows in another's.
            Motor.Limpar();
            RestaurarEstaticos();
            UnityEngine.Random.InitState(semente);
            Saida = new StringWriter();
            Console.SetOut(Saida);
            Hospedeiro.Iniciar();
        }

        public static void Cmd(params string[] linhas)
        {
            foreach (string l in linhas) Hospedeiro.Executar(l);
        }

        public static string Tela() => Hospedeiro.Tela();
        public static GameObject Obj(string nome) => Hospedeiro.Achar(nome);
        public static int Cena => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    public static class Ver
    {
        public static string Texto(string nome) => Jogo.Obj(nome).GetComponentInChildren<Text>().text;
        public static string Figura(string nome) => Jogo.Obj(nome).GetComponent<Image>().sprite?.name;
        public static Vector2 Pos(string nome) => ((RectTransform)Jogo.Obj(nome).transform).anchoredPosition;
        /// <summary>
        /// Null when none of the object's audio sources is playing.
        /// </summary>
        public static string Tocando(string nome) =>
            Jogo.Obj(nome).GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).FirstOrDefault();
        public static int Quantos(string nome) => Motor.Hierarquia().Count(g => g.name == nome);
    }
}
