/*
 * Holds two integer constants and four static colours, and both total colours are set to yellow.
 */
namespace caisse
{
    using System.Drawing;
    static class constants
    {
        public const int limit = 15;
        public const int expire = 30;
        public static Color color1 = Color.LightBlue;
        public static Color color2 = Color.White;
        public static Color colorTotal1 = Color.Yellow;
        public static Color colorTotal2 = Color.Yellow;
    }
}
