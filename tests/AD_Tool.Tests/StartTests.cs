/*
 * Checks startup behaviour. It runs the built program from a terminal for help output and for the
 * single-instance refusal, parses command options directly, and loads option.cfg to see how it is
 * written and repaired. Each test starts in an empty WorkFolder, so no option.cfg exists
 * beforehand.
 */
using System;
using System.Diagnostics;
using System.IO;
using AD_Tool.Common;
using AD_Tool.Config;
using Xunit;

namespace AD_Tool.Tests
{
    public class StartTests : WorkFolder
    {
        [Fact]
        public void HelpFromTheTerminalPrintsTheOptionsAndFails()
        {
            var output = ProgramRunner.RunInTerminal("-h");

            Assert.Contains("コマンドオプション一覧", output);
            Assert.Contains("-e：エクスポートDB同期", output);
            Assert.Contains("実行結果:[失敗]", output);
            // Even a failed help run leaves option.cfg behind.
            Assert.True(File.Exists("option.cfg"));
        }

        [Fact]
        public void OptionsAreCheckedBeforeAnyRun()
        {
            // Record.Exception returns the thrown exception, or null if none is thrown, in which
            // case reading Message makes the test fail.
            Exception Parse(params string[] args) => Record.Exception(() => new Option(args));

            Assert.Contains("実行オプションが指定さていません", Parse("AD_Tool.exe").Message);
            Assert.Contains("インポートCSVファイルが指定されていません", Parse("AD_Tool.exe", "-i").Message);
            Assert.Contains("コマンドが重複しています", Parse("AD_Tool.exe", "-e", "-e").Message);
            // The -e and -i commands may be combined, and the file name after -i becomes
            // importCSV.
            var both = new Option(new[] { "AD_Tool.exe", "-e", "-i", "adinfo.csv" });
            Assert.True(both.exportDBSync);
            Assert.True(both.import);
            Assert.Equal("adinfo.csv", both.importCSV);
        }

        [Fact]
        public void SecondInstanceRefusesToStart()
        {
            // StartWindow waits three seconds, so the window process is running before the
            // terminal run starts.
            var window = ProgramRunner.StartWindow();
            try
            {
                var output = ProgramRunner.RunInTerminal("-e");
                Assert.Contains("すでに起動中です。（多重起動はできません）", output);
                Assert.Contains("実行結果:[失敗]", output);
            }
            finally
            {
                // The window is killed in finally, so it is gone even when an assertion fails.
                window.Kill();
                window.WaitForExit();
                window.Dispose();
            }
        }

        [Fact]
        public void OptionFileIsWrittenWithDefaultsAndRepaired()
        {
            var first = SystemOption.Load();
            Assert.Equal(1000, first.importMax);
            // The first load writes the default lines, joined by newlines.
            Assert.Equal(string.Join(Environment.NewLine, SystemOption.defaultFile), File.ReadAllText("option.cfg").Trim());

            File.WriteAllText("option.cfg", "{\"importMax\":5000, \"importdata\":\"save\"}");
            // An importMax of 5000 is lowered to 3000. The rewritten file gets missing keys such
            // as update-mode back and keeps the given importdata.
            var clamped = SystemOption.Load();
            Assert.Equal(3000, clamped.importMax);
            Assert.True(clamped.IsImportDataAsSave);
            var rewritten = File.ReadAllText("option.cfg");
            Assert.Contains("\"update-mode\":\"all\"", rewritten);
            Assert.Contains("\"importdata\":\"save\"", rewritten);

            File.WriteAllText("option.cfg", "{\"importMax\":0}");
            // An importMax of 0 is raised to 1.
            Assert.Equal(1, SystemOption.Load().importMax);
        }
    }
}
