// Stand-in for the game's server (not the server): answers the game's requests on 127.0.0.1 for any
// host name, by path and query, from Debian's word lists; players, scores and failed words are kept
// in memory. It sells nothing: the flags it keeps are the ones the client sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class WordServer
{
    static readonly Dictionary<string, string> wordFiles = new Dictionary<string, string>
    {
        ["en"] = "/usr/share/dict/american-english",
        ["de"] = "/usr/share/dict/ngerman",
        ["fr"] = "/usr/share/dict/french",
        ["it"] = "/usr/share/dict/italian",
        ["es"] = "/usr/share/dict/spanish",
        ["ru"] = "/usr/share/hunspell/ru_RU.dic",
    };
    static readonly ConcurrentDictionary<string, string[]> lists = new ConcurrentDictionary<string, string[]>();
    static readonly ConcurrentDictionary<string, string[]> players = new ConcurrentDictionary<string, string[]>();
    static readonly ConcurrentDictionary<string, string> scoreTable = new ConcurrentDictionary<string, string>();
    static readonly ConcurrentQueue<string> failedWords = new ConcurrentQueue<string>();
    static readonly Random random = new Random();
    static int lastPlayerId;

    public static void Main(string[] args)
    {
        int port = Start(args.Length > 0 ? int.Parse(args[0]) : 8088);
        Console.WriteLine("server stand-in listening on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving on a background thread and returns the port (0 picks a free one).</summary>
    public static int Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            if (requestLine.Length < 2) return;
            // Through a proxy the target is an absolute URL; asked directly it is a path.
            string target = requestLine[1].StartsWith("http", StringComparison.Ordinal) ? new Uri(requestLine[1]).PathAndQuery : requestLine[1];
            int q = target.IndexOf('?');
            string file = Path.GetFileName(q < 0 ? target : target.Substring(0, q));
            var query = new Dictionary<string, string>();
            foreach (string pair in (q < 0 ? string.Empty : target.Substring(q + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                query[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            string body;
            try { body = Answer(file, query); }
            catch (Exception e) { body = null; Console.WriteLine(file + ": " + e.Message); }
            string status = body == null ? "404 Not Found" : "200 OK";
            byte[] content = Encoding.UTF8.GetBytes(body ?? "error");
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(content);
        }
    }

    static string Get(Dictionary<string, string> query, string key) => query.TryGetValue(key, out string v) ? v : string.Empty;

    static int Number(Dictionary<string, string> query, string key) => int.TryParse(Get(query, key), out int n) ? n : 0;

    static string Answer(string file, Dictionary<string, string> query)
    {
        string action = Get(query, "action");
        string lang = Get(query, "lang");
        string answer, shown;
        switch (file)
        {
            case "dataManager.php":
                string word = Get(query, "word");
                if (action == "stages")
                    word = RandomMainWord(lang, Number(query, "length"), Number(query, "countmin"), Number(query, "countmax"));
                else if (action != "missing" && word == string.Empty)
                    word = RandomMainWord(lang, Number(query, "length"), 0, int.MaxValue);
                answer = WordList(word?.ToLowerInvariant(), lang, action == string.Empty ? Number(query, "count") : 0);
                string[] parts = WebUtility.UrlDecode(answer).Split("|||");
                shown = (action == string.Empty ? "level" : action) + " " + lang + ": " + parts[0] + ", " + (parts.Length - 2) + " words";
                break;
            case "nickController.php" when action == "get_data":
                answer = players.TryGetValue(Get(query, "device"), out string[] p) ? "ok|" + string.Join("|", p) : "error";
                shown = action + ": " + answer;
                break;
            case "nickController.php" when action == "store_nick":
                string device = Get(query, "device");
                string id = players.TryGetValue(device, out string[] known) ? known[0] : Interlocked.Increment(ref lastPlayerId).ToString();
                players[device] = new[] { id, Get(query, "nick"), Get(query, "gender").Length > 0 ? Get(query, "gender").Substring(0, 1) : string.Empty, Get(query, "adfree") == "1" ? "1" : "0", Get(query, "words") == "1" ? "1" : "0" };
                answer = id;
                shown = action + ": " + answer;
                break;
            case "scoreController.php" when action == "update_stages" || action == "update_timed":
                string scores = string.Join("&", query.Where(kv => kv.Key.Contains("_")).Select(kv => kv.Key + "=" + kv.Value));
                scoreTable[action + " " + Get(query, "device")] = scores;
                answer = "ok";
                shown = action + ": ok " + scores;
                break;
            case "failWords.php":
                foreach (string w in Get(query, "word").Split('|', StringSplitOptions.RemoveEmptyEntries)) failedWords.Enqueue(lang + ":" + w);
                answer = "ok";
                shown = action + ": ok " + Get(query, "word");
                break;
            default:
                Console.WriteLine("unknown request: " + file + " " + action);
                return null;
        }
        Console.WriteLine(file + " " + shown);
        return answer;
    }

    /// <summary>The words of the language's list: 3 to 16 letters and nothing else, lower-cased.</summary>
    public static string[] Words(string lang) => lists.GetOrAdd(wordFiles.ContainsKey(lang) ? lang : "en", l =>
        File.ReadLines(wordFiles[l])
            .Skip(l == "ru" ? 1 : 0)
            .Select(line => l == "ru" ? line.Split('/')[0] : line)
            .Where(w => w.Length >= 3 && w.Length <= 16 && w.All(char.IsLetter) && (l == "de" || !char.IsUpper(w[0])))
            .Select(w => w.ToLowerInvariant())
            .Distinct()
            .ToArray());

    /// <summary>A word fits a set of letters when its letters are a sub-multiset of them.</summary>
    public static bool Fits(string word, string letters)
    {
        var left = new Dictionary<char, int>();
        foreach (char c in letters) left[c] = left.GetValueOrDefault(c) + 1;
        foreach (char c in word)
            if (left.GetValueOrDefault(c) == 0) return false;
            else left[c]--;
        return true;
    }

    public static List<string> Fitting(string letters, string lang) => Words(lang).Where(w => Fits(w, letters)).ToList();

    static string WordList(string main, string lang, int count)
    {
        if (main == null) return string.Empty;
        IEnumerable<string> words = Fitting(main.ToLowerInvariant(), lang);
        if (count > 0) words = words.Take(count);
        return WebUtility.UrlEncode(main + "|||" + string.Concat(words.Select(w => w + "|||")));
    }

    static string RandomMainWord(string lang, int length, int countMin, int countMax)
    {
        string[] candidates = Words(lang).Where(w => w.Length == (length > 0 ? length : 16)).OrderBy(_ => random.Next()).ToArray();
        return candidates.FirstOrDefault(w => Fitting(w, lang).Count is int n && n >= countMin && n <= countMax);
    }
}
