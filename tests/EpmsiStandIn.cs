using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace Quatevia.Tests
{
    /// <summary>Runs stubs/epmsi (the e-PMSI stand-in) on a free local port for one test.</summary>
    sealed class EpmsiStandIn : IDisposable
    {
        readonly Process process;
        public readonly int Port = NetworkTests.FreePort();
        public readonly string Store = TestFolder.Create();
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public EpmsiStandIn()
        {
            // The script is found four folders above the folder that holds the test assembly.
            string script = Path.Combine(Path.GetDirectoryName(typeof(EpmsiStandIn).Assembly.Location), "..", "..", "..", "..", "stubs", "epmsi", "epmsi_standin.py");
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + Port + " \"" + Store + "\"") { UseShellExecute = false });
            DateTime start = DateTime.Now;
            // Polls every 50 ms for up to 10 seconds; the first connection that succeeds ends the
            // constructor.
            while (DateTime.Now.Subtract(start).TotalSeconds < 10)
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { System.Threading.Thread.Sleep(50); }
            throw new InvalidOperationException("e-PMSI stand-in did not start");
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
        }
    }
}
