/*
 * Sets the drag effect for a drop target: file drops are accepted as a copy and anything else is
 * refused.
 */
using System.Windows;

namespace OCR_Application
{
    /// <summary>
    /// リストボックスへのファイルのドラッグ
    /// </summary>
    public class myClass_ListBox_Control
    {
        public void DorgEnter(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }
    }
}
