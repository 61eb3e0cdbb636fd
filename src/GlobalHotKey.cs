/*
 * Registers one system-wide key combination on a hidden native window created in the constructor.
 * Windows posts WM_HOTKEY to that window, WndProc turns it into HotKeyPush, and Dispose
 * unregisters the combination before destroying the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace 図面検索君.GlobalHotKey
{
    /// <summary>
    /// The values are the Win32 modifier flags passed as-is to RegisterHotKey, and each is a single
    /// bit so they can be ORed together.
    /// </summary>
    public enum MOD_KEY
    {
        MOD_CONTROL = 0x0002,
        MOD_SHIFT = 0x0004,
    }

    /// <summary>
    /// システム全体のホットキーを隠しウィンドウに登録し、押されたらHotKeyPushを発生させる
    /// </summary>
    public class HotKey : NativeWindow, IDisposable
    {
        private const int WM_HOTKEY = 0x0312;
        private const int HOTKEY_ID = 1;

        public event EventHandler HotKeyPush;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public HotKey(MOD_KEY modKey, Keys key)
        {
            CreateHandle(new CreateParams());
            RegisterHotKey(Handle, HOTKEY_ID, (uint)modKey, (uint)key);
        }

        protected override void WndProc(ref Message m)
        {
            // WParam carries the id given at registration, so only this instance's combination
            // raises the event.
            if (m.Msg == WM_HOTKEY && (int)m.WParam == HOTKEY_ID)
            {
                HotKeyPush?.Invoke(this, EventArgs.Empty);
            }
            base.WndProc(ref m);
        }

        public void Dispose()
        {
            UnregisterHotKey(Handle, HOTKEY_ID);
            DestroyHandle();
        }
    }
}
