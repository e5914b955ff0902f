/*
 * Carries three unparsed strings: a title, a message and an ok flag.
 */
namespace K.Model.Responses
{
    public class RestartDataModel
    {
        public string title { get; set; }

        public string message { get; set; }

        public string ok { get; set; }
    }
}
