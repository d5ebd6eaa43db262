using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class AdvancedWebView : XFAndroidFullScreen.Controls.FullScreenEnabledWebView{
        public bool TransparentBackround { get; set; }

        public static int ANY = 0;
        public static int DOMAIN = 1;
        public static int URL = 2;

        public static string FILE = "file:///";

        public string Original;

        public bool AllowScroll { get; set; } = true;
        public bool AllowHorizontalScroll { get; set; } = true;

        public int Mode = ANY;

        public AdvancedWebView() {
            base.Navigating += CheckNavigating;
        }

        public string UserAgent;

        void CheckNavigating(object sender, WebNavigatingEventArgs e) {
            try {
                // Null URLs and local file addresses skip the check entirely, as does Mode ANY or
                // any Mode of zero or below.
                if (Mode > ANY && e.Url != null && !e.Url.StartsWith(FILE)) {
                    if (Mode == URL && e.Url != Original) {
                        e.Cancel = true;
                    }
                    else if (Mode == DOMAIN) {
                        var src = new Uri(e.Url);
                        var dst = new Uri(Original);
                        if (src.Host != dst.Host)
                            e.Cancel = true;
                    }
                }
            }
            catch (Exception ex) {
                // Any exception, such as new Uri failing on a null or malformed Original in DOMAIN
                // mode, is only logged, and the navigation goes ahead uncancelled.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }

        public AdvancedWebViewRenderer Renderer;

        public void Pause() {
            if (Renderer != null)
                Renderer.Pause();
        }

        public void Resume() {
            if (Renderer != null)
                Renderer.Resume();
        }
    }
}
