using MapDB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TranslateDBF
{
    /// <summary>
    /// Translates the string columns of a DBF file through the chosen engine and caches each source
    /// value with its translation in ЛокальныйСловарь.
    /// </summary>
    class OnlineTranslator
    {
        /// <summary>Если true, то все латинские символы транслируются в соответствующие им русские символы.</summary>
        public bool Транслитерация = false;
        /// <summary>Если true, то в результате перевода будет выполняться замена плохо переведенных слов переводчиком
        /// на более подходящие. словарь замен хранится в файле words\basedict.txt</summary>
        public bool ЗаменаСлов = true;
        public Translate.eEngine Engine = global::Translate.eEngine.BING;
        public delegate void Progress(double Position);
        /// <summary>Если != null, то будет вызываться после каждого перевода очередной серии слов</summary>
        public Progress progress;
        /// <summary>Позволяет прервать процесс перевода</summary>
        public bool Stop=false;
        /// <summary>Переводит очередную серию слов, разделяя из различными символами. Затем полученная 
        /// в результате строка разделяется обратно и загружается в локальный словарь переводов. Ксли переводить слова
        /// по одному, то движок переводит плохо, из-за малого контекста (например знак ударения в слове говорится как строка
        /// 'ударение' или маленькая последовательность букв определяется как буквенный код и вообще не переводится).
        /// если все слова передать одной строкой, то из-за того, что количество слов большое, происходит ошибка и 
        /// перевод выполняется кусками по 15 слов. При этом движок почти не ошибается</summary>
        public StringDictionary ЛокальныйСловарь;
        /// <summary>
        /// Reset at the start of Translate and set once a translation is added to ЛокальныйСловарь.
        /// </summary>
        public bool ЛокальныйСловарьИзменен;

       

        /// <summary>
        /// '*' is the piece separator of a translated batch. A value containing it would split into
        /// too many pieces, and its whole batch would be lost.
        /// </summary>
        private string GetStrValue(object o)
        {
            string s = o.ToString().Replace('*', ' ');
            s = s.Replace('&', ',');
            s = s.Replace('/', ',');
            return s;
        }


        /// <summary>
        /// With cols null, every column of type string is translated. Returns without writing
        /// DBF_Out when the input can't be read or when Stop is set.
        /// </summary>
        public void Translate(string DBF_In, MapDB.DBF.eEncod enc_in, string DBF_Out, MapDB.DBF.eEncod enc_out,
            bool СоздаватьСтолбцыДляРезультПеревода, List<int> cols = null)
        {
            Stop = false;
            ЛокальныйСловарьИзменен = false;
            DataTable t = OpenDBF(DBF_In, enc_in);
            if (t == null) return;
            if (progress != null) progress(0.05);
            if (cols == null)
            {
                cols = new List<int>();
                int j = 0;
                foreach (DataColumn col in t.Columns)
                {
                    if (col.DataType.Name == "String") cols.Add(j);
                    j++;
                }
            }
            int n = cols.Count;

            
            int[] ncols = new int[n];
            for (int j = 0; j < n; j++)
            {
                if (СоздаватьСтолбцыДляРезультПеревода)
                {
                    DataColumn col = t.Columns[cols[j]];
                    string s = col.ColumnName;
                    // The name keeps at most 6 characters of the source name plus a 4-character
                    // suffix, so it is never longer than 10 characters.
                    if (s.Length > 6) s = s.Substring(0, 6);
                    s = s + "_rus";
                    // если в наборе есть столбец с первыми 6ю символами в имени как у имени столбца _rus
                    // то присвоить имя _rus1, _rus2 и т.п. пока не подойдет
                    if (t.Columns.Contains(s))
                    {
                        int k = 0;
                        do
                        {
                            k++;
                            string ks = k.ToString();
                            string cs = col.ColumnName;
                            if (cs.Length > 6) s = cs.Substring(0, 6); else s = cs;
                            // The suffix stays 4 characters because "_rus" is shortened: k = 1
                            // gives "_ru1" and k = 12 gives "_r12".
                            s = s + "_rus".Substring(0,4-ks.Length) + ks;
                        }
                        while (t.Columns.Contains(s));
                    }
                    DataColumn dc = new DataColumn(s, typeof(string));
                    dc.MaxLength = col.MaxLength;
                    t.Columns.Add(dc);
                    ncols[j] = t.Columns.Count - 1;
                }
                else ncols[j] = cols[j];
            }

            // The caller's dictionary is used and extended in place, so words translated in one
            // call are not sent again in the next.
            if (ЛокальныйСловарь == null) ЛокальныйСловарь=new StringDictionary();
            StringDictionary dict = ЛокальныйСловарь;
            StringDictionary baseDict = null;
            if (ЗаменаСлов) baseDict = LoadDict(Application.StartupPath + "\\words\\basedict.txt");

            // выбрать все строковые ячейки
            // проверить, есть ли строка в словаре, если нет, то добавить
            List<string> list = new List<string>();
            List<string> listl = new List<string>();

            foreach (DataRow row in t.Rows)
            {
                foreach (int j in cols)
                {
                    if (!row.IsNull(j))
                    {
                        string s = GetStrValue(row[j]);
                        string sl = s.ToLowerInvariant();
                        // listl holds lower-cased values, so "Old Mill" and "OLD MILL" are sent
                        // once. StringDictionary keys ignore case, so the dict check matches
                        // either spelling too.
                        if (!listl.Contains(sl)) // если в списке на перевод сотсоит только из разных прописных и строчных объединим
                        {
                            if (!dict.ContainsKey(sl))
                            {
                                list.Add(s);// слово еще не было преведено - занести его в список переводимых слов
                                listl.Add(sl);
                            }
                        }
                    }
                }
            }
            if (progress != null) progress(0.1);
            string[] words = list.ToArray();

            if (words.Length > 0)
            {
                int i = 0;
                int imax = words.Length - 1;

                // A batch is filled up to about 200 characters, counting 4 for each separator.
                // With None the limit is 0, so each batch holds one word.
                int sim = (Engine == global::Translate.eEngine.None) ? 0 : 200; // по-возможности делать одной строкой
                do
                {
                    int d = 0;
                    int j = 0;
                    do
                    {
                        d = d + words[i + j].Length + 4;
                        j++;
                    }
                    while ((j < imax - i + 1) && (d < sim));
                    // The word that pushed the length past the limit moves to the next batch
                    // unless it is the only one. A single long word is still sent alone.
                    if (j > 1 && d > sim) j--;
                    string s;
                    // Example: "Main Street" and "Red River" give "Main Street<br>Red River".
                    if (j == 1) s = words[i]; else s = string.Join("<br>", words, i, j);

                    // перед выполнением перевода выполняем замену плохо переводимых слов на понятные переводчику слова
                    s =s.ToLowerInvariant();
                    // baseDict is null when ЗаменаСлов is false and is only read inside this
                    // branch.
                    if (ЗаменаСлов)
                    {
                        foreach (DictionaryEntry c in baseDict)
                        {
                            if (s.Contains((string)c.Key))
                            {
                                // \b keeps a key from matching inside a longer word. The
                                // replacement gets an upper-case first letter while the rest of
                                // the batch is lower case.
                                string rep = "\\b" + (string)c.Key + "\\b";
                                string w = (string)c.Value;
                                string bw = w.Substring(0, 1).ToUpperInvariant();
                                if (w.Length > 1) bw += w.Substring(1, w.Length - 1);
                                w = bw;
                                s = Regex.Replace(s, rep, w);
                            }
                        }
                    }

                    string ss;
                    switch (Engine)
                    {
                        case global::Translate.eEngine.Google:
                            ss = global::Translate.GoogleTrans.TranslateEn2Rus(s);
                            // Google gives the separator back as "<br>" and BING as the escaped
                            // "&lt;br&gt;". Either form becomes '*' for the split below.
                            ss = ss.Replace("<br>", "*");
                            if (Транслитерация) ss = Translit.Lat2Rus(ss);
                            break;
                        case global::Translate.eEngine.BING:
                            ss = global::Translate.BING_trans.Translate(s);
                            ss = ss.Replace("&lt;br&gt;", "*");
                            if (Транслитерация) ss = Translit.Lat2Rus(ss);
                            break;
                        case global::Translate.eEngine.GoogleAndBING:
                            ss = global::Translate.GoogleTrans.TranslateEn2Rus(s);
                            // The Google result passes through BING, so the separator to look for
                            // is BING's escaped form.
                            ss = global::Translate.BING_trans.Translate(ss);
                            ss = ss.Replace("&lt;br&gt;", "*");
                            if (Транслитерация) ss = Translit.Lat2Rus(ss);
                            break;
                        case global::Translate.eEngine.None:
                            ss = s;
                            if (Транслитерация) ss = Translit.Lat2Rus(ss);
                            break;
                        // Engines not listed return the batch unchanged and without
                        // transliteration.
                        default:
                            ss = s;
                            break;
                    }
                    // Example: a value "North<br>Bay" makes three pieces for a two-word batch, so
                    // neither word is matched.
                    string[] wordt = ss.Split(new char[] { '*' });
                    // если частей перевода не столько, сколько слов в серии, то их не сопоставить со словами - серия не переведена
                    if (wordt.Length != j) wordt = new string[0];
                    for (int k = 0; k < wordt.Length; k++)
                    {
                        wordt[k]=wordt[k].Trim();
                        // Empty pieces are not stored, so that word stays untranslated and is sent
                        // again on the next run. Add can't meet a duplicate key, because only
                        // words missing from dict and from listl were queued.
                        if (wordt[k] != "")
                        {
                            dict.Add(words[k+i], wordt[k]);
                            ЛокальныйСловарьИзменен = true;
                        }
                    }
                    i = i + j;
                    // Progress runs from 0.1 to 0.9 over the batches. For example, 20 of 40 words
                    // done gives 0.5.
                    if (progress != null) progress(0.1 + 0.8 * i / (imax + 1));
                    // Returning here leaves the output file unwritten, but words already
                    // translated stay in ЛокальныйСловарь.
                    if (Stop) return;
                } while (i <= imax);
            }

            // Without new columns ncols equals cols, so translations overwrite the source cells. A
            // value with no translation keeps its old content.
            foreach (DataRow row in t.Rows)
            {
                for (int j = 0; j < n; j++)
                {
                    int jc = cols[j];
                    int jn = ncols[j];
                    if (!row.IsNull(jc))
                    {
                        string s = GetStrValue(row[jc]);
                        // The lookup ignores case, so every spelling of a value gets the one
                        // stored translation.
                        if (dict.ContainsKey(s)) row[jn] = dict[s];
                    }
                }
            }
            if (progress != null) progress(0.95);
            if (!SaveDBF(t, DBF_Out, enc_out)) return;
            if (progress != null) progress(1);
            MessageBox.Show("Перевод выполнен успешно.");
        }

        /// <summary>
        /// Проверить существует ли файл
        /// прочитать
        /// </summary>
        /// <param name="DBF_In">Имя dbf файла для чтения</param>
        /// <returns>Считанную таблицу или null если произошла какая-то ошибка</returns>
        public static DataTable OpenDBF(string DBF_In, DBF.eEncod Encod)
        {
            // Errors are shown to the user and returned as null. The caller then stops without a
            // message of its own.
            if (!File.Exists(DBF_In))
            {
                MessageBox.Show("Файл не найден: " + DBF_In);
                return null;
            }
            DataTable t;
            try
            {
                t = DBF.Load(DBF_In, Encod);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при открытии файла: " + DBF_In + "\n\r" + ex.Message);
                return null;
            }
            return t;
        }

        public static bool SaveDBF(DataTable t, string DBF_Out, DBF.eEncod Encod)
        {
            try
            {
                // DBF.Save takes a folder and names the file after the table, so the table name
                // carries the output file name.
                t.TableName = Path.GetFileNameWithoutExtension(DBF_Out);
                DBF.Save(t, Path.GetDirectoryName(DBF_Out), Encod);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при записи файла: " + DBF_Out + "\n\r" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Считать текстовый файл словаря
        /// </summary>
        /// <param name="path">путь к файлу словаря</param>
        /// <returns>StringDictionary</returns>
        public static StringDictionary LoadDict(string path)
        {
            StreamReader sr;
            var dict = new StringDictionary();
            if (!File.Exists(path)) return dict;
            sr = File.OpenText(path);

            do
            {
                string s = sr.ReadLine();
                if (s != null)
                {
                    string[] ms = s.Split(new char[] { '\t' });
                    if (ms.Length == 2 && ms[0].Trim() != "" && !dict.ContainsKey(ms[0].Trim()))
                        dict.Add(ms[0], ms[1]);
                }
            }
            while (!sr.EndOfStream);

            sr.Close();

            return dict;
        }
        /// <summary>
        /// The previous file is kept as path + ".bak", replacing any older backup. StringDictionary
        /// stores keys lower-cased, so they are written that way.
        /// </summary>
        public static void SaveDict(StringDictionary dict, string path)
        {
            if (File.Exists(path))
            {
                File.Copy(path, path + ".bak", true);
                File.Delete(path);
            }

            StreamWriter s = File.CreateText(path);
            foreach (DictionaryEntry wd in dict)
            {
                s.WriteLine(wd.Key.ToString() + '\t' + wd.Value.ToString());
            }
            s.Close();
        }
    }
}
