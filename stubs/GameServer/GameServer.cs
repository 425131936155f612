// Plain stand-in of the game server and the push service (the real ones are outside servers):
// answers from the data files beside it; for local runs and tests only.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class GameServer
{
    // The server's own clock; a test may move it to another day.
    public Func<DateTimeOffset> Clock = () => DateTimeOffset.Now;

    // Every request seen: (code, body). The push service is recorded under the code "push".
    // Lock on the list itself when reading it while the server runs.
    public List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();

    static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly byte[] BlankPng = MakePng(4, 4);

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> replies = new Dictionary<string, string>();
    string gamePath;
    string pushPath;

    // gameUrl like "http://127.0.0.1:5081/api/game/" (the game appends the code), pushUrl like
    // "http://127.0.0.1:5081/push/data". Both may share a port. Listens on the root of each host:port.
    public static GameServer Start(string gameUrl, string pushUrl)
    {
        Uri game = new Uri(gameUrl);
        Uri push = new Uri(pushUrl);
        GameServer server = new GameServer { gamePath = game.AbsolutePath.TrimEnd('/') + "/", pushPath = push.AbsolutePath };
        foreach (string root in new[] { game.GetLeftPart(UriPartial.Authority) + "/", push.GetLeftPart(UriPartial.Authority) + "/" }.Distinct())
        {
            server.listener.Prefixes.Add(root);
        }
        server.listener.Start();
        new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    // The next reply to this code is the given text; null means no answer (HTTP 500). Used once.
    public void SetReply(string code, string reply)
    {
        lock (replies)
        {
            replies[code] = reply;
        }
    }

    // Takes requests on its own thread and answers each on the thread pool, so a caller may block
    // synchronously on another thread while waiting for the answer.
    void Loop()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }
        catch (Exception)
        {
            // the listener was stopped
        }
    }

    void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string code = path == pushPath ? "push" : path.StartsWith(gamePath) && path.Length > gamePath.Length ? path.Substring(gamePath.Length) : null;
        HttpListenerResponse response = context.Response;
        byte[] bytes;
        try
        {
            if (context.Request.HttpMethod == "GET" && path.StartsWith("/img/"))
            {
                response.ContentType = "image/png";
                bytes = BlankPng;
            }
            else if (code == null)
            {
                response.StatusCode = 404;
                bytes = Encoding.UTF8.GetBytes("not found");
            }
            else
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply = Answer(code, body, context.Request.Url.GetLeftPart(UriPartial.Authority));
                response.StatusCode = reply == null ? 500 : 200;
                response.ContentType = "application/json; charset=utf-8";
                bytes = Encoding.UTF8.GetBytes(reply ?? "no answer");
            }
        }
        catch (Exception e)
        {
            response.StatusCode = 500;
            bytes = Encoding.UTF8.GetBytes(e.Message);
        }
        try
        {
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
        catch (Exception)
        {
            // the client has gone
        }
    }

    // Records the request, then gives the reply set by SetReply if any, else the normal answer.
    string Answer(string code, string body, string host)
    {
        lock (Requests)
        {
            Requests.Add(new KeyValuePair<string, string>(code, body));
        }
        lock (replies)
        {
            if (replies.Remove(code, out string canned))
            {
                return canned;
            }
        }
        switch (code)
        {
            case "gameSetting":
                JsonObject data = new JsonObject
                {
                    ["timestemp"] = Clock().ToUnixTimeMilliseconds(),
                    ["game_setting"] = ReadData("gameSetting.json", host)
                };
                return Reply(0, "", data);
            case "userInvite":
            case "userInfo":
            case "push":
                return Reply(0, "", ReadData(code + ".json", host));
            case "userCash":
            case "gameCash":
                string wrong = CheckCash(body);
                return wrong == null ? Reply(0, "ok", new JsonObject()) : Reply(-1, wrong, new JsonObject());
            default:
                return Reply(-1, "unknown", null);
        }
    }

    // What is wrong with a cash request, or null when it may pass.
    static string CheckCash(string body)
    {
        JsonObject request = null;
        try
        {
            request = JsonNode.Parse(body) as JsonObject;
        }
        catch (JsonException)
        {
        }
        if (request == null)
        {
            return "body is not a JSON object";
        }
        string openid = request["openid"] is JsonValue o && o.TryGetValue(out string s) ? s : "";
        double amount = request["amount"] is JsonValue a && a.TryGetValue(out double d) ? d : 0;
        string sign = request["sign"] is JsonValue g && g.TryGetValue(out string t) ? t : "";
        return openid == "" ? "openid is missing" : amount <= 0 ? "amount must be above 0" : sign.Length != 32 ? "sign must be 32 characters" : null;
    }

    static string Reply(int code, string msg, JsonNode data)
    {
        JsonObject reply = new JsonObject { ["code"] = code, ["msg"] = msg };
        if (data != null)
        {
            reply["data"] = data;
        }
        return reply.ToJsonString(JsonOut);
    }

    // The data file, read at each request; a string value starting with "/" (an image path) becomes
    // a URL on this server.
    JsonNode ReadData(string file, string host)
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file));
        return JsonNode.Parse(text.Replace("\"/", "\"" + host + "/"));
    }

    // A white RGBA PNG: signature, IHDR, IDAT (zlib of filter byte 0 plus the pixels per row), IEND.
    static byte[] MakePng(int width, int height)
    {
        MemoryStream pixels = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            byte[] row = new byte[1 + width * 4];
            Array.Fill(row, (byte)0xFF, 1, width * 4);
            for (int y = 0; y < height; y++)
            {
                zlib.Write(row, 0, row.Length);
            }
        }
        byte[] header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8; // bit depth
        header[9] = 6; // colour type RGBA
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] bytes = new byte[12 + data.Length];
        BinaryPrimitives.WriteInt32BigEndian(bytes, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
        data.CopyTo(bytes, 8);
        BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(8 + data.Length), Crc32(bytes, 4, 4 + data.Length));
        png.Write(bytes);
    }

    static uint Crc32(byte[] bytes, int start, int count)
    {
        uint crc = 0xFFFFFFFF;
        for (int i = start; i < start + count; i++)
        {
            crc ^= bytes[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
        }
        return ~crc;
    }
}
