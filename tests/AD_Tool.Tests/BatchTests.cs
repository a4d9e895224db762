/*
 * Builds the VBScript LDAP export from an in-memory filter tree and checks the Shift_JIS text it
 * writes: server, base DN, required and output attributes, and which OUs get a read call. Sales is
 * ticked for sync, so it gets one subtree call that covers Tokyo. Dev has no sync and is read
 * alone.
 */
using System.IO;
using System.Linq;
using System.Text;
using AD_Tool.AD_Util;
using AD_Tool.Config;
using Xunit;

namespace AD_Tool.Tests
{
    public class BatchTests : WorkFolder
    {
        const string Sales = "OU=Sales,DC=example,DC=com", Tokyo = "OU=Tokyo,OU=Sales,DC=example,DC=com", Dev = "OU=Dev,DC=example,DC=com";

        [Fact]
        public void ScriptReadsTheTickedOUs()
        {
            var config = new ConfigAll();
            // Each OU is ticked for getting. The root is added last, with a null parent.
            foreach (var (ou, parent) in new[] { (Sales, "DC=example,DC=com"), (Tokyo, Sales), (Dev, "DC=example,DC=com") })
            {
                config.adFilter.AddOU(ou, parent);
                config.adFilter.GetOU(ou).isGetting = true;
            }
            config.adFilter.AddOU("DC=example,DC=com", null);
            config.adFilter.GetOU(Sales).isSync = true;

            new VBSScripter("dc1.example.com", "DC=example,DC=com", config.adFilter, config.adAttrMap.CreateAttributeMap()).CreateLdapVBS("ad_export.vbs");
            var script = File.ReadAllText("ad_export.vbs", Encoding.GetEncoding("shift_jis"));

            Assert.Contains("Server = \"dc1.example.com\"", script);
            Assert.Contains("BaseDN = \"DC=example,DC=com\"", script);
            Assert.Contains("Required = Array(\"sAMAccountName\",\"mail\",\"sn\",\"givenName\")", script);
            Assert.Contains("Join(Array(\"DN\",\"objectClass\",\"userAccountControl\",\"memberOf\",\"sAMAccountName\",\"mail\",\"sn\",\"givenName\"), \",\")", script);
            // Tokyo lies under the synced Sales, so it gets no call of its own; the DoesNotContain
            // check below confirms this.
            Assert.Single(script.Split('\n').Where(l => l.StartsWith("Call SafeGetOUSubDir(Cmd, Server, \"" + Sales + "\"")));
            Assert.Single(script.Split('\n').Where(l => l.StartsWith("Call SafeGetOU(Cmd, Server, \"" + Dev + "\"")));
            Assert.DoesNotContain(Tokyo + "\"", script);
            // The query text must end with its userAccountControl clause followed by a False
            // argument.
            Assert.Contains(")(!userAccountControl:1.2.840.113556.1.4.803:=2))\", False", script);
            // No {n} placeholder may be left unfilled in the written script.
            Assert.DoesNotMatch(@"\{\d\}", script);

        }
    }
}
