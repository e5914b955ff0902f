/*
 * Holds the shared Json.NET settings that HttpClient applies when deserializing every response
 * body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Globalization;

namespace EvdaRen.TorriVia.Util
{
    public class ConverterJSON
    {
        /// <summary>
        /// A public, non-readonly static field, so reassigning it changes all later response
        /// parsing.
        /// </summary>
        public static JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
