// Stand-in for Xamarin.Forms.Platform.Android: its own renderer registrations for the views the stand-in has renderers for.
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer (typeof (WebView), typeof (WebViewRenderer))]
[assembly: ExportRenderer (typeof (TableView), typeof (TableViewRenderer))]
