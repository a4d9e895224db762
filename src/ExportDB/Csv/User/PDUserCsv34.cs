/*
 * Reads a 34-column user export row by letting the 31-column reader fill the first 31 fields, then
 * copying zero-based columns 31 to 33 into the agent, Android and shared-folder upload settings.
 */
using NLog;

namespace AD_Tool.ExportDB.Csv.User
{
    class PDUserCsv34 : IPDUserCsv
    {
        private static readonly PDUserCsv31 baseCsv = new PDUserCsv31();

        public bool CanConvert(int length)
        {
            return length == 34;
        }

        public PDUser FromExportCsv(string[] csv)
        {
            PDUser user = baseCsv.FromExportCsv(csv);

            user.useDeviceDTA = csv[31];             //Secure Access Agent を利用 1:する 0:しない（既定値:0）
            user.useDeviceAndroid = csv[32];         //Android アプリを利用　 1:する 0:しない（既定値:0）
            user.mobileUploadToSharedFromOtherAllowed = csv[33]; //他のアプリケーションから共有フォルダへのアップロードを許可する

            return user;
        }
    }
}
