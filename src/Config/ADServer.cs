/*
 * Holds an LDAP server name and base DN, copied from another instance or loaded from a dynamic
 * JSON object, and builds LDAP paths from them.
 */
using System;

namespace AD_Tool.Config
{
    public class ADServer
    {
        public string server { get; set; }
        public string baseDN { get; set; }

        public ADServer()
        {
            server = baseDN = "";
        }

        public ADServer(ADServer adServer) : this()
        {
            // Because this() runs first, a null source leaves both fields empty, which isValid
            // rejects.
            if (adServer == null)
                return;

            server = adServer.server;
            baseDN = adServer.baseDN;
        }

        public ADServer(dynamic json) : this()
        {
            // Each field is assigned only when its call returns true; otherwise it keeps "".
            if (json.server())
                server = json.server;

            if (json.baseDN())
                baseDN = json.baseDN;
        }

        public String GetLdapPath()
        {
            return GetLdapPath(baseDN);
        }

        public String GetLdapPath(string dn)
        {
            return @"LDAP://" + server + @"/" + dn;
        }

        public bool isValid()
        {
            if (server == "" || baseDN == "")
                return false;

            return true;
        }

    }
}
