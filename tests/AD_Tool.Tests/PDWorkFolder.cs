/*
 * Sets up each test that talks to the PD server: it picks a free loopback port, starts a PDServer
 * there with a JSON seed, and points the saved configuration at it. It then writes option.cfg with
 * no import wait plus the caller's options, reloads the global options and migrates the database.
 * The base WorkFolder constructor has already moved into a fresh folder, so every file lands
 * there. Derived tests use Server and Config, and build adinfo.csv from User and Group rows.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.Database;
using AD_Tool.Import;
using PDServerStub;
using PDServer = PDServerStub.PDServer;

namespace AD_Tool.Tests
{
    /// <summary>
    /// A work folder with the PD server stand-in on a free loopback port, setting.cfg pointing at it,
    /// option.cfg without the wait between imports, and a migrated export.db.
    /// </summary>
    public abstract class PDWorkFolder : WorkFolder
    {
        /// <summary>
        /// The default server data: one corp whose admin credentials match those set in Config
        /// below, a policy, two users (only the admin has a role), and one group with a single
        /// member entry.
        /// </summary>
        protected const string Seed = @"{""corpId"":""corp1"",""adminId"":""admin"",""password"":""pass"",""home"":""/admin"",
            ""policy"":{""useFileServer"":false,""useLang"":""ja"",""pkiAuthentication"":""0"",""enableHomeFiletimeLimitPolicy"":false},
            ""users"":[{""userId"":""admin"",""mail"":""admin@example.com"",""familyName"":""管理"",""firstName"":""者"",""role"":""1""},
                       {""userId"":""hanako"",""mail"":""hanako@example.com"",""familyName"":""佐藤"",""firstName"":""花子""}],
            ""groups"":[{""name"":""staff"",""members"":[[""3"",""hanako""]]}]}";

        protected readonly PDServer Server;
        protected readonly ConfigAll Config = new ConfigAll();

        protected PDWorkFolder(string seed = Seed, string options = "\"importdata\":\"none\"")
        {
            // Port 0 lets the system choose a free port. The listener is stopped at once so that
            // PDServer can bind the same port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Server = new PDServer(port, seed);
            Server.Start();

            Config.pdServer.url = Server.Url;
            Config.pdServer.corpId = "corp1";
            Config.pdServer.adminId = "admin";
            Config.pdServer.SetPassword("pass");
            Config.adServer.server = "127.0.0.1:3890";
            Config.adServer.baseDN = "DC=example,DC=com";
            Config.Save();

            // The options text is spliced in raw, so it must be valid JSON member text. For
            // example, passing "importdata":"save" yields {"importIntervalSec":0,
            // "importdata":"save"}.
            File.WriteAllText("option.cfg", "{\"importIntervalSec\":0, " + options + "}");
            Global.systemOption = SystemOption.Load();
            // The file sets a zero interval, and this also zeroes the static field, so imports in
            // tests never wait.
            ImportInterval.importIntervalMs = 0;
            DatabaseMigrations.MigrateAll();
        }

        /// <summary>A directory export in the layout ad_export.vbs writes (Shift_JIS).</summary>
        protected static void WriteADInfo(params string[] rows)
        {
            // The header row comes first, then the caller's rows in order.
            File.WriteAllLines("adinfo.csv",
                new[] { "\"DN\",\"objectClass\",\"userAccountControl\",\"memberOf\",\"sAMAccountName\",\"mail\",\"sn\",\"givenName\"" }
                .Concat(rows), Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// For example, User("u1","m") gives
        /// "CN=u1,OU=Sales,DC=example,DC=com","user","512","","u1","m","山田","太郎". The control and
        /// memberOf columns can be overridden per user.
        /// </summary>
        protected static string User(string id, string mail, string control = "512", string memberOf = "", string sn = "山田", string given = "太郎")
        {
            return $"\"CN={id},OU=Sales,DC=example,DC=com\",\"user\",\"{control}\",\"{memberOf}\",\"{id}\",\"{mail}\",\"{sn}\",\"{given}\"";
        }

        protected static string Group(string cn)
        {
            // A group row leaves the six user-only columns empty.
            return $"\"CN={cn},OU=Sales,DC=example,DC=com\",\"group\",\"\",\"\",\"\",\"\",\"\",\"\"";
        }

        public override void Dispose()
        {
            // The server is stopped before the base restores the directory and deletes the folder.
            Server.Stop();
            base.Dispose();
        }
    }
}
