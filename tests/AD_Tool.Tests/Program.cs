using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace AD_Tool.Tests
{
    /// <summary>
    /// Runs the built program as its own process, and reaches the private handlers of its forms.
    /// </summary>
    public static class ProgramRunner
    {
        public static readonly string Exe = Path.Combine(Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location), "AD_Tool.exe");

        /// <summary>From a terminal (script gives it one): command-line mode. Output is Shift_JIS.</summary>
        public static string RunInTerminal(string args)
        {
            using (var p = Start("script", "-qec \"mono '" + Exe + "' " + args + "\" /dev/null"))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>Without a terminal: the settings window opens. The caller kills it.</summary>
        public static Process StartWindow()
        {
            var p = Start("setsid", "mono '" + Exe + "'");
            Thread.Sleep(3000);
            return p;
        }

        private static Process Start(string file, string args)
        {
            var info = new ProcessStartInfo(file, args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                StandardOutputEncoding = Encoding.GetEncoding("shift_jis"),
                WorkingDirectory = Environment.CurrentDirectory,
            };
            return Process.Start(info);
        }

        /// <summary>
        /// Starts the program in its own domain, so that it is the entry assembly, and once its
        /// window is up runs the FormTests method named job on it there; message boxes are closed.
        /// </summary>
        public static object InProgram(string job)
        {
            // The domain is left loaded: after Mono unloads it, the first NLog logger made in this
            // domain crashes the test process.
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(Exe) });
            domain.SetData("job", job);
            domain.DoCallBack(ProgramJob.Install);
            domain.ExecuteAssembly(Exe);
            return domain.GetData("result");
        }

        private static class ProgramJob
        {
            public static void Install() => Application.Idle += Run;

            private static void Run(object sender, EventArgs e)
            {
                Application.Idle -= Run;
                Application.Idle += CloseMessages;
                var main = Application.OpenForms[0];
                var job = typeof(FormTests).GetMethod((string)AppDomain.CurrentDomain.GetData("job"));
                AppDomain.CurrentDomain.SetData("result", job.Invoke(null, new object[] { main }));
                Application.Idle -= CloseMessages;
                main.Close();
            }

        }

        /// <summary>
        /// Raises the handler that starts a form's BackgroundWorker and pumps messages until the
        /// work ends, closing the message boxes it shows; whilePumping runs after each pump.
        /// </summary>
        public static void RunWorker(Form form, string worker, string handler, Action whilePumping = null)
        {
            var background = Get<BackgroundWorker>(form, worker);
            var done = false;
            RunWorkerCompletedEventHandler completed = (s, e) => done = true;
            background.RunWorkerCompleted += completed;
            var closer = new Timer { Interval = 50 };
            closer.Tick += CloseMessages;
            closer.Start();
            try
            {
                Raise(form, handler);
                for (int i = 0; i < 1500 && !done; i++)
                {
                    Application.DoEvents();
                    whilePumping?.Invoke();
                    Thread.Sleep(20);
                }
                for (int i = 0; i < 10; i++) Application.DoEvents();
            }
            finally
            {
                background.RunWorkerCompleted -= completed;
                closer.Dispose();
            }
        }

        /// <summary>Closes the message boxes a form shows (an Application.Idle or timer handler).</summary>
        public static void CloseMessages(object sender, EventArgs e)
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) box.Close();
        }

        public static void Raise(object target, string handler, EventArgs e = null)
        {
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { null, e ?? EventArgs.Empty });
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
