using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Obtevia.Tests.Client
{
    /// <summary>
    /// Starts stubs/CloudServer on a free loopback port for the tests of the collection and points
    /// QEnvironment at it through its setting. The server's request lines ("GET /api/projects 401")
    /// are kept so a test can tell what the client sent.
    /// </summary>
    public sealed class CloudServerFixture : IDisposable
    {
        private readonly Process _server;
        private readonly ConcurrentQueue<string> _requests = new();
        /// <summary>
        /// Holds the server's stored files and the test sign-ins' token folders; deleted at the end.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "CloudServerTest-" + Guid.NewGuid().ToString("N"));

        public CloudServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();

            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "CloudServer.dll"), "--urls", url, "--data", Path.Combine(Folder, "server") },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            })!;
            _server.OutputDataReceived += (_, line) => { if (line.Data != null) _requests.Enqueue(line.Data); };
            _server.BeginOutputReadLine();
            Environment.SetEnvironmentVariable("OBTEVIA_SERVER_URL", url);

            using var probe = new HttpClient();
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    probe.GetAsync(url + "/api/projects").Result.Dispose();
                    break;
                }
                catch (AggregateException) when (attempt < 100 && !_server.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Counts the server's request lines equal to <paramref name="line"/>, waiting up to five seconds for
        /// <paramref name="atLeast"/> of them: the server prints a line after its answer has gone out.
        /// </summary>
        public int CountRequests(string line, int atLeast = 0)
        {
            var deadline = DateTime.UtcNow.AddSeconds(5);
            int count;
            while ((count = _requests.Count(l => l == line)) < atLeast && DateTime.UtcNow < deadline)
                Thread.Sleep(20);
            return count;
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("CloudServer")]
    public class CloudServerCollection : ICollectionFixture<CloudServerFixture>
    {
    }

    /// <summary>
    /// The desktop sign-in with the browser played by the test: it follows the authorize redirect
    /// to the flow's own listener, as a browser would. Tokens are kept in a folder of the test.
    /// </summary>
    public class TestBrowserAuthClient : DesktopAuthClient
    {
        private readonly string _secureStoragePath = Path.Combine(CloudServerFixture.Folder, "client-" + Guid.NewGuid().ToString("N"));

        public override void OpenUrl(string url)
        {
            // The flow awaits the listener only after this returns, so the browser runs on its own.
            Task.Run(async () =>
            {
                using var browser = new HttpClient();
                (await browser.GetAsync(url)).Dispose();
            });
        }

        public override string GetSecureStoragePath() => _secureStoragePath;
    }
}
