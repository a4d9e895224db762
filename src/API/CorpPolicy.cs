/*
 * Holds company-wide policy settings copied from a dynamically typed result. The only constructor
 * assigns all four fields, so the initializer defaults are always overwritten.
 */
using AD_Tool.ExportDB;

namespace AD_Tool.API
{
    public class CorpPolicy
    {
        public bool useFileServer;
        public string useLang = "ja";
        public bool enableHomeFiletimeLimitPolicy;
        public string pkiAuthentication = PDUser.Select.Disable;


        public CorpPolicy(dynamic result)
        {
            useFileServer = result.useFileServer;
            useLang = result.useLang;
            // Appending an empty string turns the value into a string whatever its runtime type.
            pkiAuthentication = result.pkiAuthentication + "";
            enableHomeFiletimeLimitPolicy = result.enableHomeFiletimeLimitPolicy;
        }
    }
}
