using System;
using System.IO;
using System.Reflection;
using Exemplo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testes
{
    /// <summary>A fresh start of exemplo for each test: the stand-in and the scripts' statics are global.</summary>
    public static class Jogo
    {
        public static StringWriter Saida;

        public static void Novo(int semente = 1)
        {
            Motor.Limpar();
            foreach (Type t in typeof(CTRLGeral).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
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
}
