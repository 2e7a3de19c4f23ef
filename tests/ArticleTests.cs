/*
 * Checks the article catalogue through Database: adding, listing, editing, searching and deleting
 * rows, and the refusal of a non-numeric id.
 */
using System.Collections.Generic;
using Xunit;

namespace caisse
{
    public class ArticleTests : Base
    {
        [Fact]
        public void Catalogue()
        {
            db.ajouter("Article", "Thé", "2,5");
            db.ajouter("Article", "Café", "1,20");
            db.ajouter("Article", "Bière", "3");
            // Prices come back with two decimals ("2,5" becomes 2,50), and rows are listed highest
            // id first.
            Assert.Equal(new List<string> { "3;Bière;3,00", "2;Café;1,20", "1;Thé;2,50" }, db.afficher("Article"));

            db.modifier("Article", "Jus d'orange", "4,75", "2");
            Assert.Equal(new List<string> { "2;Jus d'orange;4,75" }, db.rechercher("Article", false, "", "2"));
            // With the flag true the search matches a name fragment: "r" finds Bière and Jus
            // d'orange but not Thé, while the false form above looks up id 2.
            Assert.Equal(new List<string> { "3;Bière;3,00", "2;Jus d'orange;4,75" }, db.rechercher("Article", true, "r", "0"));

            db.supprimer("Article", "1");
            Assert.Equal(new List<string> { "3;Bière;3,00", "2;Jus d'orange;4,75" }, db.afficher("Article"));
        }

        [Fact]
        public void SupprimerIdNonNumeriqueMontreUneBoiteEtNeSupprimeRien()
        {
            db.ajouter("Article", "Thé", "2,50");
            Assert.Equal(1, Boites(() => db.supprimer("Article", "1 or 1=1")));
            Assert.Single(db.afficher("Article"));
        }
    }
}
