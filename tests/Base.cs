using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace caisse
{
    /// <summary>
    /// Each test starts from a new, empty caisse.db. A timer ticks inside each message box's modal
    /// loop and closes it, so an error path never stops the run.
    /// </summary>
    public abstract class Base : IDisposable
    {
        internal Database db = new Database();
        List<Form> fermees = new List<Form>();
        Timer timer = new Timer { Interval = 50 };

        protected Base()
        {
            new createDB().createTable();
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(fermees).ToList())
                {
                    fermees.Add(f);
                    f.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Runs the call and returns how many message boxes it opened.
        /// </summary>
        internal int Boites(Action appel)
        {
            int avant = fermees.Count;
            appel();
            return fermees.Count - avant;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
