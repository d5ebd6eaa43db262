/*
 * Maps currency codes to display symbols, so a code is turned into its symbol by a dictionary
 * lookup.
 */
using System.Collections.Generic;

namespace NordaLix.Utils
{
    /// <summary>
    /// A symbol can be shared: JPY and CNY both give "¥", and SEK, NOK and DKK all give "kr ". The
    /// trailing space lets "kr " + "5" read "kr 5".
    /// </summary>
    public static class CurrencyUtils
    {
        /// <summary>
        /// Symbol by ISO 4217 code; a code not listed here throws KeyNotFoundException on lookup.
        /// </summary>
        public static Dictionary<string, string> CURRENCIES = new Dictionary<string, string>
        {
            { "USD", "$" },
            { "EUR", "€" },
            { "GBP", "£" },
            { "JPY", "¥" },
            { "CNY", "¥" },
            { "CAD", "CA$" },
            { "AUD", "A$" },
            { "NZD", "NZ$" },
            { "MXN", "MX$" },
            { "BRL", "R$" },
            { "CHF", "CHF " },
            { "INR", "₹" },
            { "KRW", "₩" },
            { "RUB", "₽" },
            { "SEK", "kr " },
            { "NOK", "kr " },
            { "DKK", "kr " },
        };
    }
}
