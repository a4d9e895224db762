/*
 * Writes a Shift_JIS batch file that runs the information-retrieval VBScript into
 * Global.AD_EXPORT_CSV, imports that CSV with APP_PATH, deletes it, and then returns to the
 * caller's directory.
 */
using System;
using AD_Tool.Common;

namespace AD_Tool.GUI
{
    public class BatchFile
    {
        private String vbsPath;
        private Boolean withExport;

        public BatchFile(string vbsPath, bool withExport)
        {
            this.vbsPath = vbsPath;
            this.withExport = withExport;
        }

        /// <summary>
        /// cscript「Active Directory情報取得スクリプト」するバッチファイルを作成。
        /// </summary>
        /// <param name="batchPath">バッチファイルの保存先</param>
        /// <returns>true/false</returns>
        public Boolean CreateBatch(String batchPath)
        {
            // Overwrites any existing file at batchPath; I/O exceptions are not caught and reach
            // the caller.
            using (var sw = new System.IO.StreamWriter(batchPath, false, System.Text.Encoding.GetEncoding("shift_jis")))
            {
                String[] arr = {
                    "@echo off"
                  , "set curdir=%CD%"
                  , "set scrdir=%~dp0"
                  , "cd %scrdir%"
                  , "{0}"
                  , "{1}"
                  , "{2}"
                  , "cd %curdir%"
                };

                var batString = string.Join("\r\n", arr);
                // The three commands fill placeholders {0}, {1} and {2} in order; arr has no other
                // braces, so String.Format has nothing else to substitute.
                var vbsCommand = String.Format("cscript {0} {1}", vbsPath, Global.AD_EXPORT_CSV);
                var adCommand = String.Format("{0} -i {1}", Global.APP_PATH, Global.AD_EXPORT_CSV);

                if (this.withExport)
                {
                    // With withExport, APP_PATH gets "-e -i" plus the CSV path instead of only
                    // "-i" plus the CSV path.
                    adCommand = String.Format("{0} -e -i {1}", Global.APP_PATH, Global.AD_EXPORT_CSV);
                }

                var delCommand = String.Format("del {0}", Global.AD_EXPORT_CSV);

                sw.WriteLine(String.Format(batString, vbsCommand, adCommand, delCommand));
            }
            // Always true once the file is written.
            return true;

        }
    }
}
