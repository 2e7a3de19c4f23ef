/*
 * Converts date strings between the year-first form with dashes and the day-first form with
 * slashes, in both directions. Each method handles a bare date of 10 characters or a date with a
 * 12-character time suffix of 23 characters. Any other length yields an empty string, and an
 * exception is shown in a message box and also yields an empty string.
 */
using System;
using System.Windows.Forms;

namespace caisse
{
    static class ConvDate
    {
        /// <summary>
        /// Reads fixed positions, so a 10-character "yyyy-MM-dd" gives "dd/MM/yyyy"; the characters
        /// at 4 and 7 are never checked, so any separator there passes.
        /// </summary>
        public static string ToFr(string date)
        {
            string resultat = "";

            try
            {
                if (date.Length == 10)
                {
                    string an = date.Substring(0, 4);
                    string mois = date.Substring(5, 2);
                    string jour = date.Substring(8, 2);
                    resultat = jour + "/" + mois + "/" + an;
                }

                // The 23-character form matches the "yyyy-MM-dd HH:mm:ss.fff" text that the
                // Historique default writes, and the 12 characters from index 11 are copied
                // unchanged after a space.
                if (date.Length == 23)
                {
                    string an = date.Substring(0, 4);
                    string mois = date.Substring(5, 2);
                    string jour = date.Substring(8, 2);
                    string reste = date.Substring(11, 12);
                    resultat = jour + "/" + mois + "/" + an + " " + reste;
                }
            }
            catch (Exception ex)
            {
                // A null date throws on Length, so the user sees this message and gets an empty
                // string back.
                MessageBox.Show("class ToFr " + ex.Message);
            }
            return resultat;
        }

        /// <summary>
        /// Inverse of ToFr: "dd/MM/yyyy" read at positions 0, 3 and 6 becomes "yyyy-MM-dd", and a
        /// 23-character value keeps its time suffix.
        /// </summary>
        public static string ToUs(string date)
        {
            string resultat = "";

            try
            {
                if (date.Length == 10)
                {
                    string an = date.Substring(6, 4);
                    string mois = date.Substring(3, 2);
                    string jour = date.Substring(0, 2);
                    resultat = an + "-" + mois + "-" + jour;
                }

                if (date.Length == 23)
                {
                    string an = date.Substring(6, 4);
                    string mois = date.Substring(3, 2);
                    string jour = date.Substring(0, 2);
                    string reste = date.Substring(11, 12);
                    resultat = an + "-" + mois + "-" + jour + " " + reste;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("class ToUs " + ex.Message);
            }
            return resultat;
        }
    }
}
