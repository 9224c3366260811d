using System;
using System.IO;
using System.Net;
using System.Text;

namespace Translate
{
    /// <summary>Общая часть web-переводчиков: HTTP-запрос и чтение ответа</summary>
    internal class BaseTrans
    {
        /// <summary>Если != null, то получает сообщения о запросах и ошибках (строка состояния)</summary>
        public static DiagMessage diagMessage;

        private static void Message(string message)
        {
            if (diagMessage != null) diagMessage(message);
        }

        /// <summary>Выполнить GET-запрос. При ошибке выводит сообщение и возвращает null</summary>
        public static Stream GetHttpStream(string url)
        {
            Message("Запрос: " + url);
            try
            {
                WebResponse response = WebRequest.Create(url).GetResponse();
                return response.GetResponseStream();
            }
            catch (Exception ex)
            {
                Message("Ошибка запроса к переводчику: " + ex.Message);
                return null;
            }
        }

        /// <summary>Ответ в виде строки (UTF-8); пустая строка, если ответа нет</summary>
        public static string ConvertStreamTostring(Stream stream)
        {
            if (stream == null) return "";
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
