/*
 * Declares an empty AiItemModel and an AiItem that holds key, code, name and ai_code strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class AiItemModel
    {

    }
    public class AiItem
    {

        public string key { get; set; }

        public string code { get; set; }

        public string name { get; set; }

        public string ai_code { get; set; }
    }
}
