/*
 * Reads 35-field user CSV rows: the 34-field reader fills the shared fields, then field 34 sets
 * enableHomeFiletimeLimitPolicy.
 */
namespace AD_Tool.ExportDB.Csv.User
{
    class PDUserCsv35 : IPDUserCsv
    {
        private static readonly PDUserCsv34 baseCsv = new PDUserCsv34();

        public bool CanConvert(int length) => length == 35;

        public PDUser FromExportCsv(string[] csv)
        {
            PDUser bean = baseCsv.FromExportCsv(csv);
            bean.enableHomeFiletimeLimitPolicy = csv[34];
            return bean;
        }
    }
}
