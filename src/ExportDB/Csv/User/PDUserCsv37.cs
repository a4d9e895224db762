/*
 * Reads 37-field user CSV rows: the 36-field reader handles fields 0 to 35, and field 36 sets
 * previewOnly.
 */
namespace AD_Tool.ExportDB.Csv.User
{
    class PDUserCsv37 : IPDUserCsv
    {
        private static readonly PDUserCsv36 baseCsv = new PDUserCsv36();

        public bool CanConvert(int length) => length == 37;

        public PDUser FromExportCsv(string[] csv)
        {
            PDUser bean = baseCsv.FromExportCsv(csv);
            bean.previewOnly = csv[36];
            return bean;
        }
    }
}
