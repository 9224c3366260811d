/*
 * Reads and writes dBASE tables as a DataTable, with every string field in code page 866 or 1251.
 * Load takes the record count, header length and record length from the 32-byte header. It reads
 * 32-byte field descriptors until the 0x0D terminator, then decodes each fixed-width field of each
 * record by its type letter. Save maps column types to C, D, L or N and formats every value as
 * text in a first pass. It sizes each field to its widest encoded value, then writes the header,
 * the descriptors, a 0x0D byte, records flagged with a space, and a closing 0x1A. A file must be
 * loaded with the same eEncod it was saved with, or its non-ASCII text decodes differently.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace MapDB
{
    /// <summary>Чтение и запись таблиц dBASE III (*.dbf) в виде DataTable</summary>
    public class DBF
    {
        /// <summary>Кодировка строк: WIN - 1251, DOS - 866</summary>
        public enum eEncod
        {
            WIN,
            DOS
        };

        private static Encoding GetEncoding(eEncod encod)
        {
            // DOS maps to 866 and every other value, WIN included, maps to 1251; both are
            // single-byte code pages, so one char is one byte.
            return Encoding.GetEncoding(encod == eEncod.DOS ? 866 : 1251);
        }

        /// <summary>Считать таблицу из dbf файла. Помеченные на удаление записи не считываются</summary>
        public static DataTable Load(string path, eEncod encod)
        {
            Encoding enc = GetEncoding(encod);
            byte[] b = File.ReadAllBytes(path);
            // 33 bytes is the 32-byte header plus at least the descriptor terminator.
            if (b.Length < 33) throw new Exception("Файл не является таблицей DBF");
            // Offsets 4, 8 and 10 hold the record count (4 bytes) and the header and record
            // lengths (2 bytes each).
            int nrec = BitConverter.ToInt32(b, 4);
            int headLen = BitConverter.ToUInt16(b, 8);
            int recLen = BitConverter.ToUInt16(b, 10);
            // The product is taken as long so a large count cannot overflow int: 1,000,000 records
            // of 5,000 bytes is 5e9, which exceeds int.MaxValue.
            if (headLen > b.Length || headLen + (long)nrec * recLen > b.Length)
                throw new Exception("Файл DBF поврежден: размер файла меньше указанного в заголовке");

            DataTable t = new DataTable(Path.GetFileNameWithoutExtension(path));
            List<char> types = new List<char>();
            List<int> lens = new List<int>();
            // Descriptors start at offset 32, one every 32 bytes; the loop stops at the 0x0D byte
            // or where a whole descriptor would pass headLen.
            for (int p = 32; p + 32 <= headLen && b[p] != 0x0D; p += 32)
            {
                // A name is at most 11 bytes, ended by a zero byte; with no zero in range IndexOf
                // gives -1, so for p=32 the difference is -33 and the full 11 bytes are used.
                int nameLen = Array.IndexOf(b, (byte)0, p, 11) - p;
                if (nameLen < 0) nameLen = 11;
                string name = enc.GetString(b, p, nameLen).Trim();
                char type = (char)b[p + 11];
                Type dataType = typeof(string);
                // N and F become decimal, D becomes DateTime, L becomes bool; C and any other
                // letter stay string.
                if (type == 'N' || type == 'F') dataType = typeof(decimal);
                else if (type == 'D') dataType = typeof(DateTime);
                else if (type == 'L') dataType = typeof(bool);
                t.Columns.Add(name, dataType);
                types.Add(type);
                // Only the width at offset 16 is read; the decimal count at offset 17 is not
                // needed, because numbers are parsed from their text.
                lens.Add(b[p + 16]);
            }

            for (int r = 0; r < nrec; r++)
            {
                // Records follow the header back to back; the bounds check above keeps this offset
                // inside the array.
                int p = headLen + r * recLen;
                // The first byte of a record is its deletion flag; a '*' record is skipped, so the
                // table can have fewer rows than nrec.
                if (b[p] == '*') continue;
                p++;
                DataRow row = t.NewRow();
                for (int c = 0; c < types.Count; c++)
                {
                    // The offset advances by the field width even when the field turns out blank,
                    // so the columns stay aligned.
                    string s = enc.GetString(b, p, lens[c]).TrimEnd(' ', '\0');
                    p += lens[c];
                    // A blank field leaves the cell as DBNull, whatever the column type.
                    if (s.Trim() == "") continue;
                    switch (types[c])
                    {
                        case 'N':
                        case 'F':
                            // Invariant culture makes '.' the decimal separator, the form Save
                            // writes.
                            row[c] = decimal.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                            break;
                        case 'D':
                            row[c] = DateTime.ParseExact(s.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture);
                            break;
                        case 'L':
                            // Only the first character counts: T, t, Y or y gives true, F, f, N or
                            // n gives false, and any other character leaves DBNull.
                            if ("TtYy".IndexOf(s[0]) >= 0) row[c] = true;
                            else if ("FfNn".IndexOf(s[0]) >= 0) row[c] = false;
                            break;
                        default:
                            // Character fields keep their leading spaces; only trailing spaces and
                            // NULs were removed.
                            row[c] = s;
                            break;
                    }
                }
                t.Rows.Add(row);
            }
            return t;
        }

        /// <summary>Записать таблицу в файл folder\TableName.dbf (существующий файл заменяется)</summary>
        public static void Save(DataTable table, string folder, eEncod encod)
        {
            Encoding enc = GetEncoding(encod);
            int ncol = table.Columns.Count;
            // Column count must fit in 1..255.
            if (ncol == 0 || ncol > 255) throw new Exception("Таблица должна содержать от 1 до 255 столбцов");
            char[] types = new char[ncol];
            int[] lens = new int[ncol];
            int[] decs = new int[ncol];
            string[,] values = new string[table.Rows.Count, ncol];
            for (int c = 0; c < ncol; c++)
            {
                Type dt = table.Columns[c].DataType;
                // Every type other than string, DateTime and bool is written as N and goes through
                // Convert.ToDecimal.
                types[c] = dt == typeof(string) ? 'C' : dt == typeof(DateTime) ? 'D' : dt == typeof(bool) ? 'L' : 'N';
                // Starting widths are 8 for dates and 1 otherwise, so a column of only nulls still
                // gets a one-byte field.
                lens[c] = types[c] == 'D' ? 8 : 1;
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    object v = table.Rows[r][c];
                    if (v == DBNull.Value) continue;
                    string s;
                    if (types[c] == 'D') s = ((DateTime)v).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    else if (types[c] == 'L') s = (bool)v ? "T" : "F";
                    else if (types[c] == 'N')
                    {
                        // The decimal count of a column is the most digits after the point over
                        // all its rows: 12.50m gives "12.50" and 2, while -3m gives "-3" with no
                        // point.
                        s = Convert.ToDecimal(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                        int dot = s.IndexOf('.');
                        if (dot >= 0) decs[c] = Math.Max(decs[c], s.Length - dot - 1);
                    }
                    else s = v.ToString();
                    // In a single-byte code page 254 chars are 254 bytes, so the field width stays
                    // within the one-byte length slot.
                    if (types[c] == 'C' && enc.GetByteCount(s) > 254) s = s.Substring(0, 254);
                    values[r, c] = s;
                }
                // This second pass needs the final decimal count, so it can only run after the
                // first pass has seen every row.
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    string s = values[r, c];
                    if (s == null) continue;
                    // Each number is rewritten with the column's decimals, so all rows share one
                    // format: -3 with 2 decimals becomes "-3.00".
                    if (types[c] == 'N') s = values[r, c] = decimal.Parse(s, CultureInfo.InvariantCulture).ToString("F" + decs[c], CultureInfo.InvariantCulture);
                    // The width is the largest encoded length: "12.50" and "-3.00" give 5.
                    lens[c] = Math.Max(lens[c], enc.GetByteCount(s));
                }
            }

            // The header is 32 bytes, plus 32 per column, plus the terminator byte: 4 columns give
            // 161.
            int headLen = 32 + 32 * ncol + 1;
            // The 1 is the deletion-flag byte that starts every record.
            int recLen = 1;
            foreach (int l in lens) recLen += l;
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(folder, table.TableName + ".dbf"))))
            {
                DateTime now = DateTime.Today;
                // Version byte 0x03, then today's date as year minus 1900, month and day.
                w.Write(new byte[] { 0x03, (byte)(now.Year - 1900), (byte)now.Month, (byte)now.Day });
                w.Write(table.Rows.Count);
                w.Write((ushort)headLen);
                w.Write((ushort)recLen);
                // Twenty zero bytes fill the header out to 32 bytes.
                w.Write(new byte[20]);
                for (int c = 0; c < ncol; c++)
                {
                    byte[] field = new byte[32];
                    byte[] name = enc.GetBytes(table.Columns[c].ColumnName);
                    // Names are cut to 10 bytes so byte 10 stays zero and ends the name for Load.
                    Array.Copy(name, field, Math.Min(name.Length, 10));
                    field[11] = (byte)types[c];
                    field[16] = (byte)lens[c];
                    // Offset 17 holds the decimal count computed above.
                    field[17] = (byte)decs[c];
                    w.Write(field);
                }
                w.Write((byte)0x0D);
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    // A space flag marks the record as not deleted.
                    w.Write((byte)' ');
                    for (int c = 0; c < ncol; c++)
                    {
                        // A null value is written as blanks, which Load reads back as DBNull.
                        string s = values[r, c] ?? "";
                        // Numbers are right-aligned and other fields left-aligned, padded to the
                        // column width.
                        s = types[c] == 'N' ? s.PadLeft(lens[c]) : s.PadRight(lens[c]);
                        w.Write(enc.GetBytes(s));
                    }
                }
                // 0x1A closes the file after the last record; Load ignores it because it reads
                // only nrec records.
                w.Write((byte)0x1A);
            }
        }
    }
}
