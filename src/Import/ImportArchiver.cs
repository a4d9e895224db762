/*
 * Copies a finished import file into the import data folder when IsImportDataAsSave is set. It
 * picks a free name so that earlier copies stay in place. Dispose does nothing.
 * ImportArchiveAppender extends this class with row-appending archives.
 */
using AD_Tool.Common;
using AD_Tool.ExportDB;
using System;
using System.IO;

namespace AD_Tool.Import
{
    public class ImportArchiver : IDisposable
    {
        public ImportArchiver()
        {
        }

        public void Archive(string filepath)
        {
            if (!Global.systemOption.IsImportDataAsSave)
            {
                return;
            }

            var path = IOUtil.GetImportDataFilePath(filepath);
            File.Copy(filepath, AutoRenameFile(path));
        }

        /// <summary>
        /// If data.csv exists, data_1.csv is tried, then data_2.csv, and so on until a name is
        /// free. The counter starts at 1 on every call.
        /// </summary>
        protected string AutoRenameFile(string filepath)
        {
            var dir = Path.GetDirectoryName(filepath);
            var fileName = Path.GetFileName(filepath);
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);

            var copyNo = 1;
            while (File.Exists(Path.Combine(dir, fileName)))
            {
                fileName = string.Format("{0}_{1}{2}", fileNameWithoutExt, copyNo++, extension);
            }
            return Path.Combine(dir, fileName);
        }

        public void Dispose()
        {
        }
    }
}
