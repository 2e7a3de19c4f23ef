/*
 * Writes the TVA rate and the printer flag to Config and reads them back; config filters names
 * with a % pattern, where "epson%" matches "Epson TM-T20II".
 */
using System.Collections.Generic;
using Xunit;

namespace caisse
{
    public class ConfigTests : Base
    {
        [Fact]
        public void Configuration()
        {
            db.updatetva("Config", "TVA", "5,5");
            Assert.Equal(5.5.ToString(), db.configtva("Config"));

            db.updatepson("Config", "Epson TM-T20II", 1);
            Assert.Equal("1", db.configepson("Config"));
            Assert.Equal(new List<string> { "Epson TM-T20II;1" }, db.config("Config", "epson%"));
        }
    }
}
