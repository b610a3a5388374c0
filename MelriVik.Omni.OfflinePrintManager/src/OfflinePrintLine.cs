/*
 * Holds one parsed print-template line: its text, font, alignment, line type, date format and up
 * to three fixed columns. OfflinePrintXml.FormatPrintTemplateXml fills these objects, and
 * ReplaceText and the formatting methods read and change them.
 */
namespace MelriVik.Omni.OfflinePrintManager
{
    public class OfflinePrintLine
    {
        #region Properties
        public int ColumnWidth { get; set; }
        public string LineText { get; set; }
        public PrintFontStyle FontStyle { get; set; }
        public PrintFontSize FontSize { get; set; }
        public LineType LineType { get; set; }
        public PrintAlign Align { get; set; }
        public string DatetimeFormat { get; set; }

        public PrintColumn Column1 { get; set; }
        public PrintColumn Column2 { get; set; }
        public PrintColumn Column3 { get; set; }
        #endregion // End of Properties

        public OfflinePrintLine()
        {
            Column1 = new PrintColumn();
            Column2 = new PrintColumn();
            Column3 = new PrintColumn();

            this.LineText = string.Empty;
            this.DatetimeFormat = string.Empty;
            this.FontStyle = PrintFontStyle.Normal;
            this.FontSize = PrintFontSize.Normal;
            this.LineType = LineType.Unknown;
            this.Align = PrintAlign.Left;
            // The parser overwrites ColumnWidth with the template's line width, and ReplaceText
            // uses it for the length of a [HL] underscore rule.
            this.ColumnWidth = 40;
        }
    }

    public class PrintColumn
    {
        #region Properties
        public string Text { get; set; }
        public PrintAlign Align { get; set; }
        public int Width { get; set; }
        public bool InUse { get; set; }
        #endregion // End of Properties

        public PrintColumn()
        {
            this.InUse = false;
            this.Width = 0;
            this.Text = string.Empty;
            // Right is only the constructor default; the parser sets Left when a col element has
            // no align attribute.
            this.Align = PrintAlign.Right;
        }
    }
}
