/*
 * Tests OnlineTranslator without the window. Each engine must fill NAME_rus, leave NAME as it was,
 * and let the local dictionary's own entries win. A batch whose pieces do not match its words must
 * give no translations, and engine None must replace words and then transliterate. Translit's
 * rules and an unreachable proxy, reported through BaseTrans.diagMessage, are tested too.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MapDB;
using Translate;
using Xunit;

namespace TranslateDBF.Tests
{
    // the engines reach the translator stand-in of stubs/ through http_proxy (README's test command)
    public class TranslatorTests
    {
        /// <summary>
        /// The table is read from and written back to the same path in code page 1251, and every
        /// window the run opens is closed.
        /// </summary>
        static void Translate(OnlineTranslator tr, string path)
        {
            Helpers.Answer(() => tr.Translate(path, DBF.eEncod.WIN, path, DBF.eEncod.WIN, true), f => f.Close());
        }

        [Theory]
        [InlineData(eEngine.Google)]
        [InlineData(eEngine.BING)]
        [InlineData(eEngine.GoogleAndBING)]
        public void EngineTranslatesNewWordsAndLocalDictionaryKeepsItsOwn(eEngine engine)
        {
            // "Old Mill" twice shows that one dictionary entry serves repeated values; "Bay+Lake"
            // shows the '+' kept between the translated words.
            string path = Helpers.MakeDbf(Helpers.NewFolder(), "engine", "Main Street", "Red River", "Old Mill", "Old Mill", "Bay+Lake");
            StringDictionary local = new StringDictionary();
            // Keys are lower case, like the saved dictionary lines.
            local.Add("old mill", "Старая мельница");
            OnlineTranslator tr = new OnlineTranslator { Engine = engine, ЗаменаСлов = false, ЛокальныйСловарь = local };
            Translate(tr, path);

            Assert.Equal(new[] { "главная улица", "красный река", "Старая мельница", "Старая мельница", "залив+озеро" }, Helpers.Column(path, "NAME_rus"));
            Assert.Equal(new[] { "Main Street", "Red River", "Old Mill", "Old Mill", "Bay+Lake" }, Helpers.Column(path, "NAME"));
            // The flag is expected set once the run has translated words the dictionary did not
            // hold.
            Assert.True(tr.ЛокальныйСловарьИзменен);
        }

        [Fact]
        public void PiecesThatDoNotMatchTheBatchAreNotAttachedToItsWords()
        {
            // "<br>" is the separator of a batch: the engine gives back three pieces for the two words
            string path = Helpers.MakeDbf(Helpers.NewFolder(), "pieces", "North<br>Bay", "Main Street");
            Translate(new OnlineTranslator { Engine = eEngine.BING, ЗаменаСлов = false }, path);
            // The whole batch, "Main Street" included, is expected to stay untranslated.
            Assert.Equal(new string[] { null, null }, Helpers.Column(path, "NAME_rus"));
        }

        [Fact]
        public void EngineNoneReplacesWordsThenTransliterates()
        {
            string path = Helpers.MakeDbf(Helpers.NewFolder(), "none", "Shchuka Rd");
            Translate(new OnlineTranslator { Engine = eEngine.None, Транслитерация = true }, path);
            // "Rd" is expected as "Роад", the transliteration of "Road", and "Shchuka" lower-cased
            // as "щука".
            Assert.Equal(new[] { "щука Роад" }, Helpers.Column(path, "NAME_rus"));
        }

        [Fact]
        public void TranslitRules()
        {
            // "Shch" gives "Щ", "ZH" gives "Ж", Cyrillic, digits, "<br>" and "*" pass through, "X"
            // gives "Кс" and "ya" gives "я".
            Assert.Equal("Щука ЖУК-Москва 7<br>Кс*яма", Translit.Lat2Rus("Shchuka ZHUK-Москва 7<br>X*yama"));
        }

        [Fact]
        public void UnreachableTranslatorIsReportedAndTheJobEnds()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped at once, so nothing
            // answers there.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            List<string> messages = new List<string>();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // GetHttpStream reports the failure as "Ошибка запроса к переводчику: ..." and returns
            // null, so no row gets a translation.
            BaseTrans.diagMessage = messages.Add;
            try
            {
                string path = Helpers.MakeDbf(Helpers.NewFolder(), "offline", "Main Street");
                Translate(new OnlineTranslator { Engine = eEngine.BING, Транслитерация = false }, path);
                Assert.Equal(new string[] { null }, Helpers.Column(path, "NAME_rus"));
                Assert.Contains(messages, m => m.StartsWith("Ошибка"));
            }
            finally
            {
                // The proxy and the hook are restored so later tests, which run one at a time, are
                // not affected.
                WebRequest.DefaultWebProxy = proxy;
                BaseTrans.diagMessage = null;
            }
        }
    }
}
