/*
 * Reads and writes the cash-register SQLite file caisse.db for the sales screen, tools, settings,
 * sales history, stock and duplicate menus. Each public method opens its own connection, runs one
 * SQL statement and closes the connection again, so calls share no open handle and can come in any
 * order. Rows come back as strings joined with ';'. Stored numbers go out through
 * DecimalSeparator.Separator, and typed amounts come in through DecimalSeparator.Separator_Us.
 * Dates pass through ConvDate.ToUs on the way in and ConvDate.ToFr on the way out. Any exception
 * is shown in a MessageBox tagged with the method name, and the method then returns whatever its
 * shared field holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;

namespace caisse
{
    /// <summary>
    /// Has no state beyond the connection string and three result fields that are reused by every
    /// call, so one instance serves all menus.
    /// </summary>
    class Database
    {
        #region Menu Principal

        /// <summary>
        /// Shared result buffer for every list-returning method. Each of them assigns a new list
        /// only after its connection has opened. If Open throws, the caller gets the previous
        /// call's list, or null on the first call.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Result of totalticket, historiquetotal and doublonarticlesom. On an exception it keeps
        /// the value from the last successful call.
        /// </summary>
        string total;
        /// <summary>
        /// Built once in the constructor and handed to every new SQLiteConnection.
        /// </summary>
        string cs;
        /// <summary>
        /// The setting read last, by configtva or configepson.
        /// </summary>
        string valeur;

        public Database()
        {
            cs = "Data Source=caisse.db;Version=3;foreign_keys = ON;";
        }

        /// <summary>
        /// Returns one "id;article;prix" string per row, sorted by article name, with prix
        /// formatted by Separator with the flag false. For example, a row with id 3, article Café
        /// and prix 1.5 becomes "3;Café;" followed by the formatted 1.5.
        /// </summary>
        public List<string> afficher(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                // Allocated after Open, so a failed open returns the earlier list rather than an
                // empty one.
                list = new List<string>();
                // The table name is written into the SQL text, because SQLite binds only values as
                // parameters, never table names.
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "' order by article asc", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                // The prefix names the method, so a message box tells which call failed.
                MessageBox.Show("db afficher " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Like afficher, but each row starts with idlig, the ticket-line id, followed by the
        /// article id, giving "idlig;id;article;prix". There is no order by, so rows come in
        /// whatever order SQLite returns them.
        /// </summary>
        public List<string> afficherticket(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "'", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["idlig"] + ";" + rdr["id"] + ";" + rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db afficherticket " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Deletes every row whose id matches ident. A non-numeric ident makes Int32.Parse throw,
        /// which is reported, and nothing is deleted.
        /// </summary>
        public void supprimer(string table, string ident)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                int id = Int32.Parse(ident);
                // The parsed integer is written as a quoted literal, and the column's affinity
                // decides how SQLite compares it with id.
                SQLiteCommand cmd = new SQLiteCommand("delete from '" + table + "' where id = '" + id + "'", con);
               
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db supprimer " + e.Message);
            }
        }

        /// <summary>
        /// Removes one ticket line by its idlig rather than by article id, so other lines for the
        /// same article stay.
        /// </summary>
        public void supprimeridlig(string table, string ident)
        {
            try
            {
                // An ident of "->" returns before any connection is opened, so nothing is deleted.
                if (ident == "->")
                {
                    return;
                }

                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                int id = Int32.Parse(ident);
                SQLiteCommand cmd = new SQLiteCommand("delete from '" + table + "' where idlig = '" + id + "'", con);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db supprimeridlig " + e.Message);
            }
        }

        public void modifier(string table, string article, string prix, string ident)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                int id = Int32.Parse(ident);
                string prixa = DecimalSeparator.Separator_Us(prix);
                // Each single quote is doubled because the name sits inside a quoted SQL literal.
                // For example, l'eau becomes l''eau, which SQLite stores as l'eau.
                string articlea = article.Replace("'", "''");
                // cast(@prix as numeric) stores text such as 2.50 as the number 2.5. Text with no
                // leading number casts to 0.
                SQLiteCommand cmd = new SQLiteCommand("update '" + table + "' set article = '" + articlea + "', prix = cast(@prix as numeric) where id = '" + id + "'", con);
                cmd.Parameters.AddWithValue("@prix", prixa);
               
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db modifier " + e.Message);
            }
        }

        /// <summary>
        /// Inserts a new article and price. id is left out of the column list, so its value comes
        /// from the table's own default or rowid rule.
        /// </summary>
        public void ajouter(string table, string article, string prix)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string prixa = DecimalSeparator.Separator_Us(prix);
                string articlea = article.Replace("'", "''");
                SQLiteCommand cmd = new SQLiteCommand("insert into '" + table + "' (article,prix) values ('" + articlea + "', cast(@prix as numeric))", con);
                cmd.Parameters.AddWithValue("@prix", prixa);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db ajouter " + e.Message);
            }
        }

        /// <summary>
        /// Adds a line to a ticket table with the article id given by the caller. idlig is not
        /// supplied, so the table assigns it.
        /// </summary>
        public void ajouterticket(string table, string ident, string article, string prix)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string prixa = DecimalSeparator.Separator_Us(prix);
                string articlea = article.Replace("'", "''");
                int ida = Int32.Parse(ident);
                SQLiteCommand cmd = new SQLiteCommand("insert into '" + table + "' (id,article,prix) values ('" + ida + "','" + articlea + "',cast(@prix as numeric))", con);
                cmd.Parameters.AddWithValue("@prix", prixa);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db ajouterticket " + e.Message);
            }
        }

        /// <summary>
        /// Finds articles by a name fragment when like is true, or by exact id when it is false.
        /// Rows use the same "id;article;prix" format as afficher.
        /// </summary>
        public List<string> rechercher(string table, bool like, string critere, string ident)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                string recherche = critere.Replace("'", "''");
                // ident is parsed in both modes, so even a name search needs a numeric ident.
                // Otherwise the parse throws and the new, empty list is returned.
                int id = Int32.Parse(ident);
 
                string query = null;

                if (like == true)
                {
                    // The fragment is wrapped in % on both sides for a substring match. Any % or _
                    // typed by the user also acts as a wildcard, and SQLite's LIKE ignores ASCII
                    // letter case.
                    query = "select * from '" + table + "' where article like '%" + recherche + "%' order by article asc";
                }
                else
                {
                    query = "select * from '" + table + "' where id = '" + id + "' order by article asc";
                }

                SQLiteCommand cmd = new SQLiteCommand(query, con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db rechercher " + e.Message);
            }

            return list;
        }

        #endregion

        #region Menu Outils

        /// <summary>
        /// Deletes every row of the table, for example to empty the current ticket.
        /// </summary>
        public void cleartable(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                SQLiteCommand cmd = new SQLiteCommand("delete from '" + table + "'", con);
                
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db cleartable " + e.Message);
            }
        }

        /// <summary>
        /// Returns the sum of prix over the whole table as formatted text, for example 3.5 for
        /// lines priced 1.5 and 2.
        /// </summary>
        public string totalticket(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                SQLiteCommand cmd = new SQLiteCommand("select total(prix) from '" + table + "'",con);
                total = DecimalSeparator.Separator(Convert.ToDouble(cmd.ExecuteScalar()),false);

                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db totalticket " + e.Message);
            }

            return total;
        }

        #endregion

        #region Menu Configuration

        /// <summary>
        /// Reads the VAT value from the settings table and keeps it in the shared field valeur.
        /// </summary>
        public string configtva(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                // LIKE without wildcards acts as an equality test that ignores ASCII case, so a
                // param stored as tva also matches.
                SQLiteCommand cmd = new SQLiteCommand("select valeur from '" + table + "' where param like 'TVA'", con);
                // When no row matches, ExecuteScalar returns null and ToString throws. The catch
                // reports it, and the method returns the value read by the previous configtva or
                // configepson call.
                valeur = cmd.ExecuteScalar().ToString();

                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db configtva " + e.Message);
            }

            return valeur;
        }

        /// <summary>
        /// Same as configtva, but reads the printer setting row. Both methods write to the same
        /// valeur field.
        /// </summary>
        public string configepson(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                SQLiteCommand cmd = new SQLiteCommand("select valeur from '" + table + "' where param like 'Epson TM-T20II'", con);
                valeur = cmd.ExecuteScalar().ToString();

                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db configepson " + e.Message);
            }

            return valeur;
        }

        #endregion

        #region Historique des ventes

        /// <summary>
        /// Appends one sold line to the history table with the article id, name and numeric price.
        /// date_heure is not supplied, so its value comes from the table's own default.
        /// </summary>
        public void ajouterhistorique(string table, string ident, string article, string prix)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string prixa = DecimalSeparator.Separator_Us(prix);
                string articlea = article.Replace("'", "''");
                int ida = Int32.Parse(ident);
                SQLiteCommand cmd = new SQLiteCommand("insert into '" + table + "' (id,article,prix) values ('" + ida + "','" + articlea + "',cast(@prix as numeric))", con);
                cmd.Parameters.AddWithValue("@prix", prixa);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db ajouterhistorique " + e.Message);
            }
        }

        /// <summary>
        /// Lists sales whose date_heure lies between the two converted dates, both ends included,
        /// oldest first, as "article;prix;date".
        /// </summary>
        public List<string> afficherhistorique(string table, string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                // The dates are bound as parameters and compared as stored, so ConvDate.ToUs must
                // produce the same form as date_heure for the range to select the right rows.
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "' where date_heure between @date1 and @date2 order by date_heure asc", con);
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    // The (string) cast throws if date_heure is NULL or not text, which ends the
                    // list at that row.
                    list.Add(rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false) + ";" + ConvDate.ToFr((string)rdr["date_heure"]));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db afficherhistorique " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Returns each distinct day found in the table, taken as the first 10 characters of
        /// date_heure and converted by ConvDate.ToFr. There is no order by.
        /// </summary>
        public List<string> afficherhistoriquedate(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                SQLiteCommand cmd = new SQLiteCommand("select distinct substr(date_heure,1,10) as date from '" + table + "'", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(ConvDate.ToFr((string)rdr["date"]));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db afficherhistoriquedate " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Sums prix over the same inclusive date range as afficherhistorique, so the total matches
        /// that list. An empty range gives 0 through total().
        /// </summary>
        public string historiquetotal(string table, string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                SQLiteCommand cmd = new SQLiteCommand("select total(prix) from '" + table + "' where date_heure between @date1 and @date2", con);
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));
                total = DecimalSeparator.Separator(Convert.ToDouble(cmd.ExecuteScalar()),false);

                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db Historiquetotal " + e.Message);
            }

            return total;
        }

        /// <summary>
        /// Returns "param;valeur" for every settings row matching param. Because param is used with
        /// LIKE, a caller can pass % to match several rows.
        /// </summary>
        public List<string> config(string table, string param)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "' where param like @param", con);
                cmd.Parameters.AddWithValue("@param", param);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["param"] + ";" + rdr["valeur"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db Config " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Stores tva as a number in every settings row whose param matches the pattern, after
        /// converting it with Separator_Us.
        /// </summary>
        public void updatetva(string table, string param, string tva)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string tvaa = DecimalSeparator.Separator_Us(tva);
                SQLiteCommand cmd = new SQLiteCommand("update '" + table + "' set valeur = cast(@tva as numeric) where param like @param", con);
                cmd.Parameters.AddWithValue("@tva", tvaa);
                cmd.Parameters.AddWithValue("@param", param);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db updatetva " + e.Message);
            }
        }

        /// <summary>
        /// The parameter valeur hides the field of the same name, so this method reads the int
        /// argument and leaves the field untouched.
        /// </summary>
        public void updatepson(string table, string param, int valeur)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                // The int is written as a quoted literal, and the column's affinity decides
                // whether it is stored as text or as a number.
                SQLiteCommand cmd = new SQLiteCommand("update '" + table + "' set valeur = '" + valeur + "' where param like @param", con);
                cmd.Parameters.AddWithValue("@param", param);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db updatepson " + e.Message);
            }
        }

        /// <summary>
        /// Groups the sales in the date range by article and price and returns
        /// "compte;article;prix;calcul", where calcul is compte × prix. For example, 3 sales of
        /// Café at 1.5 give compte 3 and calcul 4.5. The same article sold at two prices yields two
        /// rows.
        /// </summary>
        public List<string> historiquestat(string table, string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                SQLiteCommand cmd = new SQLiteCommand("select distinct compte, article, prix, compte * prix as calcul from (select distinct count(article) as compte, article, prix from '" + table + "' where date_heure between @date1 and @date2 group by article, prix)", con);
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["compte"] + ";" + rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false) + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["calcul"]),false));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db historiquestat " + e.Message);
            }

            return list;
        }
        #endregion

        #region Menu Stock

        /// <summary>
        /// Returns "id;article" for every row, sorted by name, with no price.
        /// </summary>
        public List<string> afficherstock(string table)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "' order by article asc", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db afficherstock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Lists the ingredient lines of one article, sorted by ingredient, as
        /// "id;idlig;composition;dose;unite".
        /// </summary>
        public List<string> afficherdosestock(string table, string ident)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();
                int id = Int32.Parse(ident);
                SQLiteCommand cmd = new SQLiteCommand("select * from '" + table + "' where id = '" + id + "' order by composition asc", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["idlig"] + ";" + rdr["composition"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["dose"]),false) + ";" + rdr["unite"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db afficherdosestock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Adds an ingredient line for the given article id. The dose is stored as a number, and
        /// unite is bound as a parameter so it needs no quote doubling.
        /// </summary>
        public void ajouterdosestock(string table, string ident, string composition, string dose, string unite)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string dosea = DecimalSeparator.Separator_Us(dose);
                string compositiona = composition.Replace("'", "''");
                int ida = Int32.Parse(ident);
                SQLiteCommand cmd = new SQLiteCommand("insert into '" + table + "' (id,composition,dose,unite) values ('" + ida + "','" + compositiona + "',cast(@dose as numeric),@unite)", con);
                cmd.Parameters.AddWithValue("@dose", dosea);
                cmd.Parameters.AddWithValue("@unite", unite);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db ajouterdosestock " + e.Message);
            }
        }

        /// <summary>
        /// Brings ArticleStock in line with Article. "update" copies current names and "insert"
        /// adds missing ids. Neither branch removes ArticleStock rows whose id is gone from
        /// Article; doublonstock lists those.
        /// </summary>
        public void majarticlestock(string query)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                string sql = "";

                if (query == "update")
                {
                    // The where clause limits the update to ids still present in Article, so the
                    // correlated subquery always finds a name and never writes NULL.
                    sql = "update ArticleStock set article = (select Article.article from Article where Article.id = ArticleStock.id) where ArticleStock.id in (select Article.id from Article)";
                }
                else if (query == "insert")
                {
                    // The left join keeps only Article rows with no ArticleStock partner, so
                    // running insert twice adds nothing the second time.
                    sql = "insert into ArticleStock (id,article) select Article.id,Article.article from Article left join ArticleStock on ArticleStock.id = Article.id where ArticleStock.id is null";
                }

                SQLiteCommand cmd = new SQLiteCommand(sql, con);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db majarticlestock " + e.Message);
            }
        }

        /// <summary>
        /// Shows in advance what majarticlestock would do for the same query word: new articles for
        /// "insert", or renamed articles for "update". Rows are "id;article".
        /// </summary>
        public List<string> affichermajstock(string query)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                string sql = "";

                if (query == "insert")
                {
                    sql = "select Article.id,Article.article from Article left join ArticleStock on ArticleStock.id = Article.id where ArticleStock.id is null";
                }
                else if (query == "update")
                {
                    // SQLite table names ignore case, so "article" here is the Article table. Rows
                    // where either name is NULL are skipped, since != with NULL is never true.
                    sql = "select Article.id,Article.article, ArticleStock.article from article, ArticleStock where Article.id = ArticleStock.id and Article.article != ArticleStock.article";
                }

                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db affichermajstock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Deletes the history rows in the same inclusive range that afficherhistorique lists, so
        /// that list shows exactly what will go.
        /// </summary>
        public void supprimerhistorique(string table, string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                SQLiteCommand cmd = new SQLiteCommand("delete from '" + table + "' where date_heure between @date1 and @date2", con);
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db supprimerhistorique " + e.Message);
            }
        }

        /// <summary>
        /// For each article sold in the range, multiplies its sale count by each ingredient dose.
        /// Rows are "compte;article;composition;dose;unite;calc;unite". For example, 4 sales with a
        /// 20 g dose give calc 80 g. Articles with no DoseStock line do not appear, because the
        /// join is an inner join.
        /// </summary>
        public List<string> calculstock(string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                // Sales are grouped by article and price, and max(Historique.id) gives the group
                // one article id to join with DoseStock.id.
                SQLiteCommand cmd = new SQLiteCommand("select distinct compte, article, composition, dose, unite, compte * dose as calc, unite   from (select distinct count(article) as compte, article, max(Historique.id) as id  from Historique where date_heure between @date1 and @date2 group by article, prix) as t, (select id, composition, dose , unite from DoseStock) as b where b.id = t.id order by article", con);
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    // unite is added twice, so both the dose and the computed amount carry their
                    // unit.
                    list.Add(rdr["compte"] + ";" + rdr["article"] + ";" + rdr["composition"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["dose"]),false) + ";" + rdr["unite"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["calc"]),false) + ";" + rdr["unite"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db calculstock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Sums calc per ingredient across all articles. 'g' is then divided by 1000 into kg, and
        /// 'cl' by 100 into litres. For example, 250 g gives 0.25 kg, and 150 cl gives 1.5 litre.
        /// Any other unit is kept as it is.
        /// </summary>
        public List<string> calculstockconso(string date1, string date2)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                // As in calculstock, max(Historique.id) picks one id per group for the join.
                SQLiteCommand cmd = new SQLiteCommand("select a.composition, a.calcul, a.unite , case a.unite when 'g' then cast(a.calcul as real)/1000 when 'cl' then cast(a.calcul as real)/100 else a.calcul end calculconv, case a.unite when 'g' then 'kg' when 'cl' then 'litre' else a.unite end calculunite from (select distinct c.composition,sum(c.calc) as calcul, c.unite from (select distinct compte, article, composition, dose, unite, compte * dose as calc, unite   from (select distinct count(article) as compte, article, max(Historique.id) as id  from Historique where date_heure between @date1 and @date2 group by article, prix) as t, (select id, composition, dose , unite from DoseStock) as b where b.id = t.id order by article) as c group by c.composition) as a", con);
                // The bounds are converted the same way as in calculstock, so both lists cover the
                // same sales.
                cmd.Parameters.AddWithValue("@date1", ConvDate.ToUs(date1));
                cmd.Parameters.AddWithValue("@date2", ConvDate.ToUs(date2));
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    // Rows are "composition;calcul;unite;calculconv;calculunite". Only the
                    // converted amount is formatted with the Separator flag set to true.
                    list.Add(rdr["composition"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["calcul"]),false) + ";" + rdr["unite"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["calculconv"]),true) + ";" + rdr["calculunite"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db calculstockconso " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Lists ArticleStock rows whose id no longer exists in Article, that is, stock entries
        /// left after their article was deleted.
        /// </summary>
        public List<string> doublonstock()
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                // The left join with "Article.id is null" keeps only the ArticleStock rows that
                // have no matching Article.
                SQLiteCommand cmd = new SQLiteCommand("select ArticleStock.id,ArticleStock.article from ArticleStock left join Article on ArticleStock.id = Article.id where Article.id is null order by ArticleStock.article", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db doublonstock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Lists ArticleStock rows that do have a matching Article, the counterpart of
        /// doublonstock. The names come from ArticleStock, so they can lag behind Article until
        /// majarticlestock("update") runs.
        /// </summary>
        public List<string>  articlestock()
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                SQLiteCommand cmd = new SQLiteCommand("select ArticleStock.id,ArticleStock.article from ArticleStock, Article where ArticleStock.id = Article.id order by ArticleStock.article", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db articlestock " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Moves one ingredient line, chosen by idlig, to another article id, leaving its
        /// composition, dose and unit unchanged.
        /// </summary>
        public void majdosestock(string table, string ident,string identlig)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                int id = Int32.Parse(ident);
                int idlig = Int32.Parse(identlig);
                SQLiteCommand cmd = new SQLiteCommand("update '" + table + "' set id = '" + id + "' where idlig = '" + idlig + "'", con);

                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db majdosestock " + e.Message);
            }
        }

        #endregion

        #region Menu Doublon


        /// <summary>
        /// For each article name that occurs more than once in Article, returns every row except
        /// the one with the highest id, as "id;article". For example, Thé with ids 4, 9 and 12
        /// yields 4;Thé and 9;Thé, and 12 is kept out.
        /// </summary>
        public List<string> doublonarticle()
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                SQLiteCommand cmd = new SQLiteCommand("select d.id,d.article from (select b.article,b.id from (select article,max(id) from Article group by article having count(article) > 1) as t, Article as b where t.article = b.article) as d where d.id not in (select max(id) as id from Article group by article having count(article) > 1)", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["id"] + ";" + rdr["article"]);
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db doublonarticle " + e.Message);
            }

            return list;
        }

        /// <summary>
        /// Counts the extra duplicate rows that doublonarticle lists, for example 2 for the Thé
        /// case above. "som" counts all names, and "somrech" counts only names containing critere.
        /// </summary>
        public string doublonarticlesom(string query, string critere)
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                // critere is escaped and read even when query is "som", so a null critere throws
                // in both modes.
                string recherche = critere.Replace("'", "''");

                string sql = "";

                if (query == "som")
                {
                    sql = "select sum(z.art) as som from (select count(d.article) as art, d.article from (select b.article,b.id from (select article,max(id) from Article group by article having count(article) > 1) as t, Article as b where t.article = b.article) as d where d.id not in (select max(id) as id from Article group by article having count(article) > 1) group by article) as z";
                }
                if (query == "somrech")
                {
                    sql = "select sum(z.art) as som from (select count(d.article) as art, d.article from (select b.article,b.id from (select article,max(id) from Article group by article having count(article) > 1) as t, Article as b where t.article = b.article and b.article like '%" + recherche + "%') as d where d.id not in (select max(id) as id from Article group by article having count(article) > 1) group by article) as z";
                }

                SQLiteCommand cmd = new SQLiteCommand(sql, con);

                // With no duplicates, sum() yields NULL rather than 0, so the stored text comes
                // from DBNull and not from a number.
                total = cmd.ExecuteScalar().ToString();

                cmd.Dispose();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db doublonarticlesom " + e.Message);
            }

            return total;
        }

        #endregion

        #region Menu Quantité

        /// <summary>
        /// Groups the current Ticket table by article and price into "cpte;article;prix;calcul".
        /// For example, two Café lines at 1.5 give cpte 2 and calcul 3. The table name is fixed
        /// here rather than passed in.
        /// </summary>
        public List<string> ticketqtite()
        {
            try
            {
                SQLiteConnection con = new SQLiteConnection(cs);
                con.Open();

                list = new List<string>();

                SQLiteCommand cmd = new SQLiteCommand("select cpte, article, prix, cpte*prix as calcul from (select count(article) as cpte, article, prix from Ticket group by article, prix) as t", con);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(rdr["cpte"] + ";" + rdr["article"] + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["prix"]),false)  + ";" + DecimalSeparator.Separator(Convert.ToDouble(rdr["calcul"]),false));
                }

                cmd.Dispose();
                rdr.Close();
                con.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("db ticketqtite " + e.Message);
            }

            return list;
        }

        #endregion
    }
}
