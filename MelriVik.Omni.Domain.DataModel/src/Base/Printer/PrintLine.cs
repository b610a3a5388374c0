using System;
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// One line of a receipt as the printer drivers print it.
    /// </summary>
    public class PrintLine
    {
        public PrintLineType LineType { get; set; }
        public string Text { get; set; }
        public FontType FontType { get; set; }
        public FontSize FontSize { get; set; }
        public BarcodeSystem BarcodeType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int BarcodePosition { get; set; }
        public string Base64Image { get; set; }

        /// <summary>
        /// Turns the back office's print buffer into receipts: a new receipt starts where the page
        /// number changes. The buffer's line type uses the PrintLineType numbers and its barcode
        /// type the BarcodeSystem names.
        /// </summary>
        public static List<List<PrintLine>> ConvertNavToBaseReceipt(List<NavPrintBuffer> printBuffer)
        {
            var receipts = new List<List<PrintLine>>();
            List<PrintLine> receipt = null;
            int pageNo = 0;
            foreach (var buffer in printBuffer)
            {
                if (receipt == null || buffer.PageNo != pageNo)
                {
                    receipt = new List<PrintLine>();
                    receipts.Add(receipt);
                    pageNo = buffer.PageNo;
                }

                var line = new PrintLine
                {
                    LineType = (PrintLineType)buffer.LineType,
                    Text = buffer.Text,
                    Width = buffer.Width,
                    Height = buffer.Height,
                    BarcodePosition = buffer.BCPos
                };
                if (line.LineType == PrintLineType.Image)
                    line.Base64Image = buffer.Text;
                if (Enum.TryParse(buffer.BCType, true, out BarcodeSystem barcodeType))
                    line.BarcodeType = barcodeType;
                receipt.Add(line);
            }
            return receipts;
        }
    }
}
