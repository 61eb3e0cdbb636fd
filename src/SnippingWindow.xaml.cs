/*
 * Builds a full-desktop overlay on which the user drags a rectangle, then saves that part of the
 * screen as a PNG for OCR. On load, the window grows to cover every monitor. Mouse down records
 * the start point and captures the mouse, mouse moves redraw the selection, and mouse up converts
 * both corners to screen coordinates, copies those pixels and closes. The start point and drag
 * flag are shared between the handlers, so a press must come before any move or release takes
 * effect.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Forms;

namespace OCR_Application
{
    /// <summary>
    /// SnippingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SnippingWindow : Window
    {
        /// <summary>
        /// Drag start point, relative to the Path that got the press; DrawStroke and CaptureScreen
        /// both read it as the fixed corner.
        /// </summary>
        private System.Windows.Point _position;
        /// <summary>
        /// True only between a press and a release, so moves without a held button draw nothing.
        /// </summary>
        private bool _trimEnable;

        public SnippingWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // プライマリスクリーンの解像度を取得
            Screen primaryScreen = Screen.PrimaryScreen;
            // Starts from the primary screen, then the loop widens the bounds, e.g. 1920x1080 at
            // x=0 plus 1280x1024 at x=-1280 gives Left -1280, Top 0, Height 1080, Width 3200.
            this.Left = primaryScreen.Bounds.Left;
            this.Top = primaryScreen.Bounds.Top;
            // Width starts at zero because the loop adds every screen's width, the primary one
            // included.
            this.Width = 0;
            this.Height = primaryScreen.Bounds.Height;

            // 接続されたすべてのスクリーンの解像度を取得
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                // 一番左のスクリーンの左端の位置を取得
                if (this.Left > screen.Bounds.Left)
                {
                    this.Left = screen.Bounds.Left;
                }

                // 一番上のスクリーンの上端の位置を取得
                if (this.Top > screen.Bounds.Top)
                {
                    this.Top = screen.Bounds.Top;
                }

                // 一番縦長のスクリーンの高さを取得
                if (this.Height < screen.Bounds.Height)
                {
                    this.Height = screen.Bounds.Height;
                }

                // 全てのスクリーンの解像度を足した値を取得
                this.Width += screen.Bounds.Width;
            }
            // The first geometry spans the whole window; the selection later goes into the second.
            ScreenArea.Geometry1 = new RectangleGeometry(new Rect(0, 0, this.Width, this.Height));
        }

        /// <summary>
        /// マウスが押されたイベント
        /// </summary>
        private void DrawingPath_MouseLeftButtonDown(object i_sender, MouseButtonEventArgs i_e)
        {
            var sender = i_sender as System.Windows.Shapes.Path;
            if (sender == null)
            {
                return;
            }
            var position = i_e.GetPosition(sender);
            this._position = position;
            this._trimEnable = true;
            this.Cursor = System.Windows.Input.Cursors.Cross;
            // Capturing keeps move and release events coming to this Path even when the pointer
            // leaves it.
            sender.CaptureMouse();
        }

        /// <summary>
        /// マウスの左ボタンが離された時のイベント
        /// </summary>
        private void DrawingPath_MouseLeftButtonUp(object i_sender, MouseButtonEventArgs i_e)
        {
            var sender = i_sender as System.Windows.Shapes.Path;
            if (sender == null)
            {
                return;
            }
            var position = i_e.GetPosition(sender);
            this._trimEnable = false;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            sender.ReleaseMouseCapture();
            // The capture runs before Close so PointToScreen still has a live window to convert
            // against.
            this.CaptureScreen(position);
            Close();
        }

        /// <summary>
        /// マウスポインタが動いたときのイベント
        /// </summary>
        private void DrawingPath_MouseMove(object i_sender, System.Windows.Input.MouseEventArgs i_e)
        {
            if (!this._trimEnable)
            {
                return;
            }
            var sender = i_sender as System.Windows.Shapes.Path;
            if (sender == null)
            {
                return;
            }
            var position = i_e.GetPosition(sender);
            this.DrawStroke(position);
        }

        private void DrawStroke(System.Windows.Point point)
        {
            // Takes the smaller coordinates as the corner so any drag direction works, e.g. start
            // (200,150) and pointer (50,300) give a rectangle at (50,150), 150 by 150.
            var left = this._position.X < point.X ? this._position.X : point.X;
            var top = this._position.Y < point.Y ? this._position.Y : point.Y;
            var width = Math.Abs(point.X - this._position.X);
            var height = Math.Abs(point.Y - this._position.Y);
            ScreenArea.Geometry2 = new RectangleGeometry(new Rect(left, top, width, height));
        }


        private void CaptureScreen(System.Windows.Point point)
        {
            System.Windows.Point point1 = this.PointToScreen(this._position);
            System.Windows.Point point2 = this.PointToScreen(point);

            // 座標を指定
            int x = point1.X < point2.X ? (int)point1.X : (int)point2.X;
            int y = point1.Y < point2.Y ? (int)point1.Y : (int)point2.Y;

            // サイズを指定
            int width = (int)Math.Abs(point2.X - point1.X);
            int height = (int)Math.Abs(point2.Y - point1.Y);

            // A click without dragging gives zero size; it returns without saving, and
            // DialogResult is left unset.
            if (width == 0 || height == 0)
            {
                return;
            }

            using (Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // 画面をコピー
                g.CopyFromScreen(new System.Drawing.Point(x, y), new System.Drawing.Point(0, 0), bmp.Size);

                // Saves to the forOCR folder under Documents, creating it on first use.
                var directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\forOCR";
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // The file name is the same on every capture.
                bmp.Save(System.IO.Path.ChangeExtension(System.IO.Path.Combine(directoryPath, "image"), "png"), ImageFormat.Png);
            }
            // A true result tells the code that opened this window with ShowDialog that a new
            // image was saved.
            DialogResult = true;
        }
    }
}
