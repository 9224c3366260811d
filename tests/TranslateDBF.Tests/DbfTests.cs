/*
 * xUnit tests of DBF. A table with text, number, date, bool and null cells is saved and loaded in
 * each code page, and reading it with the other page must give different text. A record flagged as
 * deleted must be skipped, and a file shorter than its header says must be rejected. A value
 * longer than the field it replaces must survive a save.
 */
using System;
using System.Data;
using System.IO;
using MapDB;
using Xunit;

namespace TranslateDBF.Tests
{
    public class DbfTests
    {
        [Theory]
        [InlineData(DBF.eEncod.WIN)]
        [InlineData(DBF.eEncod.DOS)]
        public void RoundTripKeepsNamesTypesAndValuesInTheCodePage(DBF.eEncod encod)
        {
            DataTable t = new DataTable("types");
            t.Columns.Add("NAME", typeof(string));
            t.Columns.Add("PRICE", typeof(decimal));
            t.Columns.Add("BUILT", typeof(DateTime));
            t.Columns.Add("OPEN", typeof(bool));
            // 12.50m is saved as "12.50" and -3m as "-3.00"; decimal equality ignores scale, so
            // both compare equal after loading.
            t.Rows.Add("Москва", 12.50m, new DateTime(1999, 12, 31), true);
            t.Rows.Add(DBNull.Value, -3m, DBNull.Value, false);
            string folder = Helpers.NewFolder();
            DBF.Save(t, folder, encod);

            string path = Path.Combine(folder, "types.dbf");
            DataTable back = DBF.Load(path, encod);
            Assert.Equal(new[] { "NAME", "PRICE", "BUILT", "OPEN" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName, back.Columns[2].ColumnName, back.Columns[3].ColumnName });
            Assert.Equal(new[] { typeof(string), typeof(decimal), typeof(DateTime), typeof(bool) }, new[] { back.Columns[0].DataType, back.Columns[1].DataType, back.Columns[2].DataType, back.Columns[3].DataType });
            Assert.Equal(t.Rows[0].ItemArray, back.Rows[0].ItemArray);
            Assert.Equal(t.Rows[1].ItemArray, back.Rows[1].ItemArray);
            // Cyrillic bytes written in one code page decode to other characters in the other.
            Assert.NotEqual("Москва", DBF.Load(path, encod == DBF.eEncod.WIN ? DBF.eEncod.DOS : DBF.eEncod.WIN).Rows[0][0]);
        }

        [Fact]
        public void DeletedRecordIsNotLoadedAndTruncatedFileThrows()
        {
            string path = Helpers.MakeDbf(Helpers.NewFolder(), "deleted", "first", "second");
            byte[] b = File.ReadAllBytes(path);
            // The first record starts at the header length stored at offset 8; putting '*' there
            // deletes "first".
            b[BitConverter.ToUInt16(b, 8)] = (byte)'*';
            File.WriteAllBytes(path, b);
            Assert.Equal(new[] { "second" }, Helpers.Column(path, "NAME"));

            // The file is headLen + 2 × recLen + 1 bytes with the 0x1A marker; removing 5 bytes
            // leaves it 4 bytes short of the records, so Load throws.
            Array.Resize(ref b, b.Length - 5);
            File.WriteAllBytes(path, b);
            Assert.Contains("поврежден", Assert.ThrowsAny<Exception>(() => DBF.Load(path, DBF.eEncod.WIN)).Message);
        }

        [Fact]
        public void TranslationLongerThanTheSourceFieldIsKept()
        {
            string folder = Helpers.NewFolder();
            // "Rd" makes NAME two bytes wide; Save recomputes the width from the new value, so all
            // 16 characters are kept.
            string path = Helpers.MakeDbf(folder, "longer", "Rd");
            DataTable t = DBF.Load(path, DBF.eEncod.WIN);
            t.Rows[0]["NAME"] = "Дорога на Москву";
            DBF.Save(t, folder, DBF.eEncod.WIN);
            Assert.Equal(new[] { "Дорога на Москву" }, Helpers.Column(path, "NAME"));
        }
    }
}
