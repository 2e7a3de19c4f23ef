/*
 * Checks the sales history: the days with sales, the sales and their total between two dd/MM/yyyy
 * bounds, the same sales grouped by article, and deleting a range. A helper writes rows with fixed
 * timestamps straight into caisse.db, so bounds can be tested to the millisecond.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Xunit;

namespace caisse
{
    public class HistoriqueTests : Base
    {
        [Fact]
        public void Historique()
        {
            db.ajouterhistorique("Historique", "1", "Café", "1,20");
            db.ajouterhistorique("Historique", "1", "Café", "1,20");
            db.ajouterhistorique("Historique", "2", "Thé", "2,50");
            // Covering the whole of today catches the three sales just recorded, whatever the
            // clock says.
            string jour = DateTime.Now.ToString("dd/MM/yyyy");
            string debut = jour + " 00:00:00.000", fin = jour + " 23:59:59.999";

            Assert.Equal(new List<string> { jour }, db.afficherhistoriquedate("Historique"));
            List<string> ventes = db.afficherhistorique("Historique", debut, fin);
            Assert.Equal(3, ventes.Count);
            // Thé, the last sale recorded, comes third as article;prix;date, with the time
            // following the date.
            Assert.StartsWith("Thé;2,50;" + jour + " ", ventes[2]);
            Assert.Equal("4,90", db.historiquetotal("Historique", debut, fin));
            // Rows are count;article;unit price;total: two Café at 1,20 make 2,40, and adding Thé
            // gives the 4,90 above.
            Assert.Equal(new List<string> { "2;Café;1,20;2,40", "1;Thé;2,50;2,50" }, db.historiquestat("Historique", debut, fin));

            string total = null;
            // A range with no sales returns 0,00 without opening a message box.
            Assert.Equal(0, Boites(() => total = db.historiquetotal("Historique", "01/01/2001", "02/01/2001")));
            Assert.Equal("0,00", total);

            db.supprimerhistorique("Historique", debut, fin);
            Assert.Empty(db.afficherhistoriquedate("Historique"));
        }

        [Fact]
        public void LesBornesSontIncluses()
        {
            Vente("A", 1, "2025-01-01 00:00:00.000");
            Vente("B", 2, "2025-01-01 23:59:59.999");
            Vente("C", 4, "2025-01-02 12:00:00.000");
            Vente("D", 8, "2025-01-04 09:30:00.000");

            // Days come back distinct, ordered and in dd/MM/yyyy form; 03/01 has no sale and is
            // absent.
            Assert.Equal(new List<string> { "01/01/2025", "02/01/2025", "04/01/2025" }, db.afficherhistoriquedate("Historique"));
            Assert.Equal(new List<string> { "A;1,00;01/01/2025 00:00:00.000", "B;2,00;01/01/2025 23:59:59.999" },
                db.afficherhistorique("Historique", "01/01/2025 00:00:00.000", "01/01/2025 23:59:59.999"));
            // A date without a time also works as a bound: A+B+C = 1+2+4 = 7, and D on 04/01 falls
            // outside.
            Assert.Equal("7,00", db.historiquetotal("Historique", "01/01/2025", "03/01/2025"));

            // Both ends are inclusive, so B at the exact start and C at the exact end are deleted,
            // leaving A+D = 1+8 = 9.
            db.supprimerhistorique("Historique", "01/01/2025 23:59:59.999", "02/01/2025 12:00:00.000");
            Assert.Equal("9,00", db.historiquetotal("Historique", "01/01/2025", "31/12/2025"));
        }

        /// <summary>
        /// Stores the date as yyyy-MM-dd and the price as an integer; the reads above give them
        /// back as dd/MM/yyyy and 1,00.
        /// </summary>
        static void Vente(string article, int prix, string date)
        {
            using (SQLiteConnection con = new SQLiteConnection("Data Source=caisse.db;Version=3;"))
            {
                con.Open();
                SQLiteCommand cmd = new SQLiteCommand("insert into Historique (id,article,prix,date_heure) values (1,@article,@prix,@date)", con);
                cmd.Parameters.AddWithValue("@article", article);
                cmd.Parameters.AddWithValue("@prix", prix);
                cmd.Parameters.AddWithValue("@date", date);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
