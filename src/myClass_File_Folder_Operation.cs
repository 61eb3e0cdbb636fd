/*
 * Lets the user pick a .txt save path and writes text there in Shift_JIS. The code-page provider
 * is registered once for the type so that this encoding can be looked up by name.
 */
using System.IO;
using System.Text;

namespace OCR_Application
{
    /// <summary>
    /// ファイルの保存先の選択と書き出し
    /// </summary>
    public class myClass_File_Folder_Operation
    {
        static myClass_File_Folder_Operation()
        {
            // Shift_JISを使えるようにする
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public string SaveFileDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "テキストファイル (*.txt)|*.txt";
            if (dialog.ShowDialog() != true)
            {
                // Null means the dialog was not confirmed, so callers must check for it before
                // writing.
                return null;
            }
            return dialog.FileName;
        }

        public void DataOutput_Shift_jis(string filePath, bool append, StringBuilder data)
        {
            using (var writer = new StreamWriter(filePath, append, Encoding.GetEncoding("shift_jis")))
            {
                writer.Write(data.ToString());
            }
        }
    }
}
