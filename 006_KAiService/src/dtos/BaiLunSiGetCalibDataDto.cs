/*
 * Internal rectangle of four integers read from the height, left, top and width keys. Newtonsoft
 * maps properties by name, so the order of the keys does not matter.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    class BaiLunSiGetCalibDataDto
    {
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [JsonProperty(PropertyName = "left")]
        public int Left { get; set; }

        [JsonProperty(PropertyName = "top")]
        public int Top { get; set; }

        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }
    }
}
