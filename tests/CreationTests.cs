/*
 * Runs createTable on caisse.db and reads the schema straight from sqlite_master, expecting six
 * tables, the date_heure_index index and two default Config rows set to 0.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using Xunit;

namespace caisse
{
    public class CreationTests
    {
        [Fact]
        public void CreeLesTablesEtLaConfig()
        {
            new createDB().createTable();

            List<string> tables = new List<string>();
            using (SQLiteConnection con = new SQLiteConnection("Data Source=caisse.db;Version=3;"))
            {
                con.Open();
                // Names starting with sqlite are SQLite's own objects and are left out, and
                // sorting by name fixes the order compared below.
                SQLiteCommand cmd = new SQLiteCommand("select name from sqlite_master where type in ('table','index') and name not like 'sqlite%' order by name", con);
                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read()) tables.Add((string)rdr["name"]);
                }
            }
            Assert.Equal(new[] { "Article", "ArticleStock", "Config", "DoseStock", "Historique", "Ticket", "date_heure_index" }, tables);
            Assert.Equal(new List<string> { "TVA;0", "Epson TM-T20II;0" }, new Database().config("Config", "%"));
        }
    }
}
