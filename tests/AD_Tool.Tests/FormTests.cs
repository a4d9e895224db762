/*
 * Tests the main settings window and its dialogs by raising their handlers on forms that are never
 * shown. Settings go through setting.cfg: ConfigAll.Save writes the file and LoadSetting reads it.
 * The editing dialogs work on a copy, so the object passed in is unchanged after OK.
 * ShowVersionInfo and MakeBatches run inside the program through InProgram, each given its main
 * form, and return string arrays for the checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AD_Tool.Config;
using AD_Tool.GUI;
using Xunit;
using static AD_Tool.Tests.ProgramRunner;

namespace AD_Tool.Tests
{
    /// <summary>The settings window and its simple dialogs, made without ShowDialog under Xvfb.</summary>
    public class FormTests : WorkFolder
    {
        [Fact]
        public void MainWindowShowsAndSavesTheSettings()
        {
            var saved = new ConfigAll();
            saved.adServer.server = "127.0.0.1:3890";
            saved.adServer.baseDN = "DC=example,DC=com";
            saved.pdServer.url = "http://127.0.0.1:8080";
            saved.pdServer.corpId = "corp1";
            saved.pdServer.adminId = "admin";
            saved.pdServer.SetPassword("old-pass");
            saved.outputDeleted = true;
            // The settings are saved before the window opens, so its load handler reads them from
            // the file.
            saved.Save();

            using (var form = new MainForm())
            {
                Raise(form, "ConfigMain_Load");
                Assert.Equal("127.0.0.1:3890", Get<TextBox>(form, "textADServer").Text);
                Assert.Equal("DC=example,DC=com", Get<TextBox>(form, "textBaseDN").Text);
                Assert.Equal("corp1", Get<TextBox>(form, "textCorpId").Text);
                // The stored password is shown decrypted in the box.
                Assert.Equal("old-pass", Get<TextBox>(form, "textPassword").Text);
                Assert.True(Get<CheckBox>(form, "checkOutputDeletedUserGroup").Checked);

                Get<TextBox>(form, "textPassword").Text = "new-pass";
                Get<TextBox>(form, "textUserId").Text = "admin2";
                Get<CheckBox>(form, "checkDBSyncBatch").Checked = false;
                // Closing with UserClosing saves the edited fields.
                Raise(form, "MainForm_FormClosing", new FormClosingEventArgs(CloseReason.UserClosing, false));
            }

            // The new password must not appear as plain text in the file, yet loading returns it.
            Assert.DoesNotContain("new-pass", File.ReadAllText("setting.cfg"));
            var loaded = ConfigAll.LoadSetting();
            Assert.Equal("new-pass", loaded.pdServer.GetPassword());
            Assert.Equal("admin2", loaded.pdServer.adminId);
            // Unticking checkDBSyncBatch is saved as batchWithExport false.
            Assert.False(loaded.batchWithExport);
            Assert.Equal("127.0.0.1:3890", loaded.adServer.server);
        }

        [Fact]
        public void OldShiftJisSettingsFileKeepsItsTextAndDefaults()
        {
            // The file is Shift_JIS and has no batchWithExport key. Loading keeps the Japanese
            // text intact and defaults the flag to true.
            File.WriteAllText("setting.cfg", "{\"adServer\":{\"baseDN\":\"OU=営業,DC=example,DC=com\"},\"pdServer\":{},\"adFilter\":{},\"adAttrMap\":{},\"exclUsersGroups\":{}}",
                System.Text.Encoding.GetEncoding("shift_jis"));

            var loaded = ConfigAll.LoadSetting();

            Assert.Equal("OU=営業,DC=example,DC=com", loaded.adServer.baseDN);
            Assert.True(loaded.batchWithExport);
        }

        [Fact]
        public void AttributeMapFormEditsTheMapAndInitialPassword()
        {
            var map = new ADAttrMap();
            using (var form = new ADAttrMapForm(map))
            {
                Raise(form, "ConfigAttr_Load");
                // The free user-id option makes userId take the attribute typed below. Mail and
                // familyName keep their defaults, mail and sn.
                Get<RadioButton>(form, "radioUserIdFree").Checked = true;
                Get<TextBox>(form, "textUserId").Text = "employeeID";
                Get<TextBox>(form, "textFamilyNameKana").Text = "kanaSn";
                Get<TextBox>(form, "textInitPassword").Text = "Init#123";
                Raise(form, "btnOK_Click");

                var attrs = form.adAttrMap.CreateAttributeMap();
                Assert.Equal("employeeID", attrs["userId"]);
                Assert.Equal("mail", attrs["mail"]);
                Assert.Equal("sn", attrs["familyName"]);
                Assert.Equal("kanaSn", attrs["familyNameKana"]);
                Assert.Equal("Init#123", form.adAttrMap.GetInitPassword());
                // The stored field must differ from the plain password, while GetInitPassword
                // returns it.
                Assert.NotEqual("Init#123", form.adAttrMap._enc_init_password);
            }
            // The map passed in keeps its default, so the form edited a copy.
            Assert.True(map.userIdDefault);
        }

        [Fact]
        public void ExcludedUsersAndGroupsFormAddsAndDeletes()
        {
            var excl = new ExclUsersGroups();
            excl.exclUsers.Add("guest");
            using (var form = new ExclUsersGroupsForm(excl))
            {
                Raise(form, "ConfigExcl_Load");
                Get<TextBox>(form, "textExclUser").Text = "tmp_*";
                Raise(form, "btnAddExclUser_Click");
                // The same pattern is added twice, yet the list keeps only one entry.
                Get<TextBox>(form, "textExclUser").Text = "tmp_*";
                Raise(form, "btnAddExclUser_Click");
                var users = Get<ListBox>(form, "listExclUsers");
                users.SelectedItem = "guest";
                Raise(form, "btnDelExclUser_Click");
                Get<TextBox>(form, "textExclGroup").Text = "old-*";
                Raise(form, "btnAddExclGroup_Click");
                Get<CheckBox>(form, "checkGeneral").Checked = true;
                Raise(form, "btnOK_Click");

                Assert.Equal(new[] { "tmp_*" }, form.exclUsersGroups.exclUsers);
                Assert.Equal(new[] { "old-*" }, form.exclUsersGroups.exclGroups);
                Assert.True(form.exclUsersGroups.isExclGeneral);
                Assert.False(form.exclUsersGroups.isExclSubAdmin);
            }
            // The caller's object still holds guest, since the deletion happened in the form's
            // copy.
            Assert.Equal(new[] { "guest" }, excl.exclUsers);
        }

        [Fact]
        public void VersionInfoShowsTheAssemblyAttributes()
        {
            var labels = (string[])InProgram(nameof(ShowVersionInfo));

            var program = Assembly.LoadFrom(Exe);
            Assert.Equal("AD_Tool", labels[0]);
            Assert.Equal("バージョン：" + program.GetName().Version.ToString(3), labels[1]);
            var copyright = program.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
            Assert.Equal(copyright + " " + DateTime.Now.Year, labels[2]);
        }

        [Fact]
        public void BatchButtonWritesTheScriptAndTheBatch()
        {
            var batches = (string[])InProgram(nameof(MakeBatches));

            // With sync ticked, the batch runs the script and then AD_Tool with -e -i. With it
            // unticked, only -i is used.
            Assert.Contains("cscript ad_export.vbs adinfo.csv", batches[0]);
            Assert.Contains("AD_Tool.exe -e -i adinfo.csv", batches[0]);
            Assert.Contains("AD_Tool.exe -i adinfo.csv", batches[1]);
            Assert.Contains("Server = \"127.0.0.1:3890\"", File.ReadAllText("ad_export.vbs"));
            // btnOK_Click also saves the settings typed into the window.
            Assert.Equal("corp1", ConfigAll.LoadSetting().pdServer.corpId);
        }

        public static object ShowVersionInfo(Form main)
        {
            using (var form = new VersionInfoForm())
            {
                Raise(form, "VersionInfoForm_Load");
                // The three label texts are returned in the order the test reads them.
                return new[] { "labelAppName", "labelVersion", "labelCopyright" }.Select(name => Get<Label>(form, name).Text).ToArray();
            }
        }

        public static object MakeBatches(Form main)
        {
            Get<TextBox>(main, "textADServer").Text = "127.0.0.1:3890";
            Get<TextBox>(main, "textBaseDN").Text = "DC=example,DC=com";
            Get<TextBox>(main, "textCorpId").Text = "corp1";
            Get<TextBox>(main, "textUserId").Text = "admin";
            Get<TextBox>(main, "textPassword").Text = "pass";
            // btnOK_Click writes ad_sync.bat and ad_export.vbs. The batch is read before the
            // second click overwrites it.
            Raise(main, "btnOK_Click");
            var withExport = File.ReadAllText("ad_sync.bat");
            Get<CheckBox>(main, "checkDBSyncBatch").Checked = false;
            Raise(main, "btnOK_Click");
            return new[] { withExport, File.ReadAllText("ad_sync.bat") };
        }
    }
}
