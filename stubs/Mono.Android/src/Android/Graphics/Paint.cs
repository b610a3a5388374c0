// Stand-in for Android.Graphics.Paint of Mono.Android (nothing is drawn).
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        public int Alpha { get; set; }

        public Shader SetShader(Shader shader) => shader;

        public ColorFilter SetColorFilter(ColorFilter filter) => filter;
    }
}
