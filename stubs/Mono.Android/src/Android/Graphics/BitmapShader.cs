// Stand-in for Android.Graphics.BitmapShader of Mono.Android.
namespace Android.Graphics
{
    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
        }
    }
}
