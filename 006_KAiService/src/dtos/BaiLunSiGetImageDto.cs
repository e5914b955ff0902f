/*
 * Carries a single image value as a string under the image key.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class BaiLunSiGetImageDto
    {
        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }
    }
}
