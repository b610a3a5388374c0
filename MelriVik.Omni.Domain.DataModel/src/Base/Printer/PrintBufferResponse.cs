namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// One line of a receipt's print buffer. LineType 99 marks a line whose Text is a whole
    /// NavPrintJob as JSON.
    /// </summary>
    public class PrintBufferResponse : EodReportRepsonse
    {
        public int SetBackPrinting { get; set; }
    }
}
