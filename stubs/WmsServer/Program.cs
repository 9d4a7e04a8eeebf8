// Stand-in for the warehouse server: the command line start, `--port N` (default 8910).
using System;
using System.Threading;

namespace WmsServer
{
    class Program
    {
        static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            Server server = new Server();
            server.Start(i >= 0 ? int.Parse(args[i + 1]) : 8910);
            Console.WriteLine("WmsServer: " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
