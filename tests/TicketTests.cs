/*
 * Checks the open ticket: adding lines, deleting by line or by article, the total, the per-article
 * quantities, and clearing.
 */
using System.Collections.Generic;
using Xunit;

namespace caisse
{
    public class TicketTests : Base
    {
        [Fact]
        public void Ticket()
        {
            db.ajouterticket("Ticket", "1", "Café", "1,20");
            db.ajouterticket("Ticket", "2", "Thé", "2,50");
            db.ajouterticket("Ticket", "1", "Café", "1,20");
            db.ajouterticket("Ticket", "2", "Thé", "2,50");
            db.ajouterticket("Ticket", "3", "Bière", "3");
            // Each line gets its own number ahead of the article id, so the same article added
            // twice makes two lines.
            Assert.Equal(new List<string> { "1;1;Café;1,20", "2;2;Thé;2,50", "3;1;Café;1,20", "4;2;Thé;2,50", "5;3;Bière;3,00" }, db.afficherticket("Ticket"));

            db.supprimeridlig("Ticket", "->");
            db.supprimeridlig("Ticket", "2");
            db.supprimer("Ticket", "3");
            Assert.Equal(new List<string> { "1;1;Café;1,20", "3;1;Café;1,20", "4;2;Thé;2,50" }, db.afficherticket("Ticket"));
            // The three remaining lines add up to 1,20 + 1,20 + 2,50 = 4,90.
            Assert.Equal("4,90", db.totalticket("Ticket"));
            Assert.Equal(new List<string> { "2;Café;1,20;2,40", "1;Thé;2,50;2,50" }, db.ticketqtite());

            db.cleartable("Ticket");
            Assert.Empty(db.afficherticket("Ticket"));
            string total = null;
            // An empty ticket totals 0,00 without opening a message box.
            Assert.Equal(0, Boites(() => total = db.totalticket("Ticket")));
            Assert.Equal("0,00", total);
        }
    }
}
