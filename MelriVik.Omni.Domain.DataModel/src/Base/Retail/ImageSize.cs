/*
 * Holds a width and height pair, both set by the constructor, which accepts any int values.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class ImageSize
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
