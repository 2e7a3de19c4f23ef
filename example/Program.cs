/*
 * Runs one sale against caisse.db: if the file is missing it builds the tables and seeds three
 * articles. It then fills a ticket from the catalogue and prints its lines, total and per-article
 * counts. Finally it copies the lines into the history, empties the ticket and prints today's
 * sales. Each row comes back as one semicolon-separated string that the code splits by position.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace caisse
{
    class Program
    {
        static void Main()
        {
            Database db = new Database();

            if (!File.Exists("caisse.db"))
            {
                createDB creation = new createDB();
                creation.createTable();
                db.ajouter("Article", "Café", "1,20");
                db.ajouter("Article", "Croissant", "1,10");
                db.ajouter("Article", "Jus d'orange", "3,50");
            }

            // The ticket: the first article of the catalogue twice, then each of the others once
            List<string> articles = db.afficher("Article");
            // The article tests expect afficher to list the highest id first, so on a freshly
            // seeded file the doubled article is Jus d'orange.
            articles.Insert(0, articles[0]);
            foreach (string ligne in articles)
            {
                string[] champs = ligne.Split(';');
                db.ajouterticket("Ticket", champs[0], champs[1], champs[2]);
            }

            Console.WriteLine("Ticket (idlig;id;article;prix)");
            List<string> ticket = db.afficherticket("Ticket");
            ticket.ForEach(Console.WriteLine);
            Console.WriteLine("Total : " + db.totalticket("Ticket"));
            Console.WriteLine("Quantités (nombre;article;prix;total)");
            db.ticketqtite().ForEach(Console.WriteLine);

            // Checkout: the lines move into the history and the ticket is emptied
            foreach (string ligne in ticket)
            {
                string[] champs = ligne.Split(';');
                // Field 0 is the ticket's own line number, which the history call does not take.
                db.ajouterhistorique("Historique", champs[1], champs[2], champs[3]);
            }
            db.cleartable("Ticket");

            string jour = DateTime.Now.ToString("dd/MM/yyyy");
            Console.WriteLine("Ventes du " + jour + " (nombre;article;prix;total)");
            db.historiquestat("Historique", jour + " 00:00:00.000", jour + " 23:59:59.999").ForEach(Console.WriteLine);
        }
    }
}
