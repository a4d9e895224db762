/*
 * Reads a comma-delimited group export CSV and lazily yields one PDGroup per group. The header row
 * is skipped. Every later row is unescaped field by field and turned into a PDGroup. A row with no
 * members opens a new group, and a row with members adds its first member to the group currently
 * open, which must have the same name. A group is yielded when the next group row arrives, or at
 * end of file, so the file is parsed again on each enumeration.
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
    public class ExportGroupFile : IEnumerable<PDGroup>
    {
        private String csvPath;
        protected Logger Log = LogManager.GetCurrentClassLogger();

        public ExportGroupFile(String csvPath)
        {
            this.csvPath = csvPath;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<PDGroup> GetEnumerator()
        {
            Util.ExistsFile(csvPath);
            Log.Debug("PDグループエクスポートCSV読み込み：" + csvPath);

            using (TextFieldParser parser = new TextFieldParser( 
                csvPath, Util.GetEncoding(csvPath)
                ))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");

                // An empty file yields no groups at all, not even the header is read.
                if ( parser.EndOfData )
                {
                    yield break ;
                }

                try
                {
                    // The first record is the header and its fields are discarded.
                    parser.ReadFields();
                }
                catch (MalformedLineException mlex)
                {
                    Log.Error(String.Format( "{0}行目の読み込みエラー：{1}", 1, mlex.Message));
                    throw new Exception("エクスポートCSV読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                }

                PDGroup pdGroup = null;
                // row is the 1-based number of the record being read. It is bumped before
                // ReadFields so that a malformed record is logged with its own number.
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

                    PDGroup rowGroup
                        = new PDGroup(fields
                            .Select( f=> Util.UnEscapeCSV(f)) 
                            .ToArray());

                    // A member-less row is a group row. It closes the group built so far, which is
                    // yielded, and becomes the new current group.
                    if (0 == rowGroup.members.Count)
                    {
                        if (pdGroup != null)
                        {
                            yield return pdGroup;
                        }
                        pdGroup = rowGroup;
                    }
                    else
                    {
                        // A member row is valid only right after its group row or another member
                        // row of the same name. For example, rows G1, G1+m1, G1+m2, G2 yield G1
                        // with two members when G2 arrives. A member row before any group row, or
                        // under a different name, throws.
                        if (pdGroup != null && pdGroup.name == rowGroup.name)
                        {
                            // Only the first member parsed from a member row is taken.
                            pdGroup.AddMember(rowGroup.members.ElementAt(0));
                        }
                        else
                        {
                            throw new Exception("エクスポートCSV読み込みエラー、グループメンバーの位置が不正です。：" + csvPath);
                        }
                    }
                }

                // The last group has no following group row to close it, so it is yielded here.
                if (pdGroup != null)
                {
                    yield return pdGroup;
                }
            }
        }
    }
}
