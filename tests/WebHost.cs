// Test host: serves a temp copy of the real web root in process (ApplicationHost + a worker
// request that carries cookies, Referer, User-Agent and POST bodies), and reaches the database
// and the mail sink that run.sh starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Carries one response back to the test side. Being serializable and not a MarshalByRefObject,
    /// it is serialized across the domain boundary rather than used through a proxy.
    /// </summary>
    [Serializable]
    public class Reply
    {
        /// <summary>
        /// Stays 200 unless the worker's SendStatus reports another code.
        /// </summary>
        public int Status = 200;
        /// <summary>
        /// Stays empty when the response sends no Location header; otherwise it holds the last one
        /// sent.
        /// </summary>
        public string Location = "";
        public string ContentType = "";
        /// <summary>
        /// Every Set-Cookie header in the order sent. Client applies them in this order, so a later
        /// one for the same name wins.
        /// </summary>
        public List<string> SetCookies = new List<string>();
        public byte[] Body = new byte[0];
        /// <summary>
        /// Always decodes as UTF-8, whatever charset ContentType names.
        /// </summary>
        public string Text { get { return Encoding.UTF8.GetString(Body); } }
    }

    /// <summary>Lives in the web application's domain.</summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// A static in the host's domain, written by VerifyModule after each handler. It keeps its
        /// old value when a request leaves no code in session, so it can be stale.
        /// </summary>
        public static string LastVerify = "";

        /// <summary>
        /// A null lease never expires, so the proxy held in Site.Host stays usable for the whole
        /// run.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        /// <summary>Tests begin behind the trial check: WEBSITES[1] from mnconn, as SetConnstr would.</summary>
        public void Open(bool open)
        {
            QHDEDUMYSQL.WEBSITES[1] = open ? System.Configuration.ConfigurationManager.AppSettings["mnconn"] : null;
        }

        /// <summary>
        /// Must be called through the proxy. Reading Host.LastVerify from the test domain would see
        /// that domain's own, never-written copy of the static.
        /// </summary>
        public string Captcha() { return LastVerify; }

        public Reply Process(string page, string query, string method, byte[] body, string contentType, string cookie, string referer)
        {
            var wr = new Worker(page, query, method, body, contentType, cookie, referer);
            // ProcessRequest can finish on another thread, so the reply is only complete once
            // EndOfRequest sets Done. The wait lasts at most 60 seconds.
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne(TimeSpan.FromSeconds(60));
            // The body is copied only after the wait, so output written late in the request is
            // included.
            wr.Reply.Body = wr.Output.ToArray();
            return wr.Reply;
        }
    }

    /// <summary>Copies the captcha text out of the session (registered in the test copy's web.config only).</summary>
    public class VerifyModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            // Runs after the page handler, while session state is still attached to the context.
            app.PostRequestHandlerExecute += (s, e) =>
            {
                var session = HttpContext.Current.Session;
                // Copies only when the key is present; otherwise the previous code stays.
                if (session != null && session["qyytxverify"] != null) Host.LastVerify = Convert.ToString(session["qyytxverify"]);
            };
        }
        public void Dispose() { }
    }

    class Worker : SimpleWorkerRequest
    {
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly MemoryStream Output = new MemoryStream();
        public readonly Reply Reply = new Reply();
        readonly string method, contentType, cookie, referer;
        readonly byte[] body;

        /// <summary>
        /// The base writer is TextWriter.Null because all output is captured through the overrides
        /// below.
        /// </summary>
        public Worker(string page, string query, string method, byte[] body, string contentType, string cookie, string referer)
            : base(page, query, TextWriter.Null)
        {
            // A null body becomes empty, so the length checks below work for GET requests.
            this.method = method; this.body = body ?? new byte[0]; this.contentType = contentType;
            this.cookie = cookie; this.referer = referer;
        }

        public override string GetHttpVerbName() { return method; }
        public override string GetServerName() { return "localhost"; }
        public override string GetKnownRequestHeader(int index)
        {
            switch (index)
            {
                case HeaderCookie: return cookie;
                case HeaderReferer: return referer;
                case HeaderUserAgent: return "Mozilla/5.0 (X11; Linux x86_64) tests";
                case HeaderHost: return "localhost";
                // Content-Type and Content-Length are sent only with a non-empty body, so a GET
                // carries neither.
                case HeaderContentType: return body.Length > 0 ? contentType : null;
                case HeaderContentLength: return body.Length > 0 ? body.Length.ToString() : null;
            }
            // Any other header falls back to SimpleWorkerRequest.
            return base.GetKnownRequestHeader(index);
        }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override int GetTotalEntityBodyLength() { return body.Length; }
        /// <summary>
        /// The whole body counts as preloaded, so ASP.NET never needs ReadEntityBody, which returns
        /// nothing.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
        /// <summary>
        /// Maps the header index to its name so Header can match by name alone.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { Header(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { Header(name, value); }
        /// <summary>
        /// Matches names case-insensitively and drops every header other than these three.
        /// </summary>
        void Header(string name, string value)
        {
            if (name.Equals("Location", StringComparison.OrdinalIgnoreCase)) Reply.Location = value;
            if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) Reply.SetCookies.Add(value);
            if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) Reply.ContentType = value;
        }
        /// <summary>
        /// Appends each chunk, so a response sent in several pieces arrives whole.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void EndOfRequest() { Done.Set(); }
    }

    /// <summary>A browser: keeps cookies, sends a Referer from this site.</summary>
    public class Client
    {
        /// <summary>
        /// Cookie name to value, sent back on every request this client makes.
        /// </summary>
        public readonly Dictionary<string, string> Cookies = new Dictionary<string, string>();

        public Reply Request(string page, string query = "", string method = "GET", byte[] body = null, string contentType = null, string referer = "http://localhost/index.aspx")
        {
            // For {a=1, b=2} this gives "a=1; b=2". An empty jar gives null below, so no Cookie
            // header is sent.
            string cookie = string.Join("; ", Cookies.Select(c => c.Key + "=" + c.Value));
            Reply r = Site.Host.Process(page, query, method, body, contentType, cookie == "" ? null : cookie, referer);
            foreach (string set in r.SetCookies)
            {
                // Only the part before the first ';' counts. Attributes such as path are ignored.
                string pair = set.Split(';')[0];
                // The split is at the first '=', so "sid=ab=c; path=/" yields name "sid" and value
                // "ab=c".
                int eq = pair.IndexOf('=');
                string name = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1);
                // An empty value removes the cookie, treating it as a deletion.
                if (value == "") Cookies.Remove(name); else Cookies[name] = value;
            }
            return r;
        }

        public Reply Get(string page, string query = "") { return Request(page, query); }

        /// <summary>An act of beduajax.aspx, encrypted as the pages write it.</summary>
        public string Ajax(string act, string query = "")
        {
            // Only the act is passed through EncryptStr. The extra query is appended as given, so
            // callers must escape it.
            return Request("beduajax.aspx", "act=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(act) + (query == "" ? "" : "&" + query)).Text;
        }

        /// <summary>Posts the page's form back, with its hidden state from a GET and the given button pressed.</summary>
        public Reply PostBack(string page, string query, string button)
        {
            // The button is sent with the dummy value x. Only its name matters for the postback.
            string body = button + "=x";
            // The GET also refreshes cookies before the POST. The pattern only finds hidden inputs
            // whose name starts with two underscores and whose attributes appear in exactly this
            // order. Each value is HTML-decoded and then percent-encoded.
            foreach (Match m in Regex.Matches(Get(page, query).Text, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                body += "&" + m.Groups[1].Value + "=" + Uri.EscapeDataString(HttpUtility.HtmlDecode(m.Groups[2].Value));
            // The Referer is the page itself, as a browser posting its own form would send.
            return Request(page, query, "POST", Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded", "http://localhost/" + page);
        }

        /// <summary>Loads the captcha image and answers the code the session holds.</summary>
        public string Captcha()
        {
            // Loading the image page makes the server put a fresh code in session, which
            // VerifyModule then copies.
            Get("Zverify.aspx");
            return Site.Host.Captcha();
        }

        public string Login(string gh, string pw, bool auto = false)
        {
            string code = Captcha();
            // The captcha is fetched first because the login act is checked against the code in
            // this client's session. The user name and password are escaped; the code is sent as
            // returned.
            return Ajax("checklogin", "fvyhgh=" + Uri.EscapeDataString(gh) + "&fvyhmm=" + Uri.EscapeDataString(pw) + "&tyzm=" + code + "&auto=" + (auto ? "true" : "false"));
        }
    }

    /// <summary>The web root copy, its host and a fresh database, made once a run.</summary>
    public static class Site
    {
        public static readonly string Repo, Root;
        public static readonly Host Host;
        public static readonly string Conn;

        static Site()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "site.csproj"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            Repo = dir;
            string web = Path.Combine(Repo, "src");
            // The process id keeps concurrent runs from sharing one copy.
            Root = Path.Combine(Path.GetTempPath(), "site-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Copy(web, Root);
            // The test assembly goes into bin so the host domain can load Host and the
            // "Tests.VerifyModule, tests" type by name.
            File.Copy(typeof(Host).Assembly.Location, Path.Combine(Root, "bin", "tests.dll"), true);
            string config = File.ReadAllText(Path.Combine(Root, "web.config"));
            // Every "<system.web>" in the file gets the module registration inserted after it.
            config = config.Replace("<system.web>", "<system.web>\n    <httpModules><add name=\"verify\" type=\"Tests.VerifyModule, tests\" /></httpModules>");

            // mnconn is '|'-separated. Fields 1 to 3 are used as server, user and password, and
            // field 4 as the database name.
            string mnconn = Regex.Match(config, "key=\"mnconn\" value=\"([^\"]*)\"").Groups[1].Value;
            string[] c = mnconn.Split('|');
            string db = Environment.GetEnvironmentVariable("TEST_DB");
            if (!string.IsNullOrEmpty(db))
            {
                // With mnconn "a|h|u|p|d|e" and TEST_DB=t, the config gets "a|h|u|p|t|e", and c[4]
                // is set to match.
                config = config.Replace(mnconn, string.Join("|", c.Take(4)) + "|" + db + "|" + c[5]);
                c[4] = db;
            }
            File.WriteAllText(Path.Combine(Root, "web.config"), config);
            // No database is named yet, since it may not exist until the command below runs.
            Conn = string.Format("server={0};port=3306;user id={1};password={2};", c[1], c[2], c[3]);
            using (var conn = new MySqlConnection(Conn))
            {
                conn.Open();
                // The database is dropped and recreated, so every run starts empty.
                new MySqlCommand("DROP DATABASE IF EXISTS " + c[4] + "; CREATE DATABASE " + c[4] + " DEFAULT CHARSET utf8; USE " + c[4] + ";", conn).ExecuteNonQuery();
                // The whole schema runs as one command on the connection where USE selected the
                // new database.
                new MySqlCommand(File.ReadAllText(Path.Combine(Repo, "sql", "schema.sql")), conn).ExecuteNonQuery();
            }
            Conn += "database=" + c[4] + ";";

            // This must follow the web.config write, because the application reads its config when
            // it starts in the new domain.
            Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Root);
            Host.Open(true);
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            // Recurses into subfolders but skips obj and node_modules at any depth; existing files
            // are overwritten.
            foreach (string d in Directory.GetDirectories(from))
                if (Path.GetFileName(d) != "obj" && Path.GetFileName(d) != "node_modules") Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(Conn))
            {
                conn.Open();
                var cmd = new MySqlCommand(sql, conn);
                // Values bind by position as @p0, @p1 and so on, so the SQL must use those names.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        public static int Exec(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(Conn))
            {
                conn.Open();
                var cmd = new MySqlCommand(sql, conn);
                // Each call opens its own connection and binds values the same way as Scalar.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The newest mail to an address in the sink's maildir, its text parts decoded.</summary>
        public static string Mail(string to)
        {
            string box = Path.Combine(Repo, ".run", "maildir", "new");
            // Polls up to 50 times, 100 ms apart, which is about five seconds, for the mail to
            // land.
            for (int i = 0; i < 50; i++)
            {
                if (Directory.Exists(box))
                {
                    // Newest first by last write time, so the first match is the latest mail.
                    var files = new DirectoryInfo(box).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc);
                    foreach (var f in files)
                    {
                        string raw = File.ReadAllText(f.FullName);
                        // The address may appear anywhere in the raw text, headers included, and
                        // case is ignored.
                        if (raw.IndexOf(to, StringComparison.OrdinalIgnoreCase) >= 0) return Decode(raw);
                    }
                }
                Thread.Sleep(100);
            }
            // Returns null when nothing matches within the polling window.
            return null;
        }

        static string Decode(string raw)
        {
            // Decoded parts are appended after the raw text, so the result contains both.
            var text = new StringBuilder(raw);
            // Captures the base64 body after a part's header lines and the blank line that ends
            // them.
            foreach (Match m in Regex.Matches(raw, "Content-Transfer-Encoding: base64\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n([A-Za-z0-9+/=\\r\\n]+)"))
            {
                try { text.Append(Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r", "").Replace("\n", "")))); }
                catch (FormatException) { }
            }
            // Captures a quoted-printable body up to the next boundary line or the end of the
            // text.
            foreach (Match m in Regex.Matches(raw, "Content-Transfer-Encoding: quoted-printable\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n([\\s\\S]*?)(?:\\r?\\n--|$)"))
            {
                // Removes soft line breaks, i.e. '=' at a line end, before decoding.
                string qp = Regex.Replace(m.Groups[1].Value, "=\\r?\\n", "");
                var bytes = new List<byte>();
                for (int i = 0; i < qp.Length; i++)
                {
                    // "caf=C3=A9" gives bytes 63 61 66 C3 A9, which decode to "café". Other
                    // characters are UTF-8-encoded as they stand.
                    if (qp[i] == '=' && i + 2 < qp.Length && Uri.IsHexDigit(qp[i + 1]) && Uri.IsHexDigit(qp[i + 2])) { bytes.Add(Convert.ToByte(qp.Substring(i + 1, 2), 16)); i += 2; }
                    else bytes.AddRange(Encoding.UTF8.GetBytes(qp[i].ToString()));
                }
                text.Append(Encoding.UTF8.GetString(bytes.ToArray()));
            }
            // HTML entities are decoded across the whole combined text.
            return HttpUtility.HtmlDecode(text.ToString());
        }
    }
}
