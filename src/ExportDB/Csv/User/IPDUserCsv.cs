namespace AD_Tool.ExportDB.Csv.User
{
    /// <summary>
    /// Implementations are chosen by the field count of a user CSV row.
    /// </summary>
    interface IPDUserCsv
    {
        /// <summary>
        /// CSV(User.txt)の項目が対応しているかどうか
        /// </summary>
        /// <param name="length">項目長</param>
        /// <returns></returns>
        bool CanConvert(int length);

        PDUser FromExportCsv(string[] csv);
    }
}
