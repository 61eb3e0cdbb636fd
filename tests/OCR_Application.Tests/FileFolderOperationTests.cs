/*
 * Checks that writing appends rather than overwrites: two writes of the same text must produce the
 * expected Shift_JIS bytes, then those bytes twice.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace OCR_Application.Tests
{
    public class FileFolderOperationTests
    {
        [Fact]
        public void SaveWritesShiftJisAndAppendsToTheFile()
        {
            // GetTempFileName creates an empty file, so the first append starts from zero bytes.
            var filePath = Path.GetTempFileName();
            try
            {
                var operation = new myClass_File_Folder_Operation();
                var shiftJis = new byte[] { 0x93, 0xFA, 0x96, 0x7B, 0x8C, 0xEA };

                operation.DataOutput_Shift_jis(filePath, true, new StringBuilder("日本語"));
                Assert.Equal(shiftJis, File.ReadAllBytes(filePath));

                operation.DataOutput_Shift_jis(filePath, true, new StringBuilder("日本語"));
                Assert.Equal(shiftJis.Concat(shiftJis), File.ReadAllBytes(filePath));
            }
            finally
            {
                File.Delete(filePath);
            }
        }
    }
}
