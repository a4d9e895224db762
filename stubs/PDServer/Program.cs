// Stand-in for the PD server, the cloud file service that AD_Tool's PDClient talks to over HTTPS.
// A small HTTP server on 127.0.0.1 that keeps one corporation's users, groups, members and files
// in memory, seeded from a JSON file, and answers every API that PDClient calls from that state.
//
//   mono PDServerStub.exe PORT seed.json
//
// seed.json: {"corpId", "adminId", "password", "home", "policy": {...},
//             "users": [{"userId", "mail", "familyName", "firstName", "role", "statusLock"}],
//             "groups": [{"name", "members": [["3", "userId"], ["10", "group"]]}],
//             "files": [{"name", "text"}]}    (files lie in the admin's home folder)
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace PDServerStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: PDServerStub.exe PORT seed.json");
                Environment.Exit(2);
            }
            var server = new PDServer(int.Parse(args[0]), File.ReadAllText(args[1]));
            server.Start();
            Console.WriteLine("PD server stand-in on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class PDServer
    {
        static readonly Encoding ShiftJis = Encoding.GetEncoding("shift_jis");

        const int SessionExpired = 31, LoginFailed = 10, NoSuchFile = 50, BadImportRow = 201,
            NoUsers = 135, NoGroups = 136;

        static readonly Dictionary<int, string> Messages = new Dictionary<int, string>
        {
            { LoginFailed, "E010 ログインに失敗しました。" },
            { SessionExpired, "E031 セッションの有効期限が切れました。" },
            { NoSuchFile, "E050 ファイルが存在しません。" },
            { NoUsers, "E135 エクスポートするユーザが存在しません。" },
            { NoGroups, "E136 エクスポートするグループが存在しません。" },
            { BadImportRow, "E201 インポートできない行があります。{0}" },
            { 999, "E999 しばらくしてから再度実行してください。" },
        };

        // A user is kept as the 37 columns of an import row (PDUser.ToString's layout).
        static readonly string[] DefaultUser = {
            "12", "", "", "", "", "", "", "", "3", "0", "0", "ja", "0", "0", "MB", "0", "0", "1", "0", "0",
            "1", "1", "1", "0", "1", "1", "1", "1", "2", "", "", "1", "1", "0", "0", "0", "0" };
        const int UserId = 1, Password = 2, FamilyName = 3, FirstName = 4, Mail = 7, Role = 8, Status = 10;

        class Group
        {
            public string memo = "", publish = "0";
            public List<string[]> members = new List<string[]>();
        }

        class StoredFile
        {
            public byte[] data;
            public DateTime mtime;
        }

        readonly HttpListener listener = new HttpListener();
        readonly object state = new object();
        readonly string corpId, adminId, password, home;
        readonly JObject policy;
        readonly Dictionary<string, string[]> users = new Dictionary<string, string[]>();
        readonly Dictionary<string, Group> groups = new Dictionary<string, Group>();
        readonly Dictionary<string, StoredFile> files = new Dictionary<string, StoredFile>();
        readonly HashSet<string> sessions = new HashSet<string>();
        readonly Dictionary<string, Func<HttpListenerContext, object>> tokens = new Dictionary<string, Func<HttpListenerContext, object>>();
        readonly Dictionary<string, int> progress = new Dictionary<string, int>();

        public string Url { get; }

        public PDServer(int port, string seedJson)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            var seed = JObject.Parse(seedJson);
            corpId = (string)seed["corpId"];
            adminId = (string)seed["adminId"];
            password = (string)seed["password"];
            home = (string)seed["home"] ?? "/" + adminId;
            policy = (JObject)seed["policy"] ?? new JObject();
            foreach (var u in seed["users"] ?? new JArray())
            {
                var row = (string[])DefaultUser.Clone();
                row[UserId] = (string)u["userId"];
                row[Mail] = (string)u["mail"] ?? "";
                row[FamilyName] = (string)u["familyName"] ?? "";
                row[FirstName] = (string)u["firstName"] ?? "";
                row[Role] = (string)u["role"] ?? "3";
                row[Status] = (string)u["statusLock"] ?? "0";
                users[row[UserId]] = row;
            }
            foreach (var g in seed["groups"] ?? new JArray())
            {
                groups[(string)g["name"]] = new Group { members = (g["members"] ?? new JArray()).Select(m => m.ToObject<string[]>()).ToList() };
            }
            foreach (var f in seed["files"] ?? new JArray())
            {
                files[home + "/" + (string)f["name"]] = new StoredFile { data = Encoding.UTF8.GetBytes((string)f["text"]), mtime = DateTime.UtcNow };
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        /// <summary>Ends every session, as the service does when they time out.</summary>
        public void ExpireSessions()
        {
            lock (state) sessions.Clear();
        }

        public string[] GetUser(string userId) { lock (state) return users.TryGetValue(userId, out var u) ? (string[])u.Clone() : null; }

        public IEnumerable<string[]> GetMembers(string group) { lock (state) return groups.TryGetValue(group, out var g) ? g.members.ToList() : null; }

        public byte[] GetFile(string name) { lock (state) return files.TryGetValue(home + "/" + name, out var f) ? f.data : null; }

        public void RemoveUser(string userId) { lock (state) users.Remove(userId); }

        public void RemoveGroup(string name) { lock (state) groups.Remove(name); }

        class ApiError : Exception
        {
            public readonly int code;
            public readonly string[] args;
            public ApiError(int code, params string[] args) { this.code = code; this.args = args; }
        }

        void Handle(HttpListenerContext context)
        {
            object reply;
            try
            {
                var api = context.Request.Url.AbsolutePath.Substring("/api/".Length);
                var form = ReadForm(context.Request);
                lock (state)
                {
                    reply = Answer(api, form, context);
                }
            }
            catch (ApiError e)
            {
                reply = new JObject { ["error"] = new JObject { ["code"] = e.code, ["args"] = new JArray(e.args) } };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                reply = new JObject { ["error"] = new JObject { ["code"] = 999, ["args"] = new JArray() } };
            }
            var body = reply as byte[] ?? Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.ContentType = reply is byte[] ? "application/octet-stream" : "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            var form = new NameValueCollection(request.QueryString);
            if (request.ContentType != null && request.ContentType.StartsWith("application/x-www-form-urlencoded"))
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                }
            }
            return form;
        }

        static JObject Result(object value) => new JObject { ["result"] = JToken.FromObject(value) };

        string NewToken(Func<HttpListenerContext, object> action)
        {
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = action;
            return token;
        }

        object Answer(string api, NameValueCollection form, HttpListenerContext context)
        {
            switch (api)
            {
                case "getErrorMessages":
                    return Result(Messages.Select(m => new { code = m.Key, ja = m.Value }));
                case "getWarningMessages":
                    return Result(new object[0]);
                case "pretestLogin":
                    return Result(new { arrayid = "stub" });
                case "login":
                case "loginAdmin":
                    if (form["corpId"] != corpId || form["userId"] != adminId || form["password"] != password)
                        throw new ApiError(LoginFailed);
                    var session = Guid.NewGuid().ToString("N");
                    sessions.Add(session);
                    return Result(new { jsessionid = session });
            }

            if (!sessions.Contains(form["jsessionid"] ?? ""))
                throw new ApiError(SessionExpired);

            switch (api)
            {
                case "logout":
                    sessions.Remove(form["jsessionid"]);
                    return Result(true);
                case "viewCorporationConf":
                    return Result(policy);
                case "getHomeDirectory":
                    return Result(home);
                case "getEntries":
                    var dir = form["path"].TrimEnd('/') + "/";
                    return Result(files.Where(f => f.Key.StartsWith(dir) && f.Key.IndexOf('/', dir.Length) < 0)
                        .Select(f => new { name = f.Key.Substring(dir.Length), kind = 2, size = f.Value.data.Length,
                            mtime = (long)(f.Value.mtime - new DateTime(1970, 1, 1)).TotalMilliseconds }));
                case "pretestUploadFile":
                    var uploadPath = form["path"];
                    return Result(NewToken(c =>
                    {
                        files[uploadPath] = new StoredFile { data = UploadedFile(c.Request), mtime = DateTime.UtcNow };
                        return Result(true);
                    }));
                case "pretestDownloadFiles":
                    var path = JArray.Parse(form["pathes"])[0].ToString();
                    if (!files.ContainsKey(path)) throw new ApiError(NoSuchFile, path);
                    return Result(NewToken(c => files[path].data));
                case "exportUser":
                    if (users.Count == 0) throw new ApiError(NoUsers);
                    var userCsv = ExportUsers();
                    return Result(new { token = NewToken(c => userCsv) });
                case "exportGroup":
                    if (groups.Count == 0) throw new ApiError(NoGroups);
                    var groupCsv = ExportGroups();
                    return Result(new { token = NewToken(c => groupCsv) });
                case "uploadFile":
                case "downloadFiles":
                case "downloadExported":
                    if (!tokens.TryGetValue(form["token"] ?? "", out var action)) throw new ApiError(NoSuchFile);
                    tokens.Remove(form["token"]);
                    return action(context);
                case "importUserUpload":
                    return ImportUsers(ReadCsv(UploadedFile(context.Request)), form["forConfirm"] == "true", form["token"]);
                case "importGroupUpload":
                    return ImportGroups(ReadCsv(UploadedFile(context.Request)), form["token"]);
                case "getImportProgress":
                    var total = progress.TryGetValue(form["token"] ?? "", out var n) ? n : 0;
                    return Result(new { progress = total, total });
            }
            throw new ApiError(999);
        }

        byte[] ExportUsers()
        {
            var lines = new List<string> { Csv(Enumerable.Range(1, 36).Select(i => "col" + i)) };
            lines.AddRange(users.Values.Select(u => Csv(u.Take(36).Select((v, i) => i == 0 ? "12" : i == Password ? "" : v))));
            return ShiftJis.GetBytes(string.Join("\r\n", lines) + "\r\n");
        }

        byte[] ExportGroups()
        {
            var lines = new List<string> { Csv(new[] { "処理区分", "グループ名", "メモ", "コントラクタへの公開", "メンバ種別", "メンバ" }) };
            foreach (var g in groups)
            {
                lines.Add(Csv(new[] { "12", g.Key, g.Value.memo, g.Value.publish, "", "" }));
                lines.AddRange(g.Value.members.Select(m => Csv(new[] { "21", g.Key, "", "", m[0], m[1] })));
            }
            return ShiftJis.GetBytes(string.Join("\r\n", lines) + "\r\n");
        }

        static string Csv(IEnumerable<string> fields) => string.Join(",", fields.Select(f => "\"" + f.Replace("\"", "\"\"") + "\""));

        /// <summary>The file part of the multipart body that WebClient.UploadFile sends.</summary>
        static byte[] UploadedFile(HttpListenerRequest request)
        {
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            var boundary = Encoding.ASCII.GetBytes("\r\n--" + request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"'));
            var start = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), 0) + 4;
            var end = IndexOf(body, boundary, start);
            return body.Skip(start).Take(end - start).ToArray();
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            throw new ApiError(999);
        }

        /// <summary>The data rows of an import CSV (Shift_JIS, header first).</summary>
        static List<string[]> ReadCsv(byte[] data)
        {
            var rows = new List<string[]>();
            using (var parser = new TextFieldParser(new MemoryStream(data), ShiftJis) { TextFieldType = FieldType.Delimited })
            {
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                if (!parser.EndOfData) parser.ReadFields();
                while (!parser.EndOfData) rows.Add(parser.ReadFields());
            }
            return rows;
        }

        static JObject ImportFailure(int row, int succeeded, string reason) => Result(new JObject
        {
            ["resultOfImport"] = false,
            ["errorInfo"] = new JObject { ["code"] = BadImportRow, ["args"] = new JArray(row + "行目：" + reason) },
            ["failureNumber"] = row,
            ["numberOfSuccess"] = succeeded,
        });

        /// <summary>Why a user row can't go in, or null. Rows are checked against the users as they stand.</summary>
        static string CheckUser(string[] row, Dictionary<string, string[]> current)
        {
            if (row.Length <= Mail || row[UserId] == "") return "ユーザIDがありません。";
            switch (row[0])
            {
                case "11":
                    if (row[Mail] == "") return "メールアドレスがありません。";
                    return current.ContainsKey(row[UserId]) ? "既に存在するユーザです。：" + row[UserId] : null;
                case "12":
                    return current.ContainsKey(row[UserId]) ? null : "存在しないユーザです。：" + row[UserId];
            }
            return "不明な処理区分です。：" + row[0];
        }

        static void ApplyUser(string[] row, Dictionary<string, string[]> current)
        {
            var stored = (string[])row.Clone();
            if (row[0] == "12" && row[Password] == "") stored[Password] = current[row[UserId]][Password];
            current[row[UserId]] = stored;
        }

        /// <summary>The confirm upload checks every row and hands out a token; the upload with the token applies them.</summary>
        JObject ImportUsers(List<string[]> rows, bool forConfirm, string token)
        {
            var target = forConfirm ? users.ToDictionary(u => u.Key, u => u.Value) : users;
            for (int i = 0; i < rows.Count; i++)
            {
                var reason = CheckUser(rows[i], target);
                if (reason != null) return ImportFailure(i + 1, forConfirm ? 0 : i, reason);
                ApplyUser(rows[i], target);
            }
            if (forConfirm)
            {
                token = Guid.NewGuid().ToString("N");
                return Result(new { resultOfImport = true, token });
            }
            progress[token] = rows.Count;
            return Result(new { resultOfImport = true });
        }

        /// <summary>Group and member rows, applied in order up to the first bad one.</summary>
        JObject ImportGroups(List<string[]> rows, string token)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                var reason = ApplyGroupRow(rows[i]);
                if (reason != null) return ImportFailure(i + 1, i, reason);
            }
            progress[token] = rows.Count;
            return Result(new { resultOfImport = true });
        }

        string ApplyGroupRow(string[] row)
        {
            if (row.Length < 6 || row[1] == "") return "グループ名がありません。";
            groups.TryGetValue(row[1], out var group);
            var member = new[] { row[4], row[5] };
            switch (row[0])
            {
                case "11":
                    if (group != null) return "既に存在するグループです。：" + row[1];
                    groups[row[1]] = new Group { memo = row[2], publish = row[3] == "" ? "0" : row[3] };
                    return null;
                case "21":
                    if (group == null) return "存在しないグループです。：" + row[1];
                    if (!(member[0] == "3" ? users.ContainsKey(member[1]) : member[0] == "10" && groups.ContainsKey(member[1])))
                        return "存在しないメンバーです。：" + member[1];
                    if (!group.members.Any(m => m.SequenceEqual(member))) group.members.Add(member);
                    return null;
                case "23":
                    if (group == null || group.members.RemoveAll(m => m.SequenceEqual(member)) == 0)
                        return "メンバーではありません。：" + member[1];
                    return null;
            }
            return "不明な処理区分です。：" + row[0];
        }
    }
}
