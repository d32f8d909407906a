/*
 * Changes the system volume by faking presses of the media volume keys through the Win32
 * keybd_event call. Each public method sends a key-down event and then a key-up event for one
 * virtual key, so Windows sees a full keystroke. MapVirtualKey supplies the matching scan code.
 */
namespace GameBox.Utils
{
    class AutoSound
    {
        /// <summary>
        /// 模拟键盘事件 keybd_event
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
        private static extern byte MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// Virtual-key codes for the mute, volume-down and volume-up media keys.
        /// </summary>
        const byte VK_VOLUME_MUTE = 0xAD;
        const byte VK_VOLUME_DOWN = 0xAE;
        const byte VK_VOLUME_UP = 0xAF;
        /// <summary>
        /// Flags for keybd_event: the extended-key marker, which is sent on both events, and the
        /// key-release marker, which is sent only on the second.
        /// </summary>
        const uint KEYEVENTF_EXTENDEDKEY = 0x1;
        const uint KEYEVENTF_KEYUP = 0x2;

        /// <summary>
        /// 声音增大
        /// </summary>
        public static void VolumeUp()
        {
            // Down then up. Without the second call the key would stay logically held.
            keybd_event(VK_VOLUME_UP, MapVirtualKey(VK_VOLUME_UP, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_UP, MapVirtualKey(VK_VOLUME_UP, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
        /// <summary>
        /// 声音变小
        /// </summary>
        public static void VolumeDown()
        {
            keybd_event(VK_VOLUME_DOWN, MapVirtualKey(VK_VOLUME_DOWN, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_DOWN, MapVirtualKey(VK_VOLUME_DOWN, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
        /// <summary>
        /// 静音
        /// </summary>
        public static void Mute()
        {
            keybd_event(VK_VOLUME_MUTE, MapVirtualKey(VK_VOLUME_MUTE, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_MUTE, MapVirtualKey(VK_VOLUME_MUTE, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
    }
}
