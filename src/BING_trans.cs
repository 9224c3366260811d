/*
 * Requests an English-to-Russian translation of the escaped text over HTTP and returns the
 * response, trimmed when it starts with '<'.
 */
using System.Linq;

namespace Translate
{
    internal class BING_trans : BaseTrans
    {
        public static string Translate(string en_text)
        {
            string appId = "YOUR_BING_APP_ID";

            //http://www.microsofttranslator.com/dev/

            string enLanguage = "en";
            string ruLanguage = "ru";
            string url = "http://api.microsofttranslator.com/v2/Http.svc/Translate?appId=" + appId + "&text=" + System.Uri.EscapeDataString(en_text) + "&from=" + enLanguage + "&to=" + ruLanguage;
            string html = BING_trans.ConvertStreamTostring(BING_trans.GetHttpStream(url));
            // Only a response longer than 68 characters that starts with '<' is trimmed, dropping
            // 68 leading and 9 trailing characters; 100 characters keep the 23 from index 68.
            if (html != null && html.Length > 68 && html[0] == '<')
            {
                html = html.Substring(68, html.Length - 68 - 9);
            }

            return html;
        }
    }
}
