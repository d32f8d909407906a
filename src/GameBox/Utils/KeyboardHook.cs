using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GameBox.Utils
{
    class KeyboardHook
    {
        public event KeyEventHandler KeyDownEvent;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        const int WH_KEYBOARD_LL = 13;
        const int WM_KEYDOWN = 0x100;
        const int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// 保持回调委托的引用，防止被垃圾回收
        /// </summary>
        private HookProc hookProc;
        private IntPtr hookHandle = IntPtr.Zero;

        public void Start()
        {
            if (hookHandle == IntPtr.Zero)
            {
                hookProc = KeyboardHookProc;
                hookHandle = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, GetModuleHandle(null), 0);
            }
        }

        private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            int message = wParam.ToInt32();
            if (nCode >= 0 && (message == WM_KEYDOWN || message == WM_SYSKEYDOWN) && KeyDownEvent != null)
            {
                Keys keyCode = (Keys)Marshal.ReadInt32(lParam);
                KeyDownEvent(this, new KeyEventArgs(keyCode));
            }
            return CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }
    }
}
