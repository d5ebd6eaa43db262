/*
 * Builds the publisher panel from AppPublisher. It passes the name and store ids to the base, then
 * sets a body line and adds buttons in order: Website, Terms, Privacy, an optional Donate, then
 * logout. Terms and Privacy use NordaLix's configured URLs when set and fixed site pages
 * otherwise.
 */
using NordaLix.Api;
using NordaLix.Api.iTunes;
using NordaLix.Utils;

namespace Pritario
{

    public class PritarioPublisher : AppPublisher
    {

        public static string ITUNES = "YOUR_ITUNES_APP_ID";
        public static string ANDROID = "Pritario";
        public static bool AddDonate { get; set; } = false;

        public PritarioPublisher() : base("Pritario®", ITUNES, ANDROID)
        {
            Body = "Pritario® is a 501c3 non-profit.";
            AddButton("Website", "https://www.filmreviews.example");
            AddButton("Terms", StringUtils.Blank(NordaLix.NordaLix.TermsUrl) ? "https://www.filmreviews.example/terms-of-use" : NordaLix.NordaLix.TermsUrl);
            AddButton("Privacy", StringUtils.Blank(NordaLix.NordaLix.PrivacyUrl) ? "https://www.filmreviews.example/privacy-policy" : NordaLix.NordaLix.PrivacyUrl);
            // AddDonate is static and read here, so it must be set before a publisher is
            // constructed. The app name is escaped into the donate link.
            if (AddDonate)
            {
                AddButton("Donate", "https://www.filmreviews.example/donate#utm_source=" + System.Uri.EscapeDataString(NordaLix.NordaLix.Name));
            }
            AddLogout();
        }
      }

}
