// Replacement for the video storage server, which can't be had here: serves the files of one folder over
// HTTP on 127.0.0.1, each found by the last segment of the request's path; anything else gets 404.
// Usage: dotnet run --project stubs/ServidorVideos -- PASTA [PORTA]
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public class ServidorVideos : IDisposable
{
    readonly HttpListener ouvinte = new HttpListener();
    readonly string pasta;
    public string Endereco { get; }

    public ServidorVideos(string pasta, int porta)
    {
        this.pasta = Path.GetFullPath(pasta);
        Endereco = "http://127.0.0.1:" + porta;
        ouvinte.Prefixes.Add(Endereco + "/");
        ouvinte.Start();
        Task.Run(Atender);
    }

    async Task Atender()
    {
        while (ouvinte.IsListening)
        {
            HttpListenerContext c;
            try { c = await ouvinte.GetContextAsync(); } catch (Exception) { return; }
            string nome = Path.GetFileName(c.Request.Url.AbsolutePath.TrimEnd('/'));
            string arquivo = Path.Combine(pasta, nome);
            try
            {
                if (nome != "" && File.Exists(arquivo))
                {
                    byte[] dados = File.ReadAllBytes(arquivo);
                    c.Response.ContentLength64 = dados.Length;
                    await c.Response.OutputStream.WriteAsync(dados);
                }
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }
            catch (Exception) { }
        }
    }

    public void Dispose() { ouvinte.Stop(); ouvinte.Close(); }

    public static void Main(string[] args)
    {
        if (args.Length < 1) { Console.WriteLine("uso: ServidorVideos PASTA [PORTA]"); return; }
        using var s = new ServidorVideos(args[0], args.Length > 1 ? int.Parse(args[1]) : 8765);
        Console.WriteLine("servindo " + Path.GetFullPath(args[0]) + " em " + s.Endereco + " (Enter encerra)");
        Console.ReadLine();
    }
}
