/*
 * Sets up the SQLite database in a file named caisse.db. The constructor creates the file, and
 * createTable then opens a connection and runs nine statements in order. These build six tables,
 * index Historique.date_heure and seed two Config rows. The statements use plain CREATE TABLE, so
 * running createTable against existing tables throws.
 */
using System;
using System.Data.SQLite;

namespace caisse
{
    class createDB
    {
        public createDB()
        {
            // The path is relative, so the file is created in the process's current working
            // directory.
            SQLiteConnection.CreateFile("caisse.db");

        }

        public void createTable()
        {
            SQLiteConnection db = new SQLiteConnection("Data Source=caisse.db;Version=3;");
            db.Open();


            string sql = "";
            SQLiteCommand command = null;

            // Each pass picks one statement by its index, and the tables come first so the later
            // index and inserts find Historique and Config.
            for (int i = 0; i < 9; i++)
            {
                // ======= ARTICLE
                if (i == 0) sql = "CREATE TABLE Article (id integer primary key autoincrement not null, article text COLLATE NOCASE not null, prix numeric not null)";

                // ArticleStock ids lack autoincrement, unlike Article, so deleting the highest id
                // lets it be reused.
                if (i == 1) sql = "CREATE TABLE ArticleStock (id integer primary key not null, article text COLLATE NOCASE not null)";

                // ======= HISTORIQUE
                if (i == 2) sql = "CREATE TABLE Historique (id integer not null, article text COLLATE NOCASE not null, prix numeric not null, " +
                                     "date_heure text not null default(strftime('%Y-%m-%d %H:%M:%f','now','localtime')))";


                // ======= DOSE STOCK
                if (i == 3) sql = "CREATE TABLE DoseStock (idlig integer primary key not null, id integer not null, composition text COLLATE NOCASE not null, dose numeric not null, unite text not null, constraint fk_dosestock foreign key (id) references ArticleStock (id) on delete cascade)";

                // ======= CONFIG
                if (i == 4) sql = "CREATE TABLE Config (id integer primary key not null, param text COLLATE NOCASE not null, valeur numeric not null)";

                // ======= TICKET
                if (i == 5) sql = "CREATE TABLE Ticket (idlig integer primary key not null, " +
                                      "id integer not null, article text COLLATE NOCASE not null, prix numeric not null)";

                // ======= INDEX HISTORIQUE
                if (i == 6) sql = "CREATE INDEX date_heure_index on Historique (date_heure)";

                // ======= CONFIG TVA
                if (i == 7) sql = "insert into Config (param,valeur) values ('TVA',0)";

                // ======= CONFIG IMPRIMANTE
                if (i == 8) sql = "insert into Config (param,valeur) values ('Epson TM-T20II',0)";


                // A new command is built and disposed each pass.
                command = new SQLiteCommand(sql, db);
                // Config's integer primary key assigns row ids in order, so on a new table the TVA
                // row gets id 1 and the printer row gets id 2.
                command.ExecuteNonQuery();
                command.Dispose();

            }

            db.Close();
        }

    }
}
