/*
 * Runs Japanese text recognition on an image file and gathers the results in the txtMain box. The
 * start button or the Ctrl+Shift+Z global hot key minimises the window and shows a SnippingWindow
 * dialog. When that dialog returns true, resizeImage fits forOCR\image.png from the Personal
 * folder onto a 2560x1600 black canvas saved as image_resize.png, and pdf_convert_with_OCR
 * recognises that file and appends the text. TxtMemory keeps the box's text from before the last
 * appended result, so the return button and Ctrl+Shift+X restore it and recognise again, replacing
 * that result.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Text;
using System.Windows.Media.Animation;
using Windows.Globalization;
using Windows.Media.Ocr;
using System.Text.RegularExpressions;

namespace OCR_Application
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Text of txtMain just before the latest OCR result was appended; it stays null until the
        /// first recognition finishes.
        /// </summary>
        string TxtMemory;
        /// <summary>
        /// Global hot keys, created in the constructor and disposed in Window_Closing.
        /// </summary>
        図面検索君.GlobalHotKey.HotKey hotKeyOCR;
        図面検索君.GlobalHotKey.HotKey hotKeyReOCR;
        図面検索君.GlobalHotKey.HotKey hotKeyCopy;
        public MainWindow()
        {
            InitializeComponent();

            // All three keys use Ctrl+Shift: Z recognises a new region, X redoes the last one and
            // C copies the text.
            hotKeyOCR = new 図面検索君.GlobalHotKey.HotKey(図面検索君.GlobalHotKey.MOD_KEY.MOD_CONTROL | 図面検索君.GlobalHotKey.MOD_KEY.MOD_SHIFT, System.Windows.Forms.Keys.Z);
            hotKeyOCR.HotKeyPush += new EventHandler(HotKeyOCR_HotKeyPush);
            hotKeyReOCR = new 図面検索君.GlobalHotKey.HotKey(図面検索君.GlobalHotKey.MOD_KEY.MOD_CONTROL | 図面検索君.GlobalHotKey.MOD_KEY.MOD_SHIFT,System.Windows.Forms.Keys.X);
            hotKeyReOCR.HotKeyPush += new EventHandler(HotKeyReOCR_HotKeyPush);
            hotKeyCopy = new 図面検索君.GlobalHotKey.HotKey(図面検索君.GlobalHotKey.MOD_KEY.MOD_CONTROL | 図面検索君.GlobalHotKey.MOD_KEY.MOD_SHIFT,System.Windows.Forms.Keys.C);
            hotKeyCopy.HotKeyPush += new EventHandler(HotKeyOcrClipBoadCopy);
        }

        private void HotKeyOcrClipBoadCopy(object sender, EventArgs e)
        {
            System.Windows.Clipboard.SetText(txtMain.Text);
        }
        private void HotKeyOCR_HotKeyPush(object sender, EventArgs e)
        {
            // Because pdf_convert_with_OCR is async void, it returns at its first await, so the
            // window is set back to Normal before the recognised text is written.
            App.Current.MainWindow.WindowState=WindowState.Minimized;
            var snippingWindow = new SnippingWindow();
            if (snippingWindow.ShowDialog() == true)
            {
                pdf_convert_with_OCR();
            }
            App.Current.MainWindow.WindowState = WindowState.Normal;
        }

        private void HotKeyReOCR_HotKeyPush(object sender, EventArgs e)
        {
            // Going back to TxtMemory first makes the next result replace the previous one rather
            // than follow it.
            txtMain.Text=TxtMemory;
            HotKeyOCR_HotKeyPush(sender, e);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged from any spot that does not handle the left button
            // itself.
            DragMove();
        }

        //--- Formコントロール

        private void btnFormMinimaized_Click(object sender, RoutedEventArgs e)
        {
            App.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void btnFormMaximaized_Click(object sender, RoutedEventArgs e)
        {
            // A maximised window goes back to Normal, and any other state becomes Maximized.
            if (App.Current.MainWindow.WindowState == WindowState.Maximized) 
            {
                App.Current.MainWindow.WindowState = WindowState.Normal;
                return;
            }
                App.Current.MainWindow.WindowState = WindowState.Maximized;

        }
        private void bntFormClose_Click(object sender, RoutedEventArgs e)
        {
            App.Current.Shutdown();

        }

        private void listboxPDFfiles_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // A new myClass_ListBox_Control is made for each DragEnter and given the drag
            // arguments.
            var listBoxControl = new myClass_ListBox_Control();
            listBoxControl.DorgEnter(e);
        }
        
        //---OCR前処理
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            App.Current.MainWindow.WindowState = WindowState.Minimized;
            var snippingWindow = new SnippingWindow();
            if (snippingWindow.ShowDialog() == true)
            {
                pdf_convert_with_OCR();
            }
            App.Current.MainWindow.WindowState = WindowState.Normal;

        }

        /// <summary>
        /// OCR処理
        /// </summary>

        private async void pdf_convert_with_OCR()
        {

            string filePath;

            //リサイズ処理
            resizeImage();
            // This path must match the one resizeImage writes: the Personal folder plus
            // forOCR\image_resize.png.
            filePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            filePath = filePath + @"\forOCR" + @"\image_resize" + ".png";
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // pngをビットマップフレームへ変換
            WriteableBitmap bmpConvert = new WriteableBitmap(BitmapFrame.Create(fs));
            fs.Close();
            // 圧縮処理
            PngBitmapEncoder encoder = new PngBitmapEncoder();

            // The pixels are re-encoded as PNG into memory so that the WinRT BitmapDecoder can
            // read them through AsRandomAccessStream.
            encoder.Frames.Add(BitmapFrame.Create(bmpConvert));
            MemoryStream ms = new MemoryStream();
            encoder.Save(ms);
            ms.Position = 0;
            
            var stream = ms.AsRandomAccessStream();

            var lang = new Language("ja-JP");
            // ocr
          
            var decoder = await Windows.Graphics.Imaging.BitmapDecoder.CreateAsync(stream);
            var softwareBitmap = await decoder.GetSoftwareBitmapAsync();
            stream.Dispose();
            ms.Close();

            // TryCreateFromLanguage gives null when no ja-JP recognizer can be made; the user is
            // then told, and the box is left unchanged.
            var ocrEngine = OcrEngine.TryCreateFromLanguage(lang);
            if (ocrEngine == null)
            {
                MessageBox.Show("日本語のOCR言語がインストールされていません。");
                return;
            }
            var ocrResult = await ocrEngine.RecognizeAsync(softwareBitmap);

            // Removes every whitespace run, line breaks included, so the whole result becomes one
            // unbroken line; Latin words are joined too.
            var text = Regex.Replace(ocrResult.Text, @"[\s]+", "");
            
            // The snapshot is taken right before appending, for HotKeyReOCR_HotKeyPush and
            // btnRetrun_Click to restore.
            TxtMemory = txtMain.Text;
            // An empty box gets the text alone; otherwise a CRLF separates it from the earlier
            // results.
            if (txtMain.Text == "")
            {
                txtMain.Text = text;
            }
            else
            {
                txtMain.Text = txtMain.Text + "\r\n" + text;
            }


        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtMain.Text = null;
        }


        /// <summary>
        /// Scales by the smaller of the two ratios so the image fits inside 2560x1600 without
        /// distortion, enlarging small images as well. For example, 3000x1000 gives per =
        /// min(0.853, 1.6) = 0.853 and is drawn at 2560x853, while 1280x800 gives per 2 and fills
        /// the canvas.
        /// </summary>
        public void resizeImage()
        {
            string FilePath;

            FilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            FilePath = FilePath + @"\forOCR";
            using (Image image = Image.FromFile(FilePath + @"\image.png"))
            {
                //この幅以下になるように画像を縮小する
                int maxWidth = 2560;
                int maxHeight = 1600;
                //リサイズ
                float per = Math.Min(
                    (float)maxWidth / image.Width,
                    (float)maxHeight / image.Height);

                // The output is always 2560x1600, with the image at the top-left corner; any area
                // it does not cover stays black.
                using (var dest = new Bitmap(maxWidth, maxHeight))
                using (Graphics g = Graphics.FromImage(dest))
                 {

                    // The cast to int truncates, so a side can fall one pixel short of the canvas
                    // edge.
                    int width = (int)(image.Width * per);
                    int height = (int)(image.Height * per);
                    using SolidBrush aBrush = new SolidBrush(System.Drawing.Color.Black);
                    g.FillRectangle(aBrush, new RectangleF(0, 0, maxWidth, maxHeight));
                    g.DrawImage(image, 0,0, width, height);
                    //新しい画像ファイルに保存する
                    dest.Save(System.IO.Path.ChangeExtension(System.IO.Path.Combine(FilePath, "image_resize"), "png"), System.Drawing.Imaging.ImageFormat.Png);

                }
            }
        }


        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var myClass_File_Folder_Operation = new myClass_File_Folder_Operation();
            var outFilePath = myClass_File_Folder_Operation.SaveFileDialog();
            // A null path ends the handler without writing anything.
            if (outFilePath == null)
            {
                return;
            }
            StringBuilder csvDatainforsave;
            csvDatainforsave = new StringBuilder();

            csvDatainforsave.Append(txtMain.Text);

            // The text goes to the helper wrapped in a StringBuilder, together with a true flag.
            myClass_File_Folder_Operation.DataOutput_Shift_jis(outFilePath, true, csvDatainforsave);


        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetText(txtMain.Text);


        }

        private void btnRetrun_Click(object sender, RoutedEventArgs e)
        {
            txtMain.Text = TxtMemory;
            // This is the same restore-then-recognise step as the Ctrl+Shift+X hot key, run
            // through the start button's handler.
            this.btnStart_Click(sender, e);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each hot key is disposed when the window closes.
            hotKeyOCR.Dispose();
            hotKeyReOCR.Dispose();
            hotKeyCopy.Dispose();
        }
    }
}
