/*
 * Lets shared code observe raw key presses on an editor. A caller passes KeyPress a native key
 * value and an up/down flag. The editor then raises KeyPressed with that native value, the code
 * KeyboardUtils.ToKeyCode derives from it, and the flag.
 */
using System;
using Android.Content.Res;
using AndroidX.AppCompat.Widget;
using NordaLix.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace NordaLix.Xamarin {
    public class KeyPressedEventArgs : System.EventArgs
    {
        public long Code;
        public long Native;
        public bool Up;

        public KeyPressedEventArgs(long code, long native, bool up) {
            Native = native;
            Code = code;
            Up = up;
        }
    }

    public class AdvancedEditor : Editor {

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public AdvancedEditor() { }

        public void KeyPress(long native, bool up) {
            KeyPressed?.Invoke(this, new KeyPressedEventArgs(KeyboardUtils.ToKeyCode(native), native, up));
        }
    }
}
