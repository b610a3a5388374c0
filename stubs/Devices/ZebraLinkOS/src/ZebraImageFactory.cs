// Stand-ins for Zebra.Sdk.Graphics.ZebraImageI and ZebraImageFactory of the Zebra Link-OS SDK.
namespace Zebra.Sdk.Graphics
{
    public interface ZebraImageI
    {
    }

    public static class ZebraImageFactory
    {
        public static ZebraImageI GetImage(Android.Graphics.Bitmap bitmap) => new ZebraImage();

        class ZebraImage : ZebraImageI
        {
        }
    }
}
