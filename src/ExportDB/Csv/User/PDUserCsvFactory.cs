/*
 * Picks the CSV reader whose field count equals the row's length, checking the readers in array
 * order and taking the first match. An unknown length throws, with the count and the row's text in
 * the message.
 */
using AD_Tool.Common;
using System;
using System.Linq;

namespace AD_Tool.ExportDB.Csv.User
{
    class PDUserCsvFactory
    {
        private static readonly IPDUserCsv[] AllInstances = new IPDUserCsv[]{
            new PDUserCsv31(),
            new PDUserCsv34(),
            new PDUserCsv35(),
            new PDUserCsv36(),
            new PDUserCsv37()
        };

        public static IPDUserCsv GetInstance(string[] csv)
        {
            return AllInstances.Where(c => c.CanConvert(csv.Length)).FirstOrDefault()
                ?? throw new Exception(string.Format("不明なフォーマットです。({0})：{1}", csv.Length, Util.ToCSVString(csv)));
        }
    }
}
