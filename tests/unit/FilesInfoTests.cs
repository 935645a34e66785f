using System.IO;
using NUnit.Framework;
using WebFilesTable;

namespace UnitTests
{
    [TestFixture]
    public class FilesInfoTests
    {
        [Test]
        public void ListsTopLevelFilesAndTheirTotal()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllBytes(Path.Combine(dir, "a.jpg"), new byte[1536]);
            File.WriteAllBytes(Path.Combine(dir, "b.txt"), new byte[10]);
            File.WriteAllBytes(Path.Combine(dir, "sub", "c.txt"), new byte[100]);
            FilesInfo info = new FilesInfo();
            try
            {
                // Only the two top-level files count: 1536 + 10 = 1546 bytes. sub/c.txt is not
                // included.
                Assert.AreEqual(1546, info.FilesDataBind(dir));
                Assert.AreEqual(2, info.RowsCount);
                // FileLength is text in KB with one decimal: 1536 / 1024 = 1.5.
                Assert.AreEqual("1.5", info.FilesTable.Select("FileName = 'a.jpg'")[0]["FileLength"]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Test]
        public void MissingFolderGivesAnEmptyTable()
        {
            FilesInfo info = new FilesInfo();
            // A folder that does not exist returns 0 and still yields the four-column table, with
            // no rows.
            Assert.AreEqual(0, info.FilesDataBind(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
            Assert.AreEqual(0, info.RowsCount);
            Assert.AreEqual(4, info.FilesTable.Columns.Count);
            Assert.AreEqual(0, info.FilesTable.Rows.Count);
        }
    }
}
