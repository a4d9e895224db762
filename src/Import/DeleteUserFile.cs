/*
 * Gathers users marked for deletion and writes them, a batch at a time, to numbered
 * delete_users_N.csv files through ImportUserFile's file writer. When enabled, the constructor
 * clears older numbered files in the current directory so that numbering can restart at 1.
 * DeleteUser queues a copy, AddBuffer writes a file whenever systemOption.importMax users are
 * waiting, and Sync, also run by Dispose, writes the rest.
 */
using AD_Tool.Common;
using AD_Tool.ExportDB;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace AD_Tool.Import
{
    public class DeleteUserFile : IDisposable
    {
        bool isEnable;

        public List<PDUser> import = new List<PDUser>();
        public int importNo = 1;

        public DeleteUserFile(bool isEnable)
        {
            this.isEnable = isEnable;

            if (!isEnable)
            {
                return;
            }

            Regex reg = new Regex(@"delete_users_\d+.csv");
            var files = Directory.GetFiles(Directory.GetCurrentDirectory()).Where(f => reg.IsMatch(f));
            foreach (var f in files)
            {
                File.Delete(f);
            }
        }

        protected void AddBuffer(PDUser pdUser)
        {
            import.Add(pdUser);
            // With importMax at 100, the hundredth queued user writes delete_users_N.csv, and the
            // list starts empty again.
            if (import.Count >= Global.systemOption.importMax)
            {
                FlushImport();
            }
        }

        public void DeleteUser(PDUser pdUser)
        {
            if (!isEnable)
            {
                return;
            }

            // The Delete marker and the blank password go on a shallow copy, so the caller's
            // PDUser keeps its own values.
            var user = pdUser.ShallowCopy();
            user.proc = PDUser.Proc.Delete;
            user.password = "";
            AddBuffer(user);
        }

        protected void FlushImport()
        {
            if (import.Count <= 0)
            {
                return;
            }

            ImportUserFile.CreateImportUserFile(string.Format("delete_users_{0}.csv", importNo), import);

            import.Clear();
            importNo++;
        }

        public void Sync()
        {
            while (import.Count > 0)
            {
                FlushImport();
            }
        }

        public void Dispose()
        {
            Sync();
        }
    }
}
