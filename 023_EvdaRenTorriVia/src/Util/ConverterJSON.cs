/*
 * Holds the one shared Json.NET settings object used by every model's ToJson and FromJson, so a
 * change here affects them all.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Globalization;

namespace EvdaRen.TorriVia.Util
{
    public static class ConverterJSON
    {
        /// <summary>
        /// Metadata keys such as $type and $ref get no special meaning, and date-like strings are
        /// parsed only where a typed property asks for a date.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter
                {
                    // Date strings without an offset are read as UTC.
                    DateTimeStyles = DateTimeStyles.AssumeUniversal
                },
            },
        };
    } // Class ConverterJSON Ending
} // Namespace Ending
