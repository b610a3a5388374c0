/*
 * Rasterises an Android bitmap into printer bytes and sends them straight to the printer service,
 * taking over the base class's bitmap printing. getBitmapData turns the caller's alignment code
 * into the imaging library's own value, reloads the shared PosImage instance with the bitmap and
 * encodes it with one of three compressions. It returns the buffered bytes, or null when loading
 * fails or nothing was produced.
 */
using Android.Graphics;
using Com.Bxl.Services.Posprinter;
using Com.Seltetec.Commonlib.Emul.Image;
using Jpos;

namespace Infrastructure.Devices.Printer.Seltetec
{
    public class MyPOSPrinter : POSPrinter
    {
        public MyPOSPrinter(Android.Content.Context context) : base(context)
        {
        }

        public byte[] getBitmapData(Bitmap bitmap, int width, int alignment, int brightness, int compress, int dither)
        {
            int nAlign = 0;
            int nOffset = 0;
            int nThreshold = 127;
            int nPara2 = -1;

            // Codes -1, -2 and -3 become 0, 1 and 2; any other code keeps the default 0.
            switch (alignment)
            {
                case -1:
                    nAlign = 0;
                    break;
                case -2:
                    nAlign = 1;
                    break;
                case -3:
                    nAlign = 2;
                    break;
            }
            // PosImage.Instance is one shared object, so its buffer is cleared first; otherwise
            // bytes left from an earlier image would be returned with this one.
            PosImage posImage = PosImage.Instance;

            posImage.BufferClear();

            if (posImage.Load(bitmap))
            {
                switch (compress)
                {
                    case 0:
                        posImage.MakeGSv0(width, nAlign, brightness, nOffset, nThreshold, dither, nPara2);
                        break;
                    case 1:
                        posImage.MakeRLE(width, nAlign, brightness, nOffset, nThreshold, dither, nPara2);
                        break;
                    case 2:
                        posImage.MakeLzma(width, nAlign, brightness, nOffset, nThreshold, dither, nPara2);
                        break;
                }
                // A compress value other than 0, 1 or 2 runs no encoder, leaves the buffer empty
                // and makes the method return null.
                if (posImage.BufferSize() > 0)
                {
                    return (posImage.PopAll());
                }
            }
            return null;
        }

        public override void PrintBitmap(int station, Android.Graphics.Bitmap bitmap, int width, int alignment)
        {
            var printerService = Service12 as POSPrinterService12;
            var printerObj = printerService.Printer; // BXLPosPrintAPI object.
            // Brightness 80, compress 1 (the MakeRLE branch) and dither 0 are fixed here; the
            // station argument is not used.
            byte[] printerData = getBitmapData(bitmap, width, alignment, 80 , 1, 0);

            printerService.InputPublicData(printerData);
        }
    }


}
