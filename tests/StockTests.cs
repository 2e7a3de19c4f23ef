/*
 * Checks stock handling: mirroring Article into ArticleStock, ingredient doses per article in
 * DoseStock, the foreign keys between them, and consumption computed from the sales history over a
 * date range.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace caisse
{
    public class StockTests : Base
    {
        [Fact]
        public void StockEtDoses()
        {
            db.ajouter("Article", "Mojito", "7,50");
            db.ajouter("Article", "Café", "1,20");
            // With "insert" it lists articles not yet in ArticleStock; after
            // majarticlestock("insert") that list is empty.
            Assert.Equal(new List<string> { "1;Mojito", "2;Café" }, db.affichermajstock("insert"));
            db.majarticlestock("insert");
            Assert.Equal(new List<string> { "2;Café", "1;Mojito" }, db.afficherstock("ArticleStock"));
            Assert.Empty(db.affichermajstock("insert"));

            db.modifier("Article", "Expresso", "1,20", "2");
            // After the rename, "update" lists only the changed article, and applying it renames
            // the stock row.
            Assert.Equal(new List<string> { "2;Expresso" }, db.affichermajstock("update"));
            db.majarticlestock("update");
            Assert.Equal(new List<string> { "2;Expresso", "1;Mojito" }, db.afficherstock("ArticleStock"));

            db.ajouterdosestock("DoseStock", "1", "Rhum", "4", "cl");
            db.ajouterdosestock("DoseStock", "1", "Menthe", "2,5", "g");
            db.ajouterdosestock("DoseStock", "2", "Café", "7", "g");
            // Rows are article id;dose id;ingredient;quantity;unit, newest dose first, with
            // quantities shown to two decimals.
            Assert.Equal(new List<string> { "1;2;Menthe;2,50;g", "1;1;Rhum;4,00;cl" }, db.afficherdosestock("DoseStock", "1"));
            // The first id is the target article and the second is the dose, so Menthe (dose 2)
            // moves to article 2.
            db.majdosestock("DoseStock", "2", "2");
            Assert.Equal(new List<string> { "2;3;Café;7,00;g", "2;2;Menthe;2,50;g" }, db.afficherdosestock("DoseStock", "2"));

            db.supprimer("Article", "1");
            // The deleted article's ArticleStock row remains and doublonstock reports it, while
            // articlestock lists the stock rows whose article still exists.
            Assert.Equal(new List<string> { "1;Mojito" }, db.doublonstock());
            Assert.Equal(new List<string> { "2;Expresso" }, db.articlestock());
        }

        [Fact]
        public void LesClesEtrangeresSontActives()
        {
            db.ajouter("Article", "Mojito", "7,50");
            db.majarticlestock("insert");
            db.ajouterdosestock("DoseStock", "1", "Rhum", "4", "cl");

            // Article 99 does not exist, so the move fails with one message box and the dose stays
            // with article 1.
            Assert.Equal(1, Boites(() => db.majdosestock("DoseStock", "99", "1")));
            Assert.Single(db.afficherdosestock("DoseStock", "1"));

            db.supprimer("ArticleStock", "1");
            // Deleting the stock row also removes its doses.
            Assert.Empty(db.afficherdosestock("DoseStock", "1"));
        }

        [Fact]
        public void Consommation()
        {
            db.ajouter("Article", "Mojito", "7,50");
            db.ajouter("Article", "Mojito", "7,50");
            db.ajouter("Article", "Burger", "9");
            db.majarticlestock("insert");
            db.ajouterdosestock("DoseStock", "1", "Rhum", "4", "cl");
            db.ajouterdosestock("DoseStock", "2", "Rhum", "5", "cl");
            db.ajouterdosestock("DoseStock", "3", "Steak", "150", "g");
            db.ajouterdosestock("DoseStock", "3", "Pain", "1", "u");
            db.ajouterhistorique("Historique", "1", "Mojito", "7,50");
            db.ajouterhistorique("Historique", "2", "Mojito", "7,50");
            db.ajouterhistorique("Historique", "3", "Burger", "9");
            db.ajouterhistorique("Historique", "3", "Burger", "9");
            string jour = DateTime.Now.ToString("dd/MM/yyyy");
            string debut = jour + " 00:00:00.000", fin = jour + " 23:59:59.999";

            // Sales are grouped by article name, so the two Mojito ids count together as 2; two
            // Burgers at 150 g give 300 g, and one Pain each gives 2 u.
            Assert.Equal(new List<string> { "2;Burger;Pain;1,00;u;2,00;u", "2;Burger;Steak;150,00;g;300,00;g", "2;Mojito;Rhum;5,00;cl;10,00;cl" }, db.calculstock(debut, fin));
            // Each ingredient is totalled, then cl becomes litres and g becomes kg: 10 cl is 0,100
            // litre, 300 g is 0,300 kg, and u stays as it is.
            Assert.Equal(new List<string> { "Pain;2,00;u;2,000;u", "Rhum;10,00;cl;0,100;litre", "Steak;300,00;g;0,300;kg" }, db.calculstockconso(debut, fin));
        }
    }
}
