/*
 * Formats doubles with a comma decimal separator and turns comma strings back into dot form.
 */
using System.Globalization;

namespace caisse
{
    public static class DecimalSeparator
    {
        public static string Separator(this double dble, bool deci3)
        {
            // Assigner le bon séparateur décimal
            var culture = new CultureInfo("fr-FR");
            NumberFormatInfo nfi = culture.NumberFormat;
            nfi.NumberDecimalSeparator = ",";

            // With deci3, 3.5 gives "3,500", otherwise "3,50", and the format rounds any extra
            // digits.
            if (deci3) return dble.ToString("0.000", nfi);

            return dble.ToString("0.00", nfi);

        }

        public static string Separator_Us(this string str)
        {
            // Every comma is replaced, so "3,50" becomes "3.50".
            return str.Replace(",", ".");
        }
    }

}
