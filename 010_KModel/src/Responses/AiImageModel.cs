/*
 * Holds a rectangle as integer left, top, width and height values.
 */
namespace K.Model.Responses
{
    public class AiImageModel
    {
        public int left { get; set; }
        public int top { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }
}
