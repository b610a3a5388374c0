/*
 * Turns base64 image text into bitmaps and paints bitmaps clipped to a circle; CircleDrawable
 * keeps the image as its paint's shader, so alpha and colour filter set on the drawable act on
 * that paint.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Presentation.Utils.Utils
{
    public static class ImageUtils
    {
        public static void ClearImageView(ImageView imageView)
        {
            imageView.SetImageDrawable(null);
        }

        /// <summary>
        /// Decodes a base64 image. Data that is not an image gives null when returnNullOnError is
        /// set, and throws otherwise.
        /// </summary>
        public static Bitmap DecodeImage(string base64, bool returnNullOnError)
        {
            try
            {
                byte[] bytes = Base64.Decode(base64, Base64Flags.Default);
                // BitmapFactory gives null, without throwing, for valid base64 that is not an
                // image, so null can come back even with returnNullOnError unset.
                return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            catch (Exception) when (returnNullOnError)
            {
                return null;
            }
        }

        /// <summary>
        /// Draws a bitmap inside the largest circle that fits its bounds.
        /// </summary>
        public class CircleDrawable : Drawable
        {
            private readonly Paint paint;

            public CircleDrawable(Bitmap bitmap)
            {
                paint = new Paint { AntiAlias = true };
                // Without a bitmap the paint has no shader, and the circle is drawn in the paint's
                // default black.
                if (bitmap != null)
                {
                    paint.SetShader(new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp));
                }
            }

            public override void Draw(Canvas canvas)
            {
                var bounds = Bounds;
                // The radius is half the shorter side: bounds of 100x60 give a circle of radius 30
                // at their centre.
                canvas.DrawCircle(bounds.CenterX(), bounds.CenterY(), Math.Min(bounds.Width(), bounds.Height()) / 2f, paint);
            }

            public override void SetAlpha(int alpha)
            {
                paint.Alpha = alpha;
            }

            public override void SetColorFilter(ColorFilter colorFilter)
            {
                paint.SetColorFilter(colorFilter);
            }

            /// <summary>
            /// Translucent, because pixels outside the circle stay transparent.
            /// </summary>
            public override int Opacity => (int)Format.Translucent;
        }
    }
}
