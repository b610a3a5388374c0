/*
 * Turns an XML print template into OfflinePrintLine objects and lays them out as fixed-length text
 * for an offline printer. FormatPrintTemplateXml checks that MPOSPrint, the data node and its
 * lines element exist, sorts the lines by their no attribute and maps each line's attributes onto
 * a new OfflinePrintLine. ReplaceText then substitutes placeholders, including the [DT] date and
 * [HL] rule tokens. FormatTextLine and FormatTextColumns produce padded strings; the latter uses
 * the colWidth field, which a linewidth attribute read by the parser overwrites for later calls on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace MelriVik.Omni.OfflinePrintManager
{
    #region Entities
    public enum PrintFontStyle
    {
        Normal = 1,
        Bold = 2
    }

    /// <summary>
    /// Each value is the number of characters per line that FormatTextLine uses for that size, so
    /// smaller text gives more characters.
    /// </summary>
    public enum PrintFontSize
    {
        Huge = 16,
        ExtraLarge = 24,
        Large = 32,
        Normal = 40,
        Small = 60
    }

    public enum PrintAlign
    {
        Left = 1,
        Center = 2,
        Right = 3
    }

    public enum LineType
    {
        Unknown = 0,
        Translines = 1,
        QRcode = 2
    }
    #endregion // End of Entities

    public class OfflinePrintXml
    {
        /// <summary>
        /// Total row length for FormatTextColumns; the constructor sets it, and any numeric
        /// linewidth attribute replaces it during FormatPrintTemplateXml, so it carries over to
        /// later calls on the same instance.
        /// </summary>
        int colWidth;

        public OfflinePrintXml(int columnWidth)
        {
            colWidth = columnWidth;
        }

        public OfflinePrintXml()
        {
            colWidth = 40;
        }

        /// <summary>
        /// Runs on every line in place and returns the same list.
        /// </summary>
        public List<OfflinePrintLine> ReplaceText(List<OfflinePrintLine> printLines, string searchText, string textReplacement)
        {
            // String.Replace throws on a null or empty searchText, so searchText must have at
            // least one character; a null textReplacement removes the matches.
            foreach (OfflinePrintLine line in printLines)
            {
                #region Header line
                // The general substitution runs first, so a replacement containing [DT] or [HL] is
                // expanded by the checks below; those tokens are only looked for in LineText, not
                // in column texts.
                line.LineText = line.LineText.Replace(searchText, textReplacement);
                line.Column1.Text = line.Column1.Text.Replace(searchText, textReplacement);
                line.Column2.Text = line.Column2.Text.Replace(searchText, textReplacement);
                line.Column3.Text = line.Column3.Text.Replace(searchText, textReplacement);

                if (line.LineText.Contains("[DT]"))
                {
                    if (!string.IsNullOrWhiteSpace(line.DatetimeFormat))
                    {
                        try
                        {
                            // A format string that DateTime.ToString rejects throws
                            // FormatException, and the catch falls back to the fixed yyyy-MM-dd
                            // HH:mm:ss pattern; the time is the local clock at the moment of
                            // replacement.
                            line.LineText = line.LineText.Replace("[DT]", DateTime.Now.ToString(line.DatetimeFormat));
                        }
                        catch (Exception)
                        {
                            line.LineText = line.LineText.Replace("[DT]", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                    }
                    else
                    {
                        line.LineText = line.LineText.Replace("[DT]", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }

                // Any [HL] replaces the whole line, not just the token, with ColumnWidth
                // underscores, e.g. 40 underscores at the default width; a [DT] expanded above is
                // lost.
                if (line.LineText.Contains("[HL]"))
                {
                    line.LineText = string.Empty.PadLeft(line.ColumnWidth, '_');
                }
                #endregion // End of Header line
            }

            return printLines;
        }
        /// <summary>
        /// Returns one OfflinePrintLine per line element under MPOSPrint/xmlDataNode/lines. Only
        /// "Receipt" selects the receipt checks; any other xmlDataNode is validated and reordered
        /// as Ticket, while the lines are still read from xmlDataNode itself.
        /// </summary>
        public List<OfflinePrintLine> FormatPrintTemplateXml(string xml, string xmlDataNode = "Ticket")
        {
            List<OfflinePrintLine> printLines = new List<OfflinePrintLine>();
            try
            {
                #region Load print template xml
                // Malformed XML makes XDocument.Parse throw XmlException, which the catch block
                // rethrows unchanged, like the validation exceptions below.
                XDocument doc = XDocument.Parse(xml);

                // A root other than MPOSPrint is left to the validators below.
                if (doc.Element("MPOSPrint") != null && doc.Element("MPOSPrint").Element(xmlDataNode) == null)
                {
                    return printLines;
                }

                // Validation runs before reordering because ReOrderXmlLines dereferences
                // MPOSPrint, the data node and lines without null checks.
                if (xmlDataNode == "Receipt")
                {
                    ValidateXmlDocReceipt(doc);
                    ReOrderXmlLines(doc, "Receipt");
                }
                else
                {
                    ValidateXmlDocTicket(doc);
                    ReOrderXmlLines(doc, "Ticket");
                }

                #region MPOSPrint attribute
                string id = GetAttributeValue(doc.Element("MPOSPrint"), "id");
                string language = GetAttributeValue(doc.Element("MPOSPrint"), "language");
                string lineWidth = GetAttributeValue(doc.Element("MPOSPrint"), "linewidth");
                // A value with no digit is ignored and colWidth keeps its previous value; e.g.
                // linewidth="48" makes every parsed line's ColumnWidth 48 and also changes the
                // length FormatTextColumns pads to.
                if(!String.IsNullOrEmpty(lineWidth) && Regex.IsMatch(lineWidth, @"\d"))
                {
                    colWidth = Convert.ToInt32(lineWidth);
                }
                #endregion // End of MPOSPrint attribute

                // Descendants also returns line elements nested deeper below lines, in document
                // order, which after ReOrderXmlLines is ascending order of the no attribute for
                // direct children.
                foreach (XElement lineElement in doc.Element("MPOSPrint").Element(xmlDataNode).Element("lines").Descendants("line"))
                {
                    OfflinePrintLine pl = new OfflinePrintLine();

                    string align = GetAttributeValue(lineElement, "align", "left");
                    string fontstyle = GetAttributeValue(lineElement, "fontstyle", "normal");
                    string fontsize = GetAttributeValue(lineElement, "fontsize", "normal");
                    string dateFormat = GetAttributeValue(lineElement, "dateformat", "");
                    string attType = GetAttributeValue(lineElement, "type");
                    string txt = lineElement.Value;

                    pl.ColumnWidth = colWidth;
                    pl.FontSize = MapFontSize(fontsize);
                    pl.FontStyle = MapFontStyle(fontstyle);
                    pl.Align = MapAlign(align);
                    pl.LineType = MapLineType(attType);
                    pl.DatetimeFormat = dateFormat;

                    // A line with at least one col child is treated as a column line and its
                    // LineText stays empty; otherwise the whole element text becomes LineText.
                    if (lineElement.Element("cols") != null && lineElement.Element("cols").Element("col") != null)
                    {
                        string tWidthConvert = string.Empty;
                        int width = 0;
                        // Every col element must carry a no attribute, or reading its Value
                        // throws; two cols with the same number make SingleOrDefault throw
                        // InvalidOperationException, and numbers other than 1 to 3 are ignored.
                        XElement col1 = lineElement.Element("cols").Elements("col").SingleOrDefault(x => x.Attribute("no").Value == "1");
                        XElement col2 = lineElement.Element("cols").Elements("col").SingleOrDefault(x => x.Attribute("no").Value == "2");
                        XElement col3 = lineElement.Element("cols").Elements("col").SingleOrDefault(x => x.Attribute("no").Value == "3");

                        if (col1 != null)
                        {
                            tWidthConvert = GetAttributeValue(col1, "width", "0");

                            // A missing width attribute yields "0"; a value with no digit leaves
                            // width unchanged, so it keeps the previous column's width on this
                            // line, or 0 for column 1.
                            if(!String.IsNullOrEmpty(tWidthConvert) && Regex.IsMatch(tWidthConvert, @"\d"))
                            {
                                width = Convert.ToInt32(tWidthConvert);
                            }

                            pl.Column1.Align = MapAlign(GetAttributeValue(col1, "align", "left"));
                            pl.Column1.Width = width;
                            pl.Column1.InUse = true;
                            pl.Column1.Text = col1.Value;
                        }
                        if (col2 != null)
                        {
                            tWidthConvert = GetAttributeValue(col2, "width", "0");

                            if (!String.IsNullOrEmpty(tWidthConvert) && Regex.IsMatch(tWidthConvert, @"\d"))
                            {
                                width = Convert.ToInt32(tWidthConvert);
                            }

                            pl.Column2.Align = MapAlign(GetAttributeValue(col2, "align", "left"));
                            pl.Column2.Width = width;
                            pl.Column2.InUse = true;
                            pl.Column2.Text = col2.Value;
                        }
                        if (col3 != null)
                        {
                            tWidthConvert = GetAttributeValue(col3, "width", "0");

                            if (!String.IsNullOrEmpty(tWidthConvert) && Regex.IsMatch(tWidthConvert, @"\d"))
                            {
                                width = Convert.ToInt32(tWidthConvert);
                            }

                            pl.Column3.Align = MapAlign(GetAttributeValue(col3, "align", "left"));
                            pl.Column3.Width = width;
                            pl.Column3.InUse = true;
                            pl.Column3.Text = col3.Value;
                        }
                    }
                    else
                    {
                        pl.LineText = txt;
                    }

                    printLines.Add(pl);
                } // End of lines element
                #endregion // End of Load print template xml
            }
            catch (Exception ex)
            {
                string tmpError = ex.Message;

                throw;
            }

            return printLines;
        }

        /// <summary>
        /// Builds one row from three columns: each is cut and padded to its own Width by its
        /// alignment, the pieces are joined, and the result is fitted to colWidth. The passed
        /// PrintColumn objects are modified and keep the padded Text afterwards.
        /// </summary>
        public string FormatTextColumns(PrintColumn column1, PrintColumn column2, PrintColumn column3)
        {
            string txtLine = string.Empty;

            #region Free-form textual lines
            // A width of zero or less drops the column's text, so it adds nothing to the row.
            if(column1.Width <= 0)
            {
                column1.Text = string.Empty;
            }

            if (column2.Width <= 0)
            {
                column2.Text = string.Empty;
            }

            if (column3.Width <= 0)
            {
                column3.Text = string.Empty;
            }

            if (column1.Text.Length > column1.Width)
            {
                column1.Text = column1.Text.Substring(0, column1.Width);
            }
            if (column2.Text.Length > column2.Width)
            {
                column2.Text = column2.Text.Substring(0, column2.Width);
            }
            if (column3.Text.Length > column3.Width)
            {
                column3.Text = column3.Text.Substring(0, column3.Width);
            }

            // Only non-empty columns are padded, so an empty column adds no characters and
            // reserves no width; e.g. with widths 10, 20, 10 and an empty column 2, column 3
            // starts right after column 1.
            if (column1.Text.Length > 0)
            {
                if (column1.Align == PrintAlign.Right)
                {
                    // Right alignment puts Width minus length spaces before the text, e.g. "12.50"
                    // in width 8 becomes three spaces followed by 12.50.
                    column1.Text = string.Empty.PadRight((column1.Width - column1.Text.Length), ' ') + column1.Text;
                }
                else if (column1.Align == PrintAlign.Center)
                {
                    // Integer halving drops the odd space, so the right side is padded to the width.
                    column1.Text = (string.Empty.PadRight(((column1.Width - column1.Text.Length)/2), ' ') + column1.Text).PadRight(column1.Width, ' ');
                }
                else
                {
                    column1.Text = column1.Text + string.Empty.PadRight((column1.Width - column1.Text.Length), ' ');
                }
            }
            // Columns 2 and 3 follow the same rules; e.g. "Total" centred in width 10 gets
            // (10-5)/2 = 2 leading spaces and is padded to "  Total   ".
            if (column2.Text.Length > 0)
            {
                if (column2.Align == PrintAlign.Right)
                {
                    column2.Text = string.Empty.PadRight((column2.Width - column2.Text.Length), ' ') + column2.Text;
                }
                else if (column2.Align == PrintAlign.Center)
                {
                    column2.Text = (string.Empty.PadRight(((column2.Width - column2.Text.Length)/2), ' ') + column2.Text).PadRight(column2.Width, ' ');
                }
                else
                {
                    column2.Text = column2.Text + string.Empty.PadRight(column2.Width - column2.Text.Length, ' ');
                }
            }
            if (column3.Text.Length > 0)
            {
                if (column3.Align == PrintAlign.Right)
                {
                    column3.Text = string.Empty.PadRight((column3.Width - column3.Text.Length), ' ') + column3.Text;
                }
                else if (column3.Align == PrintAlign.Center)
                {
                    column3.Text = (string.Empty.PadRight(((column3.Width - column3.Text.Length)/2), ' ') + column3.Text).PadRight(column3.Width, ' ');
                }
                else
                {
                    column3.Text = column3.Text + string.Empty.PadRight(column3.Width - column3.Text.Length, ' ');
                }
            }

            if (column1.Text.Length > column1.Width)
            {
                column1.Text = column1.Text.Substring(0, column1.Width - 1);
            }
            if (column2.Text.Length > column2.Width)
            {
                column2.Text = column2.Text.Substring(0, column2.Width - 1);
            }
            if (column3.Text.Length > column3.Width)
            {
                column3.Text = column3.Text.Substring(0, column3.Width - 1);
            }

            // After padding, each non-empty column is exactly its Width long, so the joined length
            // is the sum of the used widths.
            txtLine = column1.Text + column2.Text + column3.Text;
            // A row longer than colWidth is cut to colWidth - 1 characters; a shorter one is
            // right-padded to exactly colWidth, e.g. widths 20 + 10 + 8 = 38 with colWidth 40 gets
            // two trailing spaces.
            if (txtLine.Length > colWidth)
            {
                txtLine = txtLine.Substring(0, colWidth - 1);
            }
            else
            {
                txtLine = txtLine.PadRight(colWidth, ' ');
            }
            #endregion // End of Free-form textual lines

            return txtLine;
        }
        /// <summary>
        /// Lays out LineText as a string whose length is the character count for the line's font
        /// size, aligned by pl.Align; overlong text is truncated rather than wrapped, e.g. 20
        /// characters at Huge keep only the first 16.
        /// </summary>
        public string FormatTextLine(OfflinePrintLine pl)
        {
            string txtLine = pl.LineText;
            PrintAlign pAlign = pl.Align;
            int charPerFontSize = 40;

            if (pl.FontSize == PrintFontSize.Huge)
            {
                charPerFontSize = 16;
            }
            else if (pl.FontSize == PrintFontSize.ExtraLarge)
            {
                charPerFontSize = 24;
            }
            else if (pl.FontSize == PrintFontSize.Large)
            {
                charPerFontSize = 32;
            }
            else if (pl.FontSize == PrintFontSize.Normal)
            {
                charPerFontSize = 40;
            }
            else if (pl.FontSize == PrintFontSize.Small)
            {
                charPerFontSize = 60;
            }

            string formatedLine = string.Empty;

            if (charPerFontSize <= 0)
            {
                txtLine = string.Empty;
            }
            if (txtLine.Length > charPerFontSize)
            {
                txtLine = txtLine.Substring(0, charPerFontSize);
            }

            if (txtLine.Length > 0)
            {
                if (pAlign == PrintAlign.Right)
                {
                    formatedLine = string.Empty.PadRight(charPerFontSize - txtLine.Length, ' ') + txtLine;
                }
                else if (pAlign == PrintAlign.Center)
                {
                    // Both sides get half the free space rounded down, so an odd remainder leaves
                    // the line one short and the PadRight below fills it; e.g. 5 characters at 40
                    // give 17 + 5 + 17 = 39, then one more space.
                    formatedLine = string.Empty.PadRight((charPerFontSize - txtLine.Length) / 2, ' ') + txtLine + string.Empty.PadRight((charPerFontSize - txtLine.Length) / 2, ' ');
                }
                else
                {
                    formatedLine = txtLine + string.Empty.PadRight(charPerFontSize - txtLine.Length, ' ');
                }
            }
            else
            {
                // Empty text returns a full line of spaces at once, skipping the length check
                // below.
                return string.Empty.PadRight(charPerFontSize, ' ');
            }

            if (formatedLine.Length > charPerFontSize)
            {
                formatedLine = formatedLine.Substring(0, charPerFontSize - 1);
            }
            else
            {
                formatedLine = formatedLine.PadRight(charPerFontSize, ' ');
            }

            return formatedLine;
        }

        /// <summary>
        /// Sorts the direct line children of MPOSPrint/xmlDataNode/lines by their no attribute and
        /// puts them back in that order. The int cast throws on a missing or non-numeric no, and
        /// lines with equal numbers keep their document order because the ordering is stable.
        /// </summary>
        private void ReOrderXmlLines(XDocument doc, string xmlDataNode = "Ticket")
        {
            // Reorder lines
            var lines = from elem in doc.Element("MPOSPrint").Element(xmlDataNode).Element("lines").Elements("line")
                        orderby (int)elem.Attribute("no")
                        select elem;

            XElement[] orderedLines = lines.ToArray();

            // RemoveAll clears every child node and attribute of lines, and only the sorted line
            // elements are added back, so other children of lines are dropped.
            doc.Element("MPOSPrint").Element(xmlDataNode).Element("lines").RemoveAll();

            foreach (XElement line in orderedLines)
            {
                doc.Element("MPOSPrint").Element(xmlDataNode).Element("lines").Add(line);
            }
        }
        /// <summary>
        /// Returns the attribute's raw value whenever it exists, even if empty, and defaultValue
        /// only when the attribute is absent.
        /// </summary>
        private string GetAttributeValue(XElement elIn, string name, string defaultValue = "")
        {
            if (elIn.Attribute(name) != null)
            {
                return elIn.Attribute(name).Value;
            }

            return defaultValue;
        }
        /// <summary>
        /// Reads a required child element: a missing child throws XmlException, a blank value is
        /// replaced by a non-blank defaultValue, and the result is trimmed.
        /// </summary>
        private string GetValue(XElement elIn, string name, string defaultValue = "")
        {
            if (elIn.Element(name) == null)
            {
                throw new XmlException(name + " node not found in xml " + elIn.ToString());
            }

            string val = elIn.Element(name).Value;

            if (!string.IsNullOrWhiteSpace(defaultValue) && string.IsNullOrWhiteSpace(val))
            {
                val = defaultValue;
            }
            return val.Trim();
        }
        private string GetValueOrDefault(XElement elIn, string name, string defaultValue = "")
        {
            if (elIn.Element(name) != null)
            {
                string val = elIn.Element(name).Value;

                if (!string.IsNullOrWhiteSpace(defaultValue) && string.IsNullOrWhiteSpace(val))
                {
                    val = defaultValue;
                }

                return val.Trim();
            }

            return defaultValue;
        }
        /// <summary>
        /// Matching is case-insensitive after trimming, and an unrecognized name falls back to
        /// Normal; the other Map methods fall back to Normal, Left and Unknown the same way.
        /// </summary>
        private PrintFontSize MapFontSize(string fontSize)
        {
            fontSize = fontSize.Trim();
            PrintFontSize rtrnFontSize = PrintFontSize.Normal;

            if (fontSize.ToLower() == "normal")
            {
                rtrnFontSize = PrintFontSize.Normal;
            }
            else if (fontSize.ToLower() == "small")
            {
                rtrnFontSize = PrintFontSize.Small;
            }
            else if (fontSize.ToLower() == "large")
            {
                rtrnFontSize = PrintFontSize.Large;
            }
            else if (fontSize.ToLower() == "extralarge")
            {
                rtrnFontSize = PrintFontSize.ExtraLarge;
            }
            else if (fontSize.ToLower() == "huge")
            {
                rtrnFontSize = PrintFontSize.Huge;
            }

            return rtrnFontSize;
        }
        private PrintFontStyle MapFontStyle(string fontStyle)
        {
            fontStyle = fontStyle.Trim();
            PrintFontStyle rtrnFontStyle = PrintFontStyle.Normal;

            if (fontStyle.ToLower() == "normal")
            {
                rtrnFontStyle = PrintFontStyle.Normal;
            }
            else if (fontStyle.ToLower() == "bold")
            {
                rtrnFontStyle = PrintFontStyle.Bold;
            }

            return rtrnFontStyle;
        }
        /// <summary>
        /// Any value other than center or right, including an empty attribute, gives Left.
        /// </summary>
        private PrintAlign MapAlign(string align)
        {
            align = align.Trim();
            PrintAlign rtrnAlign = PrintAlign.Left;

            if (align.ToLower() == "center")
            {
                rtrnAlign = PrintAlign.Center;
            }
            else if (align.ToLower() == "right")
            {
                rtrnAlign = PrintAlign.Right;
            }

            return rtrnAlign;
        }
        /// <summary>
        /// An absent type attribute arrives as an empty string and maps to Unknown.
        /// </summary>
        private LineType MapLineType(string attType)
        {
            attType = attType.Trim();
            LineType rtrnLineType = LineType.Unknown;

            if (attType.ToLower() == "qrcode")
            {
                rtrnLineType = LineType.QRcode;
            }
            else if (attType.ToLower() == "translines")
            {
                rtrnLineType = LineType.Translines;
            }

            return rtrnLineType;
        }

        /// <summary>
        /// Throws XmlException naming the first missing level of MPOSPrint, Receipt and lines;
        /// ValidateXmlDocTicket below does the same for Ticket.
        /// </summary>
        private void ValidateXmlDocReceipt(XDocument doc)
        {
            XElement el = doc.Element("MPOSPrint");
            if (el == null)
            {
                throw new XmlException("MPOSPrint node not found in xml ");
            }

            if (el.Element("Receipt") == null)
            {
                throw new XmlException("MPOSPrint Receipt node not found in xml ");
            }

            if (el.Element("Receipt").Element("lines") == null)
            {
                throw new XmlException("MPOSPrint Receipt lines node not found in xml ");
            }
        }
        private void ValidateXmlDocTicket(XDocument doc)
        {
            XElement el = doc.Element("MPOSPrint");
            if (el == null)
            {
                throw new XmlException("MPOSPrint node not found in xml ");
            }

            if (el.Element("Ticket") == null)
            {
                throw new XmlException("MPOSPrint Ticket node not found in xml ");
            }

            if (el.Element("Ticket").Element("lines") == null)
            {
                throw new XmlException("MPOSPrint Ticket lines node not found in xml ");
            }
        }
    }

}
