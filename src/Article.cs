/*
 * Holds an id and the article and validite strings, and joins the last two as "article, validite"
 * for display.
 */
namespace caisse
{
    class Article
    {
        public string article { get; set; }
        public string validite { get; set; }
        public int id { get; set; }
        public string description
        {
            get
            {
                return string.Format("{0}, {1}", article, validite);
            }
        }
    }
}
