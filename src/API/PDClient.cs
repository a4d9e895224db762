/*
 * Wraps a JSON-over-HTTP file-service API. Each call posts form values, or uploads or downloads a
 * file, to BaseURL plus an endpoint name, with common query parameters from DefaultGetParams.
 * Replies go through ParseResponse, which turns error and warning codes into exceptions using
 * message tables loaded in the constructor. Login must come first: PretestLogin stores arrayid and
 * the login call stores jsessionid, and later requests carry both. PostAPI, DownloadExported and
 * Import retry up to RETRY_MAX times on network errors; on messages starting with E031 they log in
 * again as admin with the stored credentials before retrying. Imports upload a CSV, then poll
 * getImportProgress until progress reaches total.
 */
using Codeplex.Data;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

using AD_Tool.Common;

namespace AD_Tool.API
{
    public class PDClient : IDisposable
    {
        /// <summary>
        /// Applied by ExClient to every request that doesn't use ImportClient.
        /// </summary>
        private const int TIMEOUT_MS = 18 * 1000 * 1000; // 5H
        /// <summary>
        /// Applied by ImportClient, which is used only for import uploads that already carry a
        /// token (300,000 ms); callers catch the WebException from this shorter wait and poll
        /// progress instead.
        /// </summary>
        private const int IMPORT_TIMEOUT_MS = 5 * 60 * 1000; // 5分
        /// <summary>
        /// Attempt count shared by PostAPI, DownloadExported and Import; after the tenth failed
        /// attempt the last recorded exception is thrown.
        /// </summary>
        private const int RETRY_MAX = 10;

        private Logger Log = LogManager.GetCurrentClassLogger();
        private string BaseURL = "";
        /// <summary>
        /// Routing value from pretestLogin; when non-empty, DefaultGetParams adds it to every query
        /// string.
        /// </summary>
        private string arrayid = "";
        /// <summary>
        /// Session id from login; empty means no session, which makes the export token getters
        /// return an empty token and Dispose skip logout.
        /// </summary>
        private string jsessionid = "";

        /// <summary>
        /// Credentials kept so that E031 handling can call LoginAdmin again without the caller.
        /// </summary>
        private string corpId = "";
        private string userId = "";
        private string password = "";

        /// <summary>
        /// Message templates keyed by integer code, filled in the constructor and used by
        /// ParseResponse and ParseImportResult to format server errors.
        /// </summary>
        Hashtable errorMessages = new Hashtable();
        Hashtable warningMessages = new Hashtable();

        public PDClient(string serverURL)
        {
            // Uri normalises a host-only address to end in a slash, so appending api/ yields the
            // API root; a path without a trailing slash would be joined directly to api/.
            var url = new Uri(serverURL);
            BaseURL = url + "api/";
            Log.Info("接続先：" + BaseURL);

            // Loaded before any login so that later error responses can be turned into readable
            // messages; either call throws ServerException if its table can't be fetched.
            errorMessages = GetErrorMessages();
            warningMessages = GetWarningMessages();
        }

        public bool Login(string corpId, string userId, string password)
        {
            // PretestLogin clears the old session and fetches arrayid first, so the login request
            // carries the fresh arrayid and no stale jsessionid. Credentials are stored only after
            // both calls return without throwing.
            PretestLogin(corpId);
            PostLogin(userId, password, corpId);
            this.corpId = corpId;
            this.userId = userId;
            this.password = password;
            return true;
        }

        /// <summary>
        /// Same sequence as Login but against loginAdmin; this is the method the E031 retry paths
        /// call.
        /// </summary>
        public bool LoginAdmin(string corpId, string userId, string password)
        {
            PretestLogin(corpId);
            PostLoginAdmin(userId, password, corpId);
            this.corpId = corpId;
            this.userId = userId;
            this.password = password;
            return true;
        }

        private bool PretestLogin(string corpId)
        {
            // Reset before the request so that DefaultGetParams adds no old arrayid and _PostAPI
            // sends no old session id.
            arrayid = "";
            jsessionid = "";

            var ps = new NameValueCollection();
            ps.Add("corpId", corpId);
            var res = PostAPI("pretestLogin", ps);
            if (res == null || !res.IsDefined("arrayid")) return false;
            arrayid = res.arrayid;
            Log.Debug("接続先：" + res.arrayid);
            return true;
        }

        private bool PostLogin(string userId, string password, string corpId)
        {
            var ps = new NameValueCollection();
            ps.Add("userId", userId);
            ps.Add("password", password);
            ps.Add("corpId", corpId);
            var res = PostAPI("login", ps);
            // Only a reply that defines jsessionid starts a session; otherwise jsessionid keeps
            // the empty value set by PretestLogin.
            if (res == null || !res.IsDefined("jsessionid")) return false;
            jsessionid = res.jsessionid;
            return true;
        }

        private bool PostLoginAdmin(string userId, string password, string corpId)
        {
            var ps = new NameValueCollection();
            ps.Add("userId", userId);
            ps.Add("password", password);
            ps.Add("corpId", corpId);
            var res = PostAPI("loginAdmin", ps);
            if (res == null || !res.IsDefined("jsessionid")) return false;
            jsessionid = res.jsessionid;
            return true;
        }

        public bool Logout()
        {
            // The parsed result value is cast directly to bool.
            return (bool)PostAPI("logout", new NameValueCollection());
        }

        public CorpPolicy GetCorporatePolicy()
        {
            var ps = new NameValueCollection();
            var response = PostAPI("viewCorporationConf", ps);
            return (response == null) ? null : new CorpPolicy(response);
        }

        public string GetHomeDirectory()
        {
            return PostAPI("getHomeDirectory", new NameValueCollection());
        }

        public IEnumerable<PDEntry> GetEntries(string path)
        {
            var ps = new NameValueCollection();
            ps.Add("path", path);
            var response = PostAPI("getEntries", ps);
            var res = new List<PDEntry>();
            // The result is enumerated as a JSON array, one PDEntry per element.
            foreach (var entry in response)
            {
                res.Add(new PDEntry(entry));
            }
            return res;
        }

        public bool ExistsEntry(string path)
        {
            // Lists the parent directory and compares names with ==, so the match is exact and
            // case-sensitive; for dir/a.txt it looks for an entry named a.txt in dir.
            var dirname = Path.GetDirectoryName(path);
            var filename = Path.GetFileName(path);
            return (GetEntries(dirname).Any(e => e.name == filename));
        }


        public string PretestUploadFile(string path, long size = -1, bool force = false)
        {
            var ps = new NameValueCollection();
            ps.Add("path", path);
            // A negative size, such as the default -1, leaves the size parameter out.
            if (size >= 0)
            {
                ps.Add("size", size.ToString());
            }
            // bool.ToString gives True or False, sent as is.
            ps.Add("force", force.ToString());
            return PostAPI("pretestUploadFile", ps);
        }

        public string UploadFile(string token, string filedata, bool autoRename = false)
        {
            var p = DefaultGetParams();
            // File transfers bypass _PostAPI, so the session id travels in the query string here
            // rather than in the form body.
            p.Add("jsessionid", jsessionid);
            p.Add("token", token);
            p.Add("autoRename", autoRename.ToString());

            var url = BaseURL + "uploadFile" + p.Params;
            var web = new ExClient();
            // WebClient.UploadFile posts filedata as a multipart file; the reply body is returned
            // as a raw UTF-8 string, not passed through ParseResponse.
            var resData = web.UploadFile(url, filedata);
            web.Dispose();
            return Encoding.UTF8.GetString(resData);
        }

        /// <summary>
        /// The returned client is still running, and the caller owns it and must dispose it.
        /// completed is attached before the transfer starts and receives its error, if any.
        /// </summary>
        public WebClient UploadFileAsync(string token, string filedata, bool autoRename, UploadFileCompletedEventHandler completed)
        {
            var p = DefaultGetParams();
            p.Add("jsessionid", jsessionid);
            p.Add("token", token);
            p.Add("autoRename", autoRename.ToString());

            var url = BaseURL + "uploadFile" + p.Params;
            var web = new ExClient();
            web.UploadFileCompleted += completed;
            web.UploadFileAsync(new Uri(url), filedata);
            return web;
        }

        public string PretestDownloadFile(string path)
        {
            var ps = new NameValueCollection();
            // The single path is wrapped in a JSON array string, so a.txt becomes ["a.txt"].
            ps.Add("pathes", "[\"" + path + "\"]");
            return PostAPI("pretestDownloadFiles", ps);
        }

        public bool DownloadFile(string token, string filedata)
        {
            var p = DefaultGetParams();
            p.Add("jsessionid", jsessionid);
            p.Add("token", token);

            var url = BaseURL + "downloadFiles" + p.Params;
            var web = new ExClient();
            // Writes the response body to the local file named by filedata; no JSON check is made
            // on it.
            web.DownloadFile(url, filedata);
            web.Dispose();
            return true;
        }

        /// <summary>
        /// The returned client is still running, and the caller owns it and must dispose it.
        /// completed is attached before the transfer starts and receives its error, if any.
        /// </summary>
        public WebClient DownloadFileAsync(string token, string filedata, System.ComponentModel.AsyncCompletedEventHandler completed)
        {
            var p = DefaultGetParams();
            p.Add("jsessionid", jsessionid);
            p.Add("token", token);

            var url = BaseURL + "downloadFiles" + p.Params;
            var web = new ExClient();
            web.DownloadFileCompleted += completed;
            web.DownloadFileAsync(new Uri(url), filedata);
            return web;
        }

        /// <summary>
        /// Retries _DownloadExported on WebException; on E031 logs in again as admin and retries;
        /// any other exception propagates at once.
        /// </summary>
        public bool DownloadExported(string path, string token)
        {
            var ex = new Exception("不明なエラー");
            for (int i = 0; i < RETRY_MAX; i++)
            {
                try
                {
                    return _DownloadExported(path, token);
                }
                catch (WebException e)
                {
                    ex = e;
                    Log.Warn(e.Message);
                }
                catch (Exception e)
                {
                    if (e.Message.StartsWith("E031"))
                    {
                        Log.Warn(e.Message);
                        // ex is not updated here, so if every attempt ends in E031 the final throw
                        // is the generic unknown-error exception.
                        LoginAdmin(corpId, userId, password);
                    }
                    else
                    {
                        throw e;
                    }
                }
                Thread.Sleep((i >= 60 && i % 60 == 0) ? 10000 : 1000);
            }
            throw ex;
        }
        public bool _DownloadExported(string path, string token)
        {
            // Measures the download for the debug timing log.
            var c = new TimeCounter();
            var p = DefaultGetParams();
            p.Add("token", token);
            p.Add("jsessionid", jsessionid);

            var url = BaseURL + "downloadExported" + p.Params;
            // using disposes the client even if the download throws.
            using (var web = new ExClient())
            {
                web.DownloadFile(url, path);
            }
            // A missing or zero-length file counts as a failed export.
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
            {
                throw new ServerException("エクスポートに失敗しました。");
            }
            CheckExportFile(path);
            Log.Debug("エクスポートCSV DL完了：" + c.Stop() + "ms");
            return true;
        }

        public void CheckExportFile(string path)
        {
            using (StreamReader reader = new StreamReader(path, Util.GetEncoding(path)))
            {
                // Only the first line is inspected: a CSV header fails JSON parsing and is
                // accepted, while a JSON line means the server sent a response instead of data.
                var line = reader.ReadLine();
                try
                {
                    DynamicJson.Parse(line);
                }
                catch (Exception)
                {
                    return; // ヘッダ行がJsonとしてパースできなかったらOK
                }
                // ParseResponse throws for error or warnings content and for a JSON line without
                // result; a line with result returns without exception.
                ParseResponse(line);
            }
        }

        private string GetExportUserToken()
        {
            // Without a session no request is made, and the empty token makes ExportUser throw.
            if (jsessionid == "") return "";

            var ps = new NameValueCollection();

            //インポートCSV36
            ps.Add("csvVersion", "36"); // 1009以下の場合はこのパラメータが無い
            // The reply's token is then passed to downloadExported.
            var response = PostAPI("exportUser", ps);
            if (response == null || !response.IsDefined("token"))
            {
                throw new ServerException("DLトークンが取得出ません。");
            }
            return response.token;
        }

        public bool ExportUser(string path)
        {
            var token = GetExportUserToken();
            if (token == "")
            {
                throw new ServerException("エクスポートトークンの取得に失敗しました。");
            }
            try
            {
                // Any failure, including one after all retries, is logged and replaced by a
                // ServerException naming the output path.
                return DownloadExported(path, token);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw new ServerException("エクスポートに失敗しました。outPath:" + path);
            }
        }

        private string GetExportGroupToken()
        {
            if (jsessionid == "") return "";

            var ps = new NameValueCollection();
            var response = PostAPI("exportGroup", ps);
            if (response == null || !response.IsDefined("token"))
            {
                throw new ServerException("DLトークンが取得出ません。");
            }
            return response.token;
        }

        public bool ExportGroup(string path)
        {
            // Same flow as ExportUser but with the token from exportGroup, which sends no
            // csvVersion.
            var token = GetExportGroupToken();
            if (token == "")
            {
                throw new ServerException("エクスポートトークンの取得に失敗しました。");
            }
            try
            {
                return DownloadExported(path, token);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw new ServerException("エクスポートに失敗しました。outPath:" + path);
            }
        }

        public string ImportUser(string csvPath)
        {
            return Import("importUserUpload", csvPath);
        }

        public string ImportGroup(string csvPath)
        {
            return Import("importGroupUpload", csvPath);
        }

        /// <summary>
        /// Only importUserUpload and importGroupUpload lead to work; each retry runs the whole
        /// upload-and-poll sequence again from the upload.
        /// </summary>
        public string Import(string api, string csvPath)
        {
            var ex = new Exception("不明なエラー");
            for (int i = 0; i < RETRY_MAX; i++)
            {
                try
                {
                    if ("importUserUpload" == api)
                    {
                        return _ImportUser(csvPath);
                    }
                    else if ("importGroupUpload" == api)
                    {
                        return _ImportGroup(csvPath);
                    }
                }
                catch (ImportException importEx)
                {
                    // ImportException, which carries failure and success counts, is rethrown at
                    // once without retry; its catch sits before the general one, which would
                    // otherwise take it.
                    throw importEx;
                }
                catch (WebException e)
                {
                    ex = e;
                    Log.Warn(e);
                }
                catch (Exception e)
                {
                    ex = e;
                    // E031 logs in again as admin and E999 is only logged, and both lead to
                    // another attempt; any other message stops the loop.
                    if (e.Message.StartsWith("E031"))
                    {
                        Log.Warn(e.Message);
                        LoginAdmin(corpId, userId, password);
                    }
                    else if (e.Message.StartsWith("E999"))
                    {
                        Log.Error(e.Message);
                    }
                    else
                    {
                        throw e;
                    }
                }
                Thread.Sleep((i >= 60 && i % 60 == 0) ? 10000 : 1000);
            }
            throw ex;
        }

        public string _ImportUser(string csvPath)
        {
            // First call: the empty token makes GetJsonAndUploadFile send forConfirm=true on the
            // long-timeout client; the reply's token identifies the import for the second call and
            // for polling.
            var importToken = ImportAndGetToken("importUserUpload", "", csvPath);
            if (importToken == "")
            {
                throw new ServerException("トークンが取得できませんでした。");
            }

            // Second call: same file with the token and forConfirm=false on ImportClient's
            // 5-minute timeout; a WebException such as that timeout is accepted and the loop below
            // checks the outcome.
            try
            {
                ImportAndGetToken("importUserUpload", importToken, csvPath);
            }
            catch (System.Net.WebException)
            {
                // timeout => OK
            }
            int i=0;
            // Polls until getImportProgress reports progress equal to total; ParseImportResult
            // inside it throws ImportException if errorInfo appears.
            while (GetImportProgress(importToken))
            {
                // Waits 1 s per poll, except when i is 60, 120, 180 and so on, where it waits 10
                // s; so the first 60 polls take about a minute.
                Thread.Sleep((i >= 60 && i % 60 == 0) ? 10000 : 1000);
                i++;
            }
            return importToken;
        }

        public string _ImportGroup(string csvPath)
        {
            // Group imports have no confirmation step: the token is made locally, sent with the
            // single upload, then used for polling.
            var importToken = Util.GenToken();
            try
            {
                ImportAndGetToken("importGroupUpload", importToken, csvPath);
            }
            catch (System.Net.WebException)
            {
                // wait, wait
            }
            int i = 0;
            while (GetImportProgress(importToken))
            {
                Thread.Sleep((i >= 60 && i % 60 == 0) ? 10000 : 1000);
                i++;
            }
            return importToken;
        }

        private string ImportAndGetToken(string api, string token, string csvPath)
        {
            var res = GetJsonAndUploadFile(api, token, csvPath);
            if (res == "")
            {
                throw new ServerException("トークン取得時のjson取得に失敗しました。");
            }
            // ParseResponse throws on error or warnings and ParseImportResult throws
            // ImportException on errorInfo; only after both is resultOfImport checked.
            dynamic result = ParseImportResult(ParseResponse(res), token);
            if (!result.resultOfImport)
            {
                throw new ServerException("インポートに失敗しました。");
            }

            // A missing token returns an empty string, which _ImportUser treats as failure.
            if (result.IsDefined("token"))
            {
                return result.token;
            }
            return "";
        }

        private dynamic ParseImportResult(dynamic result, string token)
        {
            // In DynamicJson a member called as a method tests whether that member is defined, so
            // this checks for errorInfo and then errorInfo.code without reading them.
            dynamic error = result.errorInfo();
            if (error && result.errorInfo.code())
            {
                Log.Error(result);
                var errorInfo = result.errorInfo;
                var failureNumber = (int)result.failureNumber;
                // numberOfSuccess defaults to 0 when absent; failureNumber is read without such a
                // check.
                var numberOfSuccess = result.numberOfSuccess() ? (int)result.numberOfSuccess : 0;
                var code = (int)errorInfo.code;
                var args = errorInfo.args;
                // The template for code is filled with args, so a template containing {0} with
                // args [3] gives that text with 3 in place of {0}. The last argument is true when
                // token is empty, that is, for the confirmation call.
                throw new ImportException(
                    string.Format(
                        errorMessages[code].ToString(),
                        ((IEnumerable)args).Cast<object>().ToArray()
                    ),
                    failureNumber,
                    numberOfSuccess,
                    token == ""
                );
            }
            return result;
        }

        private string GetJsonAndUploadFile(string api, string token, string path)
        {
            // An empty token marks the first, confirming upload.
            var forConfirm = (token == "") ? "true" : "false";

            var p = DefaultGetParams();
            if ("importUserUpload" == api)
            {
                // Only user imports send confirmMail=0 and forConfirm; group imports get neither.
                p.Add("confirmMail", 0);
                p.Add("forConfirm", forConfirm);
            }
            p.Add("jsessionid", jsessionid);

            if (token != "")
            {
                p.Add("token", token);
            }


            var url = BaseURL + api + p.Params;
            WebClient web = new ImportClient();
            // Token-less uploads swap to ExClient's 5-hour timeout; uploads with a token keep
            // ImportClient's 5-minute one.
            if (token == "") { web.Dispose(); web = new ExClient(); }
            var resData = web.UploadFile(url, path);
            web.Dispose();
            return Encoding.UTF8.GetString(resData);
        }

        public bool GetImportProgress(string token)
        {
            // No token means nothing to wait for, so polling ends at once.
            if (token == "") return false;
            var ps = new NameValueCollection();
            ps.Add("token", token);
            dynamic res = ParseImportResult(PostAPI("getImportProgress", ps), token);
            var progress = res.progress;
            var total = res.total;
            // Returns true while work remains: progress 40 of total 100 keeps polling, 100 of 100
            // stops it.
            return (progress != total);
        }

        private Hashtable GetErrorMessages()
        {
            var res = PostAPI("getErrorMessages", new NameValueCollection());
            if (res == null) {
                throw new ServerException("エラーメッセージの取得に失敗しました。");
            }
            var errors = new Hashtable();
            foreach (var e in res)
            {
                // Each entry maps its integer code to its ja text; a repeated code overwrites the
                // earlier text.
                errors[(int)e.code] = e.ja;
            }
            return errors;
        }

        private Hashtable GetWarningMessages()
        {
            var res = PostAPI("getWarningMessages", new NameValueCollection());
            if (res == null)
            {
                throw new ServerException("警告メッセージの取得に失敗しました。");
            }
            var warnings = new Hashtable();
            foreach (var e in res)
            {
                warnings[(int)e.code] = e.ja;
            }
            return warnings;
        }

        private dynamic ParseResponse(string response)
        {
            if (response == null)
            {
                throw new ServerException("サーバからレスポンスが返されませんでした。");
            }
            try
            {
                dynamic result = DynamicJson.Parse(response);
                // error is checked before warnings; both raise ServerException with the code and
                // the formatted template, so a reply with warnings is never returned.
                if (result.IsDefined("error"))
                {
                    var code = (int)result["error"]["code"];
                    var args = result["error"]["args"];
                    throw new ServerException(
                        code,
                        string.Format(
                            errorMessages[code].ToString(),
                            ((IEnumerable)args).Cast<object>().ToArray()
                        )
                    );
                }
                if (result.IsDefined("warnings"))
                {
                    var code = (int)result["warnings"]["code"];
                    var args = result["warnings"]["args"];
                    throw new ServerException(
                        code,
                        string.Format(
                            warningMessages[code].ToString(),
                            ((IEnumerable)args).Cast<object>().ToArray()
                        )
                    );
                }
                // Successful replies carry their payload under result, which is all callers
                // receive.
                if (result.IsDefined("result"))
                {
                    return result.result;
                }
                throw new ServerException("不明なフォーマットのレスポンスです。:" + response);
            }
            catch (Exception e)
            {
                // Every failure, including the ServerExceptions above and JSON parse errors, is
                // checked against a fixed marker string in the raw text; if present, the
                // maintenance exception replaces it.
                if (response.Contains("Qm4xUP2-hXFztszXHGRjbpAbt3gt6BdN"))
                {
                    throw new ServerException("現在、メンテナンス中です。");
                }
                throw e;
            }
        }

        /// <summary>
        /// Builds a query string by hand: the first Add starts it with ?, later ones with &amp;.
        /// DefaultGetParams followed by Add("token", "t1") gives
        /// ?_client=web&amp;_version=1&amp;token=t1 when arrayid is empty.
        /// </summary>
        class GetParams
        {
            public void Add(string key, object value)
            {
                if (Params == "")
                {
                    Params = "?";
                }
                else
                {
                    Params += "&";
                }
                Params += key + "=" + value.ToString();
            }
            public string Params = "";
        }

        private GetParams DefaultGetParams()
        {
            var p = new GetParams();
            p.Add("_client", "web");
            p.Add("_version", 1);
            if (arrayid != "")
            {
                p.Add("arrayid", arrayid);
            }
            return p;
        }

        /// <summary>
        /// Retries _PostAPI on WebException; other exceptions end the loop, except E031, which
        /// calls LoginAdmin with the stored credentials and tries again.
        /// </summary>
        private dynamic PostAPI(string api, NameValueCollection ps)
        {
            var ex = new Exception("不明なエラー");
            for (int i=0; i<RETRY_MAX; i++)
            {
                try
                {
                    return _PostAPI(api, ps); 
                }
                catch (WebException e)
                {
                    ex = e;
                    Log.Warn(e.Message);
                }
                catch (Exception e) {
                    ex = e;
                    if (api == "pretestLogin")
                    {
                        // A failed pretestLogin clears both session fields so no stale arrayid
                        // reaches later query strings.
                        arrayid = jsessionid = "";
                    }
                    if (e.Message.StartsWith("E031"))
                    {
                        Log.Warn(e.Message);
                        // LoginAdmin itself goes through PostAPI, so this runs a nested retry
                        // loop; ex keeps the E031 error if all attempts end this way.
                        LoginAdmin(corpId, userId, password);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                Thread.Sleep((i >= 60 && i % 60 == 0) ? 10000 : 1000);
            }
            throw ex;
        }

        private dynamic _PostAPI(string api, NameValueCollection ps)
        {
            var c = new TimeCounter();
            var p = DefaultGetParams();
            var url = BaseURL + api + p.Params;
            // ps is reused across retries; removing any earlier jsessionid before adding the
            // current one keeps a single value, since NameValueCollection.Add would otherwise join
            // duplicates with a comma, and picks up the new id after a re-login.
            if (ps.AllKeys.Contains("jsessionid"))
            {
                ps.Remove("jsessionid");
            }
            if (jsessionid != "")
            {
                ps.Add("jsessionid", jsessionid);
            }
            var web = new ExClient();
            // UploadValues posts ps as a form body, so the session id travels there, not in the
            // query.
            var resData = web.UploadValues(url, ps);
            web.Dispose();
            // Progress polling is left out of the timing log because it runs every second during
            // imports.
            if (api!= "getImportProgress")Log.Debug(string.Format("{0} : {1}ms", api, c.Stop()));
            var res = Encoding.UTF8.GetString(resData);
            return ParseResponse(res);
        }

        private class ExClient : WebClient
        {
            /// <summary>
            /// Only the timeout differs from WebClient's default request.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri address)
            {
                var objWebRequest = base.GetWebRequest(address);
                objWebRequest.Timeout = TIMEOUT_MS;
                return objWebRequest;
            }
        }

        private class ImportClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var objWebRequest = base.GetWebRequest(address);
                objWebRequest.Timeout = IMPORT_TIMEOUT_MS;
                return objWebRequest;
            }
        }

        /// <summary>
        /// Logs out only when a session exists, and ignores any exception from Logout so disposal
        /// does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (jsessionid == "") return;
                Logout();
            }
            catch (Exception)
            {
                ; // 何もしない
            }
        }
    }
}
