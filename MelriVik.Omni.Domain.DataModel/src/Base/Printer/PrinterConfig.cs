namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// Printer fonts for bold, normal and high text, each as "font;height;width".
    /// </summary>
    public class PrinterConfig
    {
        public string PrinterBold { get; set; }
        public string PrinterNormal { get; set; }
        public string PrinterHigh { get; set; }
    }
}
