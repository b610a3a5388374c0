/*
 * Checks OfflinePrintXml in three parts. It parses an MPOSPrint template into print lines for one
 * named section, fills placeholders through ReplaceText, and lays text and column lines out to the
 * template's line width. The template declares its lines out of order and mixes centred, dated,
 * column and translines lines.
 */
using System.Xml;
using MelriVik.Omni.OfflinePrintManager;

namespace Pos.Tests.OfflinePrint
{
    public class OfflinePrintXmlTests
    {
        /// <summary>
        /// The lines are declared in the order 3, 1, 2, 4, so parsing must sort them by their no
        /// attribute.
        /// </summary>
        const string Template =
            "<MPOSPrint id=\"1\" language=\"en\" linewidth=\"40\"><Receipt><lines>" +
            "<line no=\"3\"><cols><col no=\"1\" width=\"10\">[ITEM]</col><col no=\"2\" width=\"10\" align=\"center\">2</col>" +
            "<col no=\"3\" width=\"20\" align=\"right\">9.99</col></cols></line>" +
            "<line no=\"1\" align=\"center\" fontsize=\"large\" fontstyle=\"bold\">[STORE]</line>" +
            "<line no=\"2\" dateformat=\"yyyy\">[DT] [STAFF]</line>" +
            "<line no=\"4\" type=\"translines\">[HL] [STAFF]</line>" +
            "</lines></Receipt></MPOSPrint>";

        [Fact]
        public void TemplateIsParsedInLineOrderWithItsAttributes()
        {
            var lines = new OfflinePrintXml().FormatPrintTemplateXml(Template, "Receipt");

            // The column line has empty LineText, because its text lives in its columns.
            Assert.Equal(new[] { "[STORE]", "[DT] [STAFF]", "", "[HL] [STAFF]" }, lines.Select(l => l.LineText));
            Assert.Equal(PrintAlign.Center, lines[0].Align);
            Assert.Equal(PrintFontSize.Large, lines[0].FontSize);
            Assert.Equal(PrintFontStyle.Bold, lines[0].FontStyle);
            Assert.Equal(LineType.Translines, lines[3].LineType);
            Assert.True(lines[2].Column3.InUse);
            Assert.Equal(PrintAlign.Right, lines[2].Column3.Align);
            Assert.Equal(20, lines[2].Column3.Width);
            // A section name that the template lacks gives an empty list, not an error.
            Assert.Empty(new OfflinePrintXml().FormatPrintTemplateXml(Template, "Ticket"));
        }

        [Fact]
        public void PlaceholdersAreFilledOnEveryLineIncludingDateAndRuleLines()
        {
            var xml = new OfflinePrintXml();
            var lines = xml.FormatPrintTemplateXml(Template, "Receipt");

            xml.ReplaceText(lines, "[STORE]", "Main St");
            xml.ReplaceText(lines, "[STAFF]", "Anna");
            xml.ReplaceText(lines, "[ITEM]", "Milk");

            Assert.Equal("Main St", lines[0].LineText);
            // [DT] was never passed to ReplaceText, yet it comes out as the current year in the
            // line's yyyy format.
            Assert.Equal(DateTime.Now.Year + " Anna", lines[1].LineText);
            Assert.Equal("Milk", lines[2].Column1.Text);
            // The translines line becomes a rule of 40 underscores, which is the template's
            // linewidth, and its placeholder text is dropped.
            Assert.Equal(new string('_', 40), lines[3].LineText);
        }

        [Fact]
        public void TextAndColumnLinesAreLaidOutToTheLineWidth()
        {
            var xml = new OfflinePrintXml();
            var lines = xml.FormatPrintTemplateXml(Template, "Receipt");

            // Worked example: 12 spaces, 7 characters and 13 spaces make 32 for a large centred
            // line.
            Assert.Equal(new string(' ', 12) + "Main St" + new string(' ', 13),
                xml.FormatTextLine(new OfflinePrintLine { LineText = "Main St", Align = PrintAlign.Center, FontSize = PrintFontSize.Large }));
            // The column widths 10, 10 and 20 come from the template, aligned left, centre and
            // right. These columns were parsed afresh, so [ITEM] is still unfilled.
            Assert.Equal("[ITEM]    " + "    2     " + new string(' ', 16) + "9.99",
                xml.FormatTextColumns(lines[2].Column1, lines[2].Column2, lines[2].Column3));
        }

        [Fact]
        public void TemplateWithAnotherRootIsRefused()
        {
            var ex = Assert.Throws<XmlException>(() => new OfflinePrintXml().FormatPrintTemplateXml("<Print><Receipt><lines/></Receipt></Print>", "Receipt"));
            // The message must name the expected root element.
            Assert.Contains("MPOSPrint", ex.Message);
        }
    }
}
