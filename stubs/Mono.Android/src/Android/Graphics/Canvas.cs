// Stand-in for Android.Graphics.Canvas of Mono.Android (nothing is drawn).
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }
    }
}
