// Stand-in for the central server that commands the agents (its ElmeFen.asmx and
// QuaberelAgentUpload.asmx SOAP 1.1 services, and the files it serves over plain GET).
// An HttpListener program on a loopback address; its state is kept in <data>/state.xml.
using System;
using System.Net;

namespace QuaberelServerStub
{
    public static class Program
    {
        /// <summary>
        /// Usage: QuaberelServerStub.exe [--address 127.0.0.1] [--port 8080] [--data DIR]
        /// DIR holds state.xml (created with a default state when missing), uploads/ (received
        /// files), files/ (served on GET, path as in the URL) and requests.log (one line per SOAP
        /// call with its telemetry headers). Prints "Listening on URL" once ready; runs until
        /// Ctrl+C or the process is ended.
        /// </summary>
        public static int Main(string[] args)
        {
            string address = "127.0.0.1";
            int port = 8080;
            string data = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerStubData");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--address": address = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    default: Console.Error.WriteLine("Unknown option " + args[i]); return 2;
                }
            }
            if (!IPAddress.TryParse(address, out IPAddress ip) || !IPAddress.IsLoopback(ip))
            {
                Console.Error.WriteLine("Only a loopback address (127.0.0.0/8) is served");
                return 2;
            }

            StubServer server = new StubServer(address, port, data);
            server.Start();
            Console.WriteLine("Listening on " + server.Prefix);
            Console.Out.Flush();

            var stopped = new System.Threading.ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
            stopped.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
