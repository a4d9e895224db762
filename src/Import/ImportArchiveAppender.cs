/*
 * Keeps running archive files of the user, group and member rows that were imported, one CSV per
 * kind under the import data folder. Each Archive overload only picks the target path.
 * ArchiveImports does the writing and does nothing unless IsImportDataAsSave is set. Rows are
 * appended, so successive batches land in the same file.
 */
using AD_Tool.Common;
using AD_Tool.ExportDB;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AD_Tool.Import
{
    public class ImportArchiveAppender : ImportArchiver
    {
        readonly string ImportUserSavePath;
        readonly string ImportGroupSavePath;
        readonly string ImportMemberSavePath;

        public ImportArchiveAppender()
        {
            ImportUserSavePath = IOUtil.GetImportDataFilePath(Global.IMPORT_USER_CSV);
            ImportGroupSavePath = IOUtil.GetImportDataFilePath(Global.IMPORT_GROUP_CSV);
            ImportMemberSavePath = IOUtil.GetImportDataFilePath(Global.IMPORT_MEMBER_CSV);
        }

        public void Archive(IEnumerable<PDUser> import, string[] columns)
        {
            ArchiveImports(ImportUserSavePath, import, columns);
        }

        public void Archive(IEnumerable<PDGroup> import, string[] columns)
        {
            ArchiveImports(ImportGroupSavePath, import, columns);
        }

        public void Archive(IEnumerable<PDMember> import, string[] columns)
        {
            ArchiveImports(ImportMemberSavePath, import, columns);
        }

        /// <summary>
        /// Each element is written as its ToString result, so the row format is whatever the
        /// element type produces.
        /// </summary>
        protected void ArchiveImports<T>(string saveFilePath, IEnumerable<T> import, string[] columns)
        {
            if (!Global.systemOption.IsImportDataAsSave)
            {
                return;
            }
            // When the file already exists, the new rows go after its contents and no header is
            // added. A header is written only when the file is created here.
            var append = File.Exists(saveFilePath);
            // Archives are written in Shift_JIS, the same encoding as the upload files.
            using (var sw = new StreamWriter(saveFilePath, append, Encoding.GetEncoding("shift_jis")))
            {
                //改行コードをLFに指定
                sw.NewLine = "\n";

                if (!append)
                {
                    sw.WriteLine(columns.ToCSVString());
                }

                foreach (var i in import)
                {
                    sw.WriteLine(i.ToString());
                }
            }
        }

    }
}
