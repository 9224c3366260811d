/*
 * Transliterates Latin letters into Cyrillic by a greedy scan over the text. At each position a
 * "<br>" marker is copied through unchanged. Otherwise the first table entry that matches
 * case-insensitively is replaced by its Cyrillic, so letter combinations must come before their
 * single letters. Characters without a match are copied as they are.
 */
using System;
using System.Text;

namespace TranslateDBF
{
    /// <summary>Транслитерация латиницы в кириллицу</summary>
    static class Translit
    {
        // сначала сочетания букв, затем одиночные буквы
        private static readonly string[,] Table =
        {
            {"shch", "щ"}, {"sch", "щ"}, {"sh", "ш"}, {"ch", "ч"}, {"zh", "ж"}, {"kh", "х"}, {"ts", "ц"},
            {"ya", "я"}, {"yu", "ю"}, {"yo", "ё"}, {"ye", "е"},
            {"a", "а"}, {"b", "б"}, {"c", "к"}, {"d", "д"}, {"e", "е"}, {"f", "ф"}, {"g", "г"}, {"h", "х"},
            {"i", "и"}, {"j", "дж"}, {"k", "к"}, {"l", "л"}, {"m", "м"}, {"n", "н"}, {"o", "о"}, {"p", "п"},
            {"q", "к"}, {"r", "р"}, {"s", "с"}, {"t", "т"}, {"u", "у"}, {"v", "в"}, {"w", "в"}, {"x", "кс"},
            {"y", "й"}, {"z", "з"}
        };

        /// <summary>Заменяет латинские буквы русскими, сохраняя регистр; остальные символы
        /// (кириллица, цифры, знаки, разделители * и &lt;br&gt;) остаются как есть</summary>
        public static string Lat2Rus(string text)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                // The marker keeps its original case; without this step its letters would become
                // "бр".
                if (string.Compare(text, i, "<br>", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    sb.Append(text, i, 4);
                    i += 4;
                    continue;
                }
                // The table is searched in order and the first match wins: in "Shchuka" the entry
                // "shch" matches before "sh" and "s", giving "Щ", then "у", "к" and "а".
                int k = 0;
                while (k < Table.GetLength(0) && string.Compare(text, i, Table[k, 0], 0, Table[k, 0].Length, StringComparison.OrdinalIgnoreCase) != 0) k++;
                // Characters above 'z', such as Cyrillic, are copied even if the comparison
                // reported a match.
                if (k == Table.GetLength(0) || text[i] > 'z')
                {
                    sb.Append(text[i]);
                    i++;
                    continue;
                }
                string rus = Table[k, 1];
                // Only the first Cyrillic letter is raised, so "X" gives "Кс"; each Latin letter
                // is checked on its own, so "ZHUK" gives "Ж", "У", "К".
                if (char.IsUpper(text[i])) rus = char.ToUpperInvariant(rus[0]) + rus.Substring(1);
                sb.Append(rus);
                // The scan moves past every Latin letter the entry matched, for example four for
                // "shch".
                i += Table[k, 0].Length;
            }
            return sb.ToString();
        }
    }
}
