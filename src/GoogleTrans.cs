/*
 * Translates English text to Russian by sending it URL-escaped to a JSON web service and reading
 * responseData.translatedText, returning an empty string on request failure or a missing field.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Translate
{
    internal class GoogleTrans : BaseTrans
    {
        public static string TranslateEn2Rus(string en_text)
        {
            string url = "http://ajax.googleapis.com/ajax/services/language/translate?v=1.0&langpair=en%7Cru&q=" + Uri.EscapeDataString(en_text);
            string json = GoogleTrans.ConvertStreamTostring(GoogleTrans.GetHttpStream(url));
            if (json == "") return "";
            JToken text = JObject.Parse(json).SelectToken("responseData.translatedText");
            return text == null ? "" : (string)text;
        }
    }
}
