// Stand-in for the game's rank server: starts it on 127.0.0.1 and runs until killed.
using System;
using System.Threading;

namespace RankServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RANK_SERVER_PORT") ?? "8642";
            Server server = new Server();
            Console.WriteLine("rank server on http://127.0.0.1:" + server.Start(int.Parse(port)) + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
