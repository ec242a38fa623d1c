using System;
using System.IO;
using Allabex.DWH2.DataModel.Data;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>A grid row with a name and an id, as the steps' grids hold.</summary>
    public class NamedRow : ITestableData
    {
        public string Name { get; set; }
        public int Id { get; set; }
    }

    /// <summary>A fresh store file of its own for one test ($AUTOTEST_STORE), deleted afterwards.</summary>
    public abstract class StoreFile : IDisposable
    {
        protected readonly string StorePath = Path.Combine(Path.GetTempPath(), "autotest-" + Guid.NewGuid().ToString("N") + ".xml");

        protected StoreFile() { Environment.SetEnvironmentVariable("AUTOTEST_STORE", StorePath); }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("AUTOTEST_STORE", null);
            File.Delete(StorePath);
        }
    }
}
