// Stand-in for the game's leaderboard web server: a small working replacement that stores and ranks records.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace LeaderboardServer {
    // GET /getrec.php?cod=<public key>&qty=<n>[&dtb=<date>] lists records; POST /setrec.php (cod=<private key>, uid, val, txt) adds one.
    public class Server : IDisposable {
        public const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        private class Record { public string map; public string date; public string uid; public int length; public string txt; }

        private readonly string recordsPath;
        private readonly Dictionary<string, string> publicKeys = new Dictionary<string, string>();  // key -> map name
        private readonly Dictionary<string, string> privateKeys = new Dictionary<string, string>();
        private readonly List<Record> records = new List<Record>();
        private readonly object gate = new object();
        private HttpListener listener;

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port;

        // port 0 picks a free loopback port (see Port after construction).
        public Server(int port, string recordsPath, string keysPath) {
            if (port == 0) {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            this.recordsPath = recordsPath;
            foreach (string[] f in File.ReadAllLines(keysPath).Skip(1).Select(line => line.Split('\t')).Where(f => f.Length >= 3)) {
                publicKeys[f[1].Trim()] = f[0].Trim();
                privateKeys[f[2].Trim()] = f[0].Trim();
            }
            foreach (string line in File.Exists(recordsPath) ? File.ReadAllLines(recordsPath) : new string[0]) {
                string[] f = line.Split('\t');  // map, date, uid, length, txt
                if (f.Length == 5 && int.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int length))
                    records.Add(new Record { map = f[0], date = f[1], uid = f[2], length = length, txt = f[4] });
            }
        }

        public void Start() {
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => serveLoop(current));
        }

        public void Stop() { listener?.Close(); listener = null; }
        public void Dispose() => Stop();

        private async Task serveLoop(HttpListener current) {
            while (current.IsListening) {
                HttpListenerContext context;
                try { context = await current.GetContextAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => handle(context));
            }
        }

        private void handle(HttpListenerContext context) {
            int status = 200;
            string answer;
            try {
                string path = context.Request.Url.AbsolutePath;
                if (path == "/getrec.php" && context.Request.HttpMethod == "GET") answer = getRecords(context.Request.QueryString, ref status);
                else if (path == "/setrec.php" && context.Request.HttpMethod == "POST") answer = setRecord(readForm(context.Request));
                else { status = 404; answer = "not found"; }
            } catch (Exception e) { status = 500; answer = "error: " + e.Message; }
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.Close(Encoding.UTF8.GetBytes(answer), false);
        }

        // Two header lines, then "<length>,<name>|<seconds>,<date>" per record, longest first, lines ended by \n.
        private string getRecords(NameValueCollection query, ref int status) {
            if (!publicKeys.TryGetValue(query["cod"] ?? "", out string map)) { status = 404; return "unknown key"; }
            int qty = int.MaxValue;
            if (query["qty"] != null && !int.TryParse(query["qty"], NumberStyles.Integer, CultureInfo.InvariantCulture, out qty)) { status = 400; return "bad qty"; }
            DateTime since = DateTime.MinValue;
            if (query["dtb"] != null && !DateTime.TryParseExact(query["dtb"], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out since)) { status = 400; return "bad dtb"; }
            List<Record> found;
            lock (gate) found = records.Where(r => r.map == map && parseDate(r.date) >= since).OrderByDescending(r => r.length).Take(Math.Max(qty, 0)).ToList();
            StringBuilder text = new StringBuilder();
            text.Append("leaderboard,").Append(map).Append(',').Append(found.Count.ToString(CultureInfo.InvariantCulture)).Append('\n');
            text.Append("length,name|seconds,date\n");
            foreach (Record r in found) text.Append(r.length.ToString(CultureInfo.InvariantCulture)).Append(',').Append(r.txt).Append(',').Append(r.date).Append('\n');
            return text.ToString();
        }

        // The game splits the answer on '=' and wants exactly "0" after it, so no trailing newline.
        private string setRecord(NameValueCollection form) {
            if (!privateKeys.TryGetValue(form["cod"] ?? "", out string map)) return "unknown key=1";
            if (!int.TryParse(form["val"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int length)) return "val is not a number=2";
            if (string.IsNullOrEmpty(form["txt"])) return "missing txt=3";
            // Commas, tabs and line breaks would break the answer's lines or the records file.
            Record r = new Record { map = map, date = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture),
                uid = clean(form["uid"] ?? ""), length = length, txt = clean(form["txt"]) };
            lock (gate) {
                File.AppendAllText(recordsPath, string.Join("\t", r.map, r.date, r.uid, r.length.ToString(CultureInfo.InvariantCulture), r.txt) + "\n");
                records.Add(r);
            }
            return "saved=0";
        }

        private static string clean(string text) => text.Replace(',', ' ').Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');

        private static DateTime parseDate(string date) =>
            DateTime.TryParseExact(date, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value) ? value : DateTime.MinValue;

        // Url-encoded or multipart/form-data fields.
        private static NameValueCollection readForm(HttpListenerRequest request) {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string type = request.ContentType ?? "";
            if (!type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) return HttpUtility.ParseQueryString(body);
            NameValueCollection form = new NameValueCollection();
            string boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) + 9).Trim('"');
            foreach (string part in body.Split(boundary)) {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int nameAt = part.IndexOf("name=\"", StringComparison.Ordinal);
                if (split < 0 || nameAt < 0 || nameAt > split) continue;
                string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                form[name] = part.Substring(split + 4).TrimEnd('\r', '\n');
            }
            return form;
        }
    }
}
