/*
 * Starts the tool either as a command-line run or as a Windows Forms application, depending on
 * whether it can attach to the console of the process that launched it. The command-line path
 * refuses to run beside another instance, and may export server data into the local database. It
 * can then import directory data to the server and back up the database, and it finally reports
 * warnings, errors and overall success. The GUI path does the same instance check and database
 * migration before opening MainForm. SystemOption.Load runs first, so both paths see loaded
 * options.
 */
using NLog;
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using AD_Tool;
using AD_Tool.Config;
using AD_Tool.Common;
using AD_Tool.ExportDB;
using AD_Tool.GUI;
using AD_Tool.Database;
using AD_Tool.Import;
using AD_Tool.Backup;

namespace AD_Tool
{
    static class Program
    {
        static Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set by AttachConsole and cleared by FreeConsole. ConsoleInfo and CheckProcess read it to
        /// decide whether to write to the console.
        /// </summary>
        static bool isConsole = false;

        public class Win32
        {
            [DllImport("kernel32.dll")]
            public static extern bool AttachConsole(uint dwProcessId);

            [DllImport("kernel32.dll")]
            public static extern bool FreeConsole();

            [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
            public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
        }

        /// <summary>
        /// Every message goes to the log. The console copy is added only while a console is
        /// attached.
        /// </summary>
        public static void ConsoleInfo(string msg)
        {
            Log.Info(msg);
            if (isConsole)
            {
                Console.WriteLine(msg);
            }
        }

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.Info("#アプリケーションを開始しました。");
            // Must come before anything that first touches ImportInterval, which copies importMax
            // and the interval from systemOption at that point.
            SystemOption.Load();

            // コンソールへアタッチ
            isConsole = AttachConsole();

            if (isConsole)
            {
                RunCUI();
            }
            else
            {
                RunGUI();
            }
        }

        private static void RunCUI()
        {
            try
            {
                // Another running instance ends the run here. The finally block still reports the
                // result and detaches from the console.
                if (CheckProcess())
                {
                    return;
                }

                var opt = new Option(Environment.GetCommandLineArgs());
                var config = ConfigAll.LoadSetting();
                // In TEST_MODE the working database starts as a copy of ORG_DB_NAME and is deleted
                // again in the finally block.
                if (Global.TEST_MODE && File.Exists(Global.ORG_DB_NAME))
                {
                    File.Copy(Global.ORG_DB_NAME, Global.DB_NAME);
                }

                // Without a local database, an export sync runs even if the options did not ask
                // for one.
                if (!File.Exists(Global.DB_NAME))
                {
                    opt.exportDBSync = true;
                }

                // Runs after the TEST_MODE copy, so the copied database is migrated too.
                DatabaseMigrations.MigrateAll();

                if (opt.exportDBSync)
                {
                    // A missing server setting throws to the outer catch, which records the error
                    // and prints the message.
                    if (!config.pdServer.IsValid())
                    {
                        throw new Exception("PD接続情報が未設定です。");
                    }
                    Console.WriteLine("PD情報をエクスポート、DBを同期します。");
                    Console.WriteLine("(同期中...)");

                    var tc = new TimeCounter();
                    try
                    {
                        ExportSync.SyncExportDB(config.pdServer);
                    }
                    catch (Exception e)
                    {
                        ErrorInfo.E(e);

                        Console.WriteLine(e.Message);
                        // Returning here skips the import but still runs the outer finally.
                        return;
                    }

                    ConsoleInfo("データベースを同期しました。：" + tc.Stop().ToString() + "ms");
                    Console.WriteLine("");
                }

                if (opt.import)
                {
                    if (!config.pdServer.IsValid())
                    {
                        throw new Exception("PD接続情報が未設定です。");
                    }

                    Console.WriteLine("AD情報をインポート、PDに同期します。");
                    Console.WriteLine("(インポート中...)");

                    var tc = new TimeCounter();
                    var importCSV = opt.importCSV;

                    try
                    {
                        ImportSync.Import(config, importCSV);
                    }
                    catch (Exception e)
                    {
                        ErrorInfo.E(e);

                        Console.WriteLine(e.Message);
                        return;
                    }

                    ConsoleInfo("インポートを完了しました。：" + tc.Stop().ToString() + "ms");
                    Console.WriteLine("");

                    // A backup is attempted only after a successful import. In TEST_MODE the
                    // backup itself is skipped, but completion is still reported.
                    if (config.backupConfig.autoBackup)
                    {
                        Console.WriteLine("DBをバックアップします。");
                        Console.WriteLine("(DBバックアップ中...)");

                        try
                        {
                            if (!Global.TEST_MODE)
                            {
                                BaseBackup.NewBackup(config.backupConfig, config.pdServer).Backup();
                            }
                            ConsoleInfo("DBバックアップ完了");
                        }
                        catch (Exception e)
                        {
                            ErrorInfo.E(e);

                            Console.WriteLine(e.Message);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorInfo.E(e);
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (Global.TEST_MODE && File.Exists(Global.DB_NAME))
                {
                    File.Delete(Global.DB_NAME);
                }

                // Warnings and errors collected during the run are written to the log before the
                // final result.
                if (ErrorInfo.AllWarns.Count() > 0)
                {
                    Log.Info(ErrorInfo.WarnDetail());
                }
                if (ErrorInfo.AllExceptions.Count() > 0)
                {
                    Log.Info(ErrorInfo.ErrDetail());
                }

                // The printed result comes from ErrorInfo.Success, not from which branch ran.
                ConsoleInfo(string.Format("実行結果:[{0}]", ErrorInfo.Success ? "成功" : "失敗"));
                FreeConsole();
            }
        }

        /// <summary>
        /// Checked before migrations, so a second GUI launch changes nothing and just raises the
        /// existing window.
        /// </summary>
        private static void RunGUI()
        {
            if (CheckProcess())
            {
                return;
            }

            DatabaseMigrations.MigrateAll();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        private static bool AttachConsole()
        {
            // uint.MaxValue is the ATTACH_PARENT_PROCESS value, so this succeeds only when the
            // program was started from a console. Failure selects GUI mode.
            if (!Win32.AttachConsole(uint.MaxValue))
            {
                Log.Debug("GUIモード");
                return false;
            }
            else
            {
                Log.Debug("CUIモード");

                // Console output is replaced with an auto-flushing Shift_JIS writer on standard
                // output, so Japanese messages appear in the attached console as they are written.
                var standardOutput = new StreamWriter(Console.OpenStandardOutput(), Encoding.GetEncoding("shift_jis")) { AutoFlush = true };
                Console.SetOut(standardOutput);
                Console.WriteLine("\nProgram started as GUI program in console.\n");
                isConsole = true;

                return true;
            }
        }

        private static void FreeConsole()
        {
            Win32.FreeConsole();
            isConsole = false;
        }

        private static bool CheckProcess()
        {
            var current = Process.GetCurrentProcess();
            // Matching is by process name (under Mono, by the exe named on the command line), so a
            // renamed copy of the executable is not detected.
            var processes = Process.GetProcessesByName(current.ProcessName).Concat(GetMonoProcessesByName(current.ProcessName));
            // The current process also appears in the list and is skipped by comparing Ids.
            var id = current.Id;

            foreach (var process in processes)
            {
                if (process.Id != id)
                {
                    var message = "すでに起動中です。（多重起動はできません）";
                    ErrorInfo.E(message);
                    // In console mode the message is only printed. In GUI mode it is shown, and
                    // the other instance's main window is restored and brought to the front.
                    if (isConsole)
                    {
                        Console.WriteLine(message);
                        // すでに起動していたらプロセスを終了する
                        return true;
                    }
                    else
                    {
                        Util.ShowMessage(message);
                        // 表示中のウィンドウを一番前に持ってくる
                        Win32.ShowWindow(process.MainWindowHandle, 1);    // activate SW_SHOWNORMAL
                        Win32.SetForegroundWindow(process.MainWindowHandle);

                        // すでに起動していたらプロセスを終了する
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Under Mono every other program's process is named after the runtime (mono-sgen), so the
        /// program is told by its command line, as in "mono /path/AD_Tool.exe -e".
        /// </summary>
        private static Process[] GetMonoProcessesByName(string name)
        {
            // Outside Mono no extra processes are added.
            if (Type.GetType("Mono.Runtime") == null)
            {
                return new Process[0];
            }
            return Process.GetProcesses().Where(p =>
            {
                // /proc/<id>/cmdline holds NUL-separated arguments. For
                // "mono\0/path/AD_Tool.exe\0-e", element 1 is the path, whose file name matches
                // name + ".exe". A single-element command line yields null and no match, and a
                // process whose file read raises IOException also counts as no match.
                try { return Path.GetFileName(File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0').ElementAtOrDefault(1)) == name + ".exe"; }
                catch (IOException) { return false; }
            }).ToArray();
        }
    }
}
