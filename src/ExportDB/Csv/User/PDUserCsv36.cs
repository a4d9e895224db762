/*
 * Reads 36-field user CSV rows by chaining to the 35-field reader, then setting
 * requiredAccessKeyDownloadPassword from field 35.
 */
namespace AD_Tool.ExportDB.Csv.User
{
    class PDUserCsv36 : IPDUserCsv
    {
        private static readonly PDUserCsv35 baseCsv = new PDUserCsv35();

        public bool CanConvert(int length) => length == 36;

        public PDUser FromExportCsv(string[] csv)
        {
            PDUser bean = baseCsv.FromExportCsv(csv);
            bean.requiredAccessKeyDownloadPassword = csv[35];
            return bean;
        }
    }
}
