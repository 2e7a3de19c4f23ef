/*
 * Checks duplicate detection over Article, where rows sharing both name and price count as
 * duplicates, and the sum of those rows overall or within a name search.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace caisse
{
    public class DoublonTests : Base
    {
        [Fact]
        public void Doublons()
        {
            db.ajouter("Article", "Café", "1,20");
            db.ajouter("Article", "Thé", "2,50");
            db.ajouter("Article", "Café", "1,20");
            db.ajouter("Article", "Thé", "2,50");
            db.ajouter("Article", "Café", "1,30");

            // Café at 1,30 differs only in price and is not reported; the result is sorted here
            // because its order is not asserted.
            Assert.Equal(new List<string> { "1;Café", "2;Thé", "3;Café" }, db.doublonarticle().OrderBy(l => l).ToList());
            Assert.Equal("3", db.doublonarticlesom("som", ""));
            // With "caf" only the Café duplicates count, giving 2 of the 3.
            Assert.Equal("2", db.doublonarticlesom("somrech", "caf"));

            db.supprimer("Article", "1");
            db.supprimer("Article", "2");
            db.supprimer("Article", "3");
            Assert.Empty(db.doublonarticle());
            // Once no duplicates remain, the sum is an empty string rather than 0.
            Assert.Equal("", db.doublonarticlesom("som", ""));
        }
    }
}
