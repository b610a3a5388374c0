/*
 * Carries one print-buffer line that ConvertNavToBaseReceipt turns into a PrintLine.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// One line of the back office's print buffer.
    /// </summary>
    public class NavPrintBuffer
    {
        public string Text { get; set; }
        public int LineType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int BCPos { get; set; }
        /// <summary>
        /// Parsed case-insensitively into BarcodeSystem; an unknown name leaves the line's
        /// BarcodeType at 0, which is UPCA.
        /// </summary>
        public string BCType { get; set; }
        public int BufferIndex { get; set; }
        public string HostID { get; set; }
        public int LineNo { get; set; }
        /// <summary>
        /// Pages must be consecutive: lines on pages 1, 1, 2, 1 become three receipts, not two.
        /// </summary>
        public int PageNo { get; set; }
        public string ProfileID { get; set; }
        public bool SetBackPrinting { get; set; }
        public int StationNo { get; set; }
        public string TransactionNo { get; set; }
        public int TransactionType { get; set; }
    }
}
