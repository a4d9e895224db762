/*
 * Builds timestamped names for archived import data and moves import files into the archive. The
 * static constructor fixes one timestamp for the run, so every name produced shares it. It creates
 * the dated folder only when systemOption.IsImportDataAsSave is set.
 */
using System;
using System.IO;

namespace AD_Tool.Common
{
    public class IOUtil
    {
        private static readonly string ImportDataFileFormat;
        private static readonly string ImportDataDirPath;

        static IOUtil()
        {
            DateTime now = DateTime.Now;
            // {0} and {1} are filled in later with the base name and extension, so "users.csv"
            // becomes "users_<yyyyMMdd_HHmmss>.csv".
            ImportDataFileFormat = "{0}_" + now.ToString("yyyyMMdd_HHmmss") + "{1}";
            ImportDataDirPath = Path.Combine(Global.IMPORT_DATA_FOLDER, now.ToString("yyyyMMdd"));
            if (Global.systemOption.IsImportDataAsSave)
            {
                Directory.CreateDirectory(ImportDataDirPath);
            }
        }

        private IOUtil()
        {
            // 静的クラス
        }

        /// <summary>
        /// コンテキスト情報付きのファイル名を取得
        /// </summary>
        public static string GetImportDataFileName(string baseFileName)
        {
            string baseFileWithoutExt = Path.GetFileNameWithoutExtension(baseFileName);
            string ext = Path.GetExtension(baseFileName);
            return string.Format(ImportDataFileFormat, baseFileWithoutExt, ext);
        }

        /// <summary>
        /// コンテキスト情報付きのパスを取得
        /// </summary>
        public static string GetImportDataFilePath(string baseFileName)
        {
            return Path.Combine(ImportDataDirPath, GetImportDataFileName(baseFileName));
        }

        /// <summary>
        /// インポートファイルをインポートデータディレクトリに移動
        /// </summary>
        public static void MoveToImportDataDir(string fileName)
        {
            // Archive runs first. If it throws, Delete is never reached and the source file stays.
            new Import.ImportArchiver().Archive(fileName);
            File.Delete(fileName);
        }
    }
}
