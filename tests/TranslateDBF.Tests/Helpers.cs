using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MapDB;
using Xunit;

// the forms and the static hooks of the program are shared: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TranslateDBF.Tests
{
    static class Helpers
    {
        public static string NewFolder()
        {
            // Each call gets a fresh folder, so tests never see each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "translatedbf_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>folder/name.dbf with the columns ID (number) and NAME (text, one row a name)</summary>
        public static string MakeDbf(string folder, string name, params string[] names)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("ID", typeof(decimal));
            t.Columns.Add("NAME", typeof(string));
            for (int i = 0; i < names.Length; i++) t.Rows.Add(i + 1, names[i]);
            DBF.Save(t, folder, DBF.eEncod.WIN);
            return Path.Combine(folder, name + ".dbf");
        }

        public static string[] Column(string path, string column)
        {
            // DBNull cells come back as null through "as string".
            return DBF.Load(path, DBF.eEncod.WIN).Rows.Cast<DataRow>().Select(r => r[column] as string).ToArray();
        }

        /// <summary>Runs action; each window that it opens is handed to answer once (modal windows must be closed by it)</summary>
        public static void Answer(Action action, Action<Form> answer)
        {
            // Windows already open before action runs are never handed to answer.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A Forms timer ticks on the UI thread. A modal dialog opened by action runs its own
            // message loop, so the timer still fires while action is blocked in it.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && seen.Add(f)) answer(f);
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            // Single throws unless exactly one control of that name exists in the whole tree.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Control form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }
    }
}
