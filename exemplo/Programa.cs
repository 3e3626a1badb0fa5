using System;

namespace Exemplo
{
    /// <summary>Loads scene 1 and reads commands from standard input, one a line, until the end.</summary>
    public static class Programa
    {
        public static void Main()
        {
            Hospedeiro.Iniciar();
            string linha;
            while (!UnityEngine.Motor.encerrado && (linha = Console.ReadLine()) != null)
                Hospedeiro.Executar(linha);
        }
    }
}
