/*
 * Collects groups marked for deletion and writes them in batches to numbered CSV files in the
 * current directory, named delete_groups_1.csv, delete_groups_2.csv and so on, using the group
 * import file format. Nothing here sends them to a server. When enabled, the constructor first
 * removes matching files. DeleteGroup queues a marked copy, AddBuffer writes a file once the batch
 * reaches systemOption.importMax, and Sync or Dispose writes whatever remains.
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
    public class DeleteGroupFile : IDisposable
    {
        bool isEnable;

        public List<PDGroup> import = new List<PDGroup>();
        /// <summary>
        /// Number of the next file. It starts at 1 and rises by one per written batch.
        /// </summary>
        public int importNo = 1;

        public DeleteGroupFile(bool isEnable)
        {
            this.isEnable = isEnable;

            if (!isEnable)
            {
                return;
            }

            // The pattern is tested against the full paths GetFiles returns, so any file whose
            // path contains a match is deleted.
            Regex reg = new Regex(@"delete_groups_\d+.csv");
            var files = Directory.GetFiles(Directory.GetCurrentDirectory()).Where(f => reg.IsMatch(f));
            foreach (var f in files)
            {
                File.Delete(f);
            }
        }

        protected void AddBuffer(PDGroup pdGroup)
        {
            import.Add(pdGroup);
            if (import.Count >= Global.systemOption.importMax)
            {
                FlushImport();
            }
        }

        public void DeleteGroup(PDGroup pdGroup)
        {
            if (!isEnable)
            {
                return;
            }

            // The Delete marker is set on a new PDGroup built from the argument, not on the
            // argument itself.
            var group = new PDGroup(pdGroup);
            group.proc = PDGroup.Proc.Delete;
            AddBuffer(group);
        }

        protected void FlushImport()
        {
            if (import.Count <= 0)
            {
                return;
            }

            ImportGroupFile.CreateImportGroupFile(string.Format("delete_groups_{0}.csv", importNo), import);

            import.Clear();
            importNo++;
        }

        public void Sync()
        {
            // FlushImport always empties the list, so this loop writes at most one file.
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
