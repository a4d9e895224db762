using System;
using System.IO;
using Xunit;

// The program works in its current folder, so tests run one at a time, each in a fresh folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AD_Tool.Tests
{
    public abstract class WorkFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "ad_tool_test_" + Guid.NewGuid().ToString("N"));

        protected WorkFolder()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
