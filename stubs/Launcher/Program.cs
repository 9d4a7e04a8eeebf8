// Stand-in device host (the start): `dotnet run --project stubs/Launcher -- [--data DIR]` launches the app,
// then reads one command a line from standard input and prints the screen after each.
using System;
using System.Reflection;
using Android.Host;

namespace Launcher
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string data = "appdata";
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[i + 1];
            Device.DataDir = data;
            Device.App = Assembly.Load("TermDroid");
            Device.Output = Console.WriteLine;
            Device.Launch();
            Device.WaitIdle();
            Console.Write(Screen.Render());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                try { Screen.Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
                if (Device.Top == null)
                {
                    Console.WriteLine("no activity left: the app has finished");
                    break;
                }
                Console.Write(Screen.Render());
            }
            return 0;
        }
    }
}
