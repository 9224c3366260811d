/*
 * Declares a message callback and the translation engine choices, including both engines or none.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Translate
{
        public delegate void DiagMessage(string message);

        public enum eEngine
        {
            Google,
            BING,
            GoogleAndBING,
            None
        };

}
