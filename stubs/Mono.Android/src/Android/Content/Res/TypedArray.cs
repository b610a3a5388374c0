// Stand-in for Android.Content.Res.TypedArray of Mono.Android.
namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        readonly int[] attrs;

        internal TypedArray(int[] attrs)
        {
            this.attrs = attrs;
        }

        // The device applies no theme: the default is given.
        public int GetDimensionPixelSize(int index, int defValue) => defValue;
    }
}
