/*
 * Checks the converters between dd/MM/yyyy and yyyy-MM-dd, the number and padding helpers, and
 * Article's description.
 */
using Xunit;

namespace caisse
{
    public class OutilsTests : Base
    {
        [Fact]
        public void Dates()
        {
            Assert.Equal("14/03/2025", ConvDate.ToFr("2025-03-14"));
            Assert.Equal("14/03/2025 09:05:07.123", ConvDate.ToFr("2025-03-14 09:05:07.123"));
            Assert.Equal("2025-03-14", ConvDate.ToUs("14/03/2025"));
            Assert.Equal("2025-03-14 09:05:07.123", ConvDate.ToUs("14/03/2025 09:05:07.123"));
            // Input that does not match the two-digit pattern exactly, such as a one-digit month
            // or a two-digit year, yields an empty string.
            Assert.Equal("", ConvDate.ToFr("2025-3-14"));
            Assert.Equal("", ConvDate.ToUs("14/03/25"));

            string resultat = null;
            // Null opens one message box and still returns an empty string.
            Assert.Equal(1, Boites(() => resultat = ConvDate.ToFr(null)));
            Assert.Equal("", resultat);
        }

        [Fact]
        public void Formats()
        {
            Assert.Equal("2,50", 2.5.Separator(false));
            // The flag selects three decimals instead of two, so 0,1236 rounds to 0,124.
            Assert.Equal("0,124", 0.1236.Separator(true));
            Assert.Equal("1.5", "1,5".Separator_Us());

            // The default fill is an underscore, and the 5 spare places split as 2 left and 3
            // right. A width shorter than the text leaves it unchanged.
            Assert.Equal("__AB___", "AB".PadCenter(7));
            Assert.Equal("AB*", "AB".PadCenter(3, '*'));
            Assert.Equal("ABCD", "ABCD".PadCenter(3));

            Assert.Equal("Savon, 12/2025", new Article { article = "Savon", validite = "12/2025" }.description);
        }
    }
}
