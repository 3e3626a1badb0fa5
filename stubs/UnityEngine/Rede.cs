// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): not Unity; real HTTP through HttpClient.
// JOGOS_SERVIDOR (e.g. http://127.0.0.1:8765) replaces every request's scheme, host and port. A request is
// never done in the frame that sent it; after that, each read of isDone waits up to a second of real time.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request gives up after 30 seconds and reports a network error, while Unity's
        /// UnityWebRequest has no timeout until timeout is set.
        /// </summary>
        static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly CancellationTokenSource cancelar = new CancellationTokenSource();
        long recebidos, total = -1;
        int quadroEnvio;
        volatile bool terminou;
        Task tarefa;

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => Motor.quadro > quadroEnvio && (terminou || (tarefa != null && tarefa.Wait(1000) && terminou));
        public float downloadProgress => terminou ? 1 : total > 0 ? (float)recebidos / total : 0;

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public static string Destino(string url)
        {
            string servidor = Environment.GetEnvironmentVariable("JOGOS_SERVIDOR");
            if (string.IsNullOrEmpty(servidor)) return url;
            var u = new Uri(url);
            return servidor.TrimEnd('/') + u.PathAndQuery;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            quadroEnvio = Motor.quadro;
            tarefa = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await cliente.GetAsync(Destino(url), HttpCompletionOption.ResponseHeadersRead, cancelar.Token);
                    total = r.Content.Headers.ContentLength ?? -1;
                    isHttpError = (int)r.StatusCode >= 400;
                    if (isHttpError) error = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
                    using Stream s = await r.Content.ReadAsStreamAsync(cancelar.Token);
                    var m = new MemoryStream();
                    var bloco = new byte[8192];
                    int n;
                    while ((n = await s.ReadAsync(bloco, cancelar.Token)) > 0) { m.Write(bloco, 0, n); recebidos += n; }
                    downloadHandler.data = m.ToArray();
                }
                catch (Exception ex) when (!cancelar.IsCancellationRequested)
                {
                    error = ex.Message;
                    isNetworkError = true;
                }
                catch (Exception) { }
                if (!cancelar.IsCancellationRequested) { terminou = true; op.isDone = true; }
            });
            return op;
        }

        public void Abort()
        {
            if (terminou) return;
            cancelar.Cancel();
            error = "Request aborted";
            isNetworkError = true;
            terminou = true;
        }

        /// <summary>
        /// Only aborts, so downloadHandler.data stays readable afterwards, whereas Unity by default
        /// disposes the download handler along with the request.
        /// </summary>
        public void Dispose() => Abort();
    }
}
