/*
 * UI tests that drive FormTask and its dialogs. Helpers.Answer runs a button click and hands every
 * newly shown window to a callback, which must close modal dialogs. The tests cover the
 * column-choice dialog, the main window's starting choices, and translating with backup and
 * restore. They also cover stopping a run before it saves, and writing the local dictionary as
 * added lines or as a whole.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Translate;
using Xunit;

namespace TranslateDBF.Tests
{
    // the main window as Program creates it; its dialogs are answered by the test
    public class FormTests
    {
        /// <summary>
        /// The form is shown so its controls exist before the path is typed in; callers dispose it
        /// through using.
        /// </summary>
        static FormTask Open(string dbf)
        {
            FormTask form = new FormTask();
            form.Show();
            Helpers.Find<TextBox>(form, "textInput").Text = dbf;
            return form;
        }

        /// <summary>
        /// The column dialog is confirmed with its default checks.
        /// </summary>
        static void ChooseColumns(FormTask form)
        {
            Helpers.Answer(() => Helpers.Click(form, "buttonВыбратьКолонки"), f => Helpers.Click(f, "button_ok"));
        }

        // translates; the dictionary dialog is answered by saveDict (null: отмена), message boxes are closed
        static void Translate(FormTask form, System.Action<Form> saveDict = null)
        {
            // The dictionary-options dialog goes to saveDict when one is given; every other
            // window, and that dialog when saveDict is null, is closed.
            Helpers.Answer(() => Helpers.Click(form, "buttonTranslate"), f =>
            {
                if (f is FormSaveDictOptions && saveDict != null) saveDict(f);
                else f.Close();
            });
        }

        [Fact]
        public void ColumnChoiceKeepsTheCheckedTextColumns()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "ID", "NAME", "TYPE", "N", "NOTE" }) t.Columns.Add(c);
            List<int> text = new List<int> { 1, 2, 4 };
            // The constructor takes the text-column indexes and the preselected ones; only column
            // 2 was preselected, so only 2 comes back.
            Assert.Equal(new[] { 2 }, new FormВыборСтолбцов(t, text, new List<int> { 2 }).ВыбранныеСтолбцы());
            // With null preselection every text column is expected checked.
            FormВыборСтолбцов all = new FormВыборСтолбцов(t, text, null);
            Assert.Equal(text, all.ВыбранныеСтолбцы());
            // Item 0 stands for column 1, the first text column, so unchecking it leaves 2 and 4.
            Helpers.Find<CheckedListBox>(all, "listСтолбцы").SetItemChecked(0, false);
            Assert.Equal(new[] { 2, 4 }, all.ВыбранныеСтолбцы());
        }

        [Fact]
        public void MainWindowStartsWithItsChoices()
        {
            // An empty path shows the window in its starting state.
            using (FormTask form = Open(""))
            {
                Assert.Equal("Перевод DBF (en->ru)", form.Text);
                Assert.Equal("WIN", Helpers.Find<ComboBox>(form, "comboEncode_en").Text);
                Assert.Equal("WIN", Helpers.Find<ComboBox>(form, "comboEncode_ru").Text);
                ComboBox engine = Helpers.Find<ComboBox>(form, "comboEngine");
                Assert.Equal(new[] { "Google", "BING", "GoogleAndBING", "None" }, engine.Items.Cast<string>());
                Assert.Equal("BING", engine.Text);
                Assert.Equal(2, Helpers.Find<ComboBox>(form, "comboВариантСохраненияСтолбцов").Items.Count);
                Assert.Contains("Новый", Helpers.Find<ComboBox>(form, "comboЛокальныйСловарь").Items.Cast<string>());
                foreach (string b in new[] { "buttonOpen", "buttonEditEng", "buttonВыбратьКолонки", "buttonHelp", "buttonРедактСловаря", "buttonWord", "buttonEditRus" })
                    Assert.NotNull(Helpers.Find<Button>(form, b).Image);
                Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Readme.htm")));
            }
        }

        [Fact]
        public void TranslateBacksUpAndAddsRusColumnThenRestorePutsTheOriginalBack()
        {
            string dbf = Helpers.MakeDbf(Helpers.NewFolder(), "roads", "Main Street", "Red River");
            using (FormTask form = Open(dbf))
            {
                // With no column chosen, translating must not create the ".оригинал" backup.
                Translate(form); // no column chosen yet
                Assert.False(File.Exists(dbf + ".оригинал"));

                ChooseColumns(form);
                Translate(form);
                Assert.True(File.Exists(dbf + ".оригинал"));
                // The translation goes to a new NAME_rus column of the same file.
                Assert.Equal(new[] { "главная улица", "красный река" }, Helpers.Column(dbf, "NAME_rus"));
                int rows = 0;
                // The edit dialog is expected to list one grid row per record, two here.
                Helpers.Answer(() => Helpers.Click(form, "buttonEditRus"), f =>
                {
                    rows = Helpers.Find<DataGridView>(f, "grid").Rows.Count;
                    f.Close();
                });
                Assert.Equal(2, rows);

                // Restore must remove the backup and bring back the file with only ID and NAME.
                Helpers.Click(form, "buttonВосстановить");
                Assert.False(File.Exists(dbf + ".оригинал"));
                Assert.Equal(new[] { "ID", "NAME" }, MapDB.DBF.Load(dbf, MapDB.DBF.eEncod.WIN).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }
        }

        [Fact]
        public void StopEndsTheTranslationBeforeSaving()
        {
            // Forty rows let the run report several status messages, so there is time to stop it.
            string[] names = Enumerable.Range(1, 40).Select(i => "Street number " + i).ToArray();
            string dbf = Helpers.MakeDbf(Helpers.NewFolder(), "long", names);
            using (FormTask form = Open(dbf))
            {
                ChooseColumns(form);
                DiagMessage status = BaseTrans.diagMessage;
                // Each status message is passed to the previous handler, then the stop button is
                // clicked while its caption reads "остановить".
                BaseTrans.diagMessage = m => { status(m); if (Helpers.Find<Button>(form, "buttonTranslate").Text == "остановить") Helpers.Click(form, "buttonTranslate"); };
                Translate(form);
                Assert.Equal("Перевести!", Helpers.Find<Button>(form, "buttonTranslate").Text);
                // A stopped run must leave the file without a NAME_rus column.
                Assert.Equal(new[] { "ID", "NAME" }, MapDB.DBF.Load(dbf, MapDB.DBF.eEncod.WIN).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }
        }

        [Fact]
        public void DictionaryIsSavedAsAddedLinesOrWhole()
        {
            // A unique name keeps the test dictionary apart from real ones; the finally block
            // deletes every file that starts with it.
            string name = "test_" + System.Guid.NewGuid().ToString("N");
            string dictPath = Path.Combine(Application.StartupPath, "dict", name + ".txt");
            string diffPath = Path.Combine(Application.StartupPath, "dict", name + "_diff.txt");
            // Each dictionary line is a lower-case English phrase, a tab, then its Russian
            // translation.
            File.WriteAllText(dictPath, "main street\tглавная улица\n");
            string dbf = Helpers.MakeDbf(Helpers.NewFolder(), "dict", "Main Street", "Red River");
            try
            {
                using (FormTask form = Open(dbf))
                {
                    ComboBox dicts = Helpers.Find<ComboBox>(form, "comboЛокальныйСловарь");
                    dicts.SelectedItem = name;
                    ChooseColumns(form);
                    Translate(form, f =>
                    {
                        // With the second option only the pair missing from the dictionary is
                        // written, to name_diff.txt, and that name is expected in the list.
                        Helpers.Find<RadioButton>(f, "radioButton2").Checked = true;
                        Helpers.Click(f, "button_ok");
                    });
                    Assert.Equal(new[] { "red river\tкрасный река" }, File.ReadAllLines(diffPath));
                    Assert.Contains(name + "_diff", dicts.Items.Cast<string>());

                    // With the default option the whole dictionary is rewritten, the old content
                    // is kept as ".bak", and the lines are sorted before comparing because their
                    // order is not fixed.
                    Translate(form, f => Helpers.Click(f, "button_ok"));
                    Assert.Equal(new[] { "main street\tглавная улица" }, File.ReadAllLines(dictPath + ".bak"));
                    Assert.Equal(new[] { "main street\tглавная улица", "red river\tкрасный река" }, File.ReadAllLines(dictPath).OrderBy(l => l));
                }
            }
            finally
            {
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(dictPath), name + "*")) File.Delete(f);
            }
        }
    }
}
