/*
 * Reads a comma-delimited user export CSV and lazily yields users. The header row is skipped.
 * Every later row is unescaped and parsed with PDUser.FromExportCsv, and only users without IP
 * address ranges are yielded. The file is parsed again on each enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Microsoft.VisualBasic.FileIO;
using AD_Tool.Common;


namespace AD_Tool.ExportDB
{
    public class ExportUserFile : IEnumerable<PDUser>
    {
        private String csvPath;
        protected Logger Log = LogManager.GetCurrentClassLogger();

        public ExportUserFile( String csvPath )
        {
            this.csvPath = csvPath;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<PDUser> GetEnumerator()
        {
            Util.ExistsFile(csvPath);
            Log.Debug("PDユーザエクスポートCSV読み込み：" + csvPath);

            using (TextFieldParser parser = new TextFieldParser( 
                csvPath, Util.GetEncoding(csvPath)
                ))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");

                // An empty file yields nothing.
                if ( parser.EndOfData )
                {
                    yield break ;
                }

                try
                {
                    // The header record is read and its fields discarded.
                    parser.ReadFields();
                }
                catch (MalformedLineException mlex)
                {
                    Log.Error(String.Format( "{0}行目の読み込みエラー：{1}", 1, mlex.Message));
                    throw new Exception("エクスポートCSV読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                }

                // row is the 1-based number of the record being read. It is bumped before
                // ReadFields so errors are logged with the failing record's number.
                int row = 1;
                while (!parser.EndOfData)
                {
                    String[] fields = null;
                    try
                    {
                        ++row;
                        fields = parser.ReadFields();
                    }
                    catch (MalformedLineException mlex)
                    {
                        Log.Error(String.Format("{0}行目の読み込みエラー：{1}", row, mlex.Message));
                        throw new Exception("エクスポートCSV読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                    }

                    PDUser pdUser
                        = PDUser.FromExportCsv( fields
                            .Select( f=> Util.UnEscapeCSV(f)) 
                            .ToArray()) ;

                    // Rows whose parsed user has any IP address range are dropped. Callers that
                    // sync by user id see such an id only if it also appears in a row without
                    // ranges.
                    if (0 == pdUser.ipAddressRanges.Count)
                    {
                        yield return pdUser;
                    }
                }
            }
        }
    }
}
