// Stand-in for the game's leaderboard web server: a small working replacement; this is its command line.
using System;
using System.IO;
using System.Threading;

namespace LeaderboardServer {
    public static class Program {
        // dotnet run --project stubs/LeaderboardServer -- <port> <records file> [<keys file>]
        public static int Main(string[] args) {
            if (args.Length < 2 || !int.TryParse(args[0], out int port)) {
                Console.Error.WriteLine("usage: LeaderboardServer <port> <records file> [<keys file>]");
                return 2;
            }
            string keysPath = args.Length > 2 ? args[2] : findKeys();
            if (keysPath == null || !File.Exists(keysPath)) {
                Console.Error.WriteLine("keys file not found: " + (keysPath ?? "data/leaderboard-keys.tsv"));
                return 2;
            }
            using (Server server = new Server(port, args[1], keysPath)) {
                server.Start();
                Console.WriteLine("listening on " + server.Url);
                // Serves until the process is stopped (Ctrl+C).
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        // data/leaderboard-keys.tsv in the current directory or one of its parents, else above the program's own folder.
        private static string findKeys() {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
                    string path = Path.Combine(dir.FullName, "data", "leaderboard-keys.tsv");
                    if (File.Exists(path)) return path;
                }
            }
            return null;
        }
    }
}
