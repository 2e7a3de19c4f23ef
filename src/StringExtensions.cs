/*
 * Centres a string within a fixed width by padding both sides with one character.
 */
using System;

namespace caisse
{
    public static class StringExtensions
    {
        public static string PadCenter(this string str, int totalWidth, Char paddingChar = '_')
        {
            int width = totalWidth - str.Length;
            // A string at or over totalWidth comes back unchanged, and a single spare character
            // goes on the right.
            if (width <= 1)
            {
                if (width == 1)
                {
                    return str.PadRight(totalWidth, paddingChar);
                }
                return str;
            }

            // Odd padding favours the right: "ab" at width 7 leaves 5, pads left to 4 ("__ab"),
            // then right to "__ab___".
            int newWidth = (width / 2) + str.Length;
            return str.PadLeft(newWidth, paddingChar).PadRight(totalWidth, paddingChar);
        }
    }
}
