/*
 * Turns the printed lines of a terminal receipt into a flat key/value dictionary. Parse runs one
 * ReceiptParser over the lines in order. SplitLine reads "Label: value" pairs from lines that
 * contain a colon, and otherwise recognises card-number, amount, refund, reversal and error-note
 * lines. GetKeyPair renames known labels to Keys names. ErrorResponse carries state between lines,
 * so the line after an error marker becomes ResponseText.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MelveDex.Domain.EFT;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroResponse
{
	internal sealed class ReceiptParser
	{
		private List<string> receipt { get; set; }
		private Dictionary<string, string> valuePairs { get; set; }
		private bool ErrorResponse = false;

		public ReceiptParser()
		{
			valuePairs = new Dictionary<string, string>();
			valuePairs.Add("Tími", Keys.TransTime);
			valuePairs.Add("Færsluhirðir", Keys.AcquirerName);
			valuePairs.Add("FÆRSLA", Keys.MsgID);
			valuePairs.Add("HEIMILD", "AuthCode");
		}

		/// <summary>
		/// A label with no mapping passes through unchanged as its own key.
		/// </summary>
		private string GetKeyPair(string vKey)
		{
			string key = string.Empty;
			if (valuePairs.TryGetValue(vKey, out key))
			{
				return key;
			}

			return vKey;
		}

		private Dictionary<string, string> SplitLine(string line, PluginLogger pluginLogger)
		{
			Dictionary<string, string> ret = new Dictionary<string, string>();
			int firstIndex = line.IndexOf(':');

			if (firstIndex >= 0)
			{
				var substring = line;
				// Each pair uses one colon, so three colon-split parts give (3+1)/2 = 2 passes.
				// For example, "FÆRSLA: 123 HEIMILD: 456" yields MsgID=123 and AuthCode=456.
				for (int cnt = (substring.Split(':').Length + 1) / 2; cnt > 0; cnt--)
				{
					firstIndex = substring.IndexOf(':');
					if (firstIndex >= 0)
					{
						string key = string.Empty;
						string value = string.Empty;
						try
						{
							// The key is the last word before the colon.
							int spaceIndex = substring.Substring(0, firstIndex).LastIndexOf(' ') + 1;

							key = substring.Substring(spaceIndex, firstIndex - spaceIndex);

							// Skips the colon and the one space assumed to follow it.
							firstIndex = firstIndex + 2;
							substring = substring.Substring(firstIndex, substring.Length - firstIndex);
							// The value ends at the next space found from index 2 onward, or runs
							// to the end of the line. A remainder shorter than two characters
							// makes IndexOf throw, which is logged.
							int secondIndex = substring.IndexOf(' ', 2);
							if (secondIndex <= 0)
							{
								secondIndex = substring.Length;
							}

							value = substring.Substring(0, secondIndex);
							// A key repeated within one line throws here, is logged, and the loop
							// goes on to the next pass.
							ret.Add(GetKeyPair(key), value);

							substring = substring.Substring(secondIndex, substring.Length - secondIndex);
						}
						catch (Exception e)
						{
							pluginLogger.Log(
								Domain.LoggingLevel.Error,
								$"Error when parsing receipt line: {e.Message}");
							continue;
						}
					}
				}
			}
			else
			{
				// The branches are tested in order, so a masked card line that also contains ISK
				// counts as the card number.
				if (line.IndexOf("*********") >= 0)
				{
					ret.Add(Keys.CardNumber, line.Trim());
				}
				else if (line.IndexOf("ISK") >= 0)
				{
					string strValue = line.Replace("ISK", string.Empty).Trim();

					decimal trans;
					trans = 0;

					decimal.TryParse(strValue, out trans);
					// Sent in hundredths, so a parsed 250.75 gives "25075". A line that does not
					// parse gives "0".
					ret.Add(Keys.TransAmount, ((int)(trans * 100)).ToString());
				}
				else if (line.ToLower().IndexOf("endurgreiðsla") >= 0)
				{
					// This resolves to the response-side MessageType in this namespace, so the
					// value stored is "0210".
					ret.Add(Keys.MsgType, MessageType.Refund);
				}
				else if (line.ToLower().IndexOf("ógilding") >= 0)
				{
					ret.Add(Keys.MsgType, MessageType.Reversal);
				}
				else if (line.IndexOf("**ATHUGASEMD**") >= 0)
				{
					ErrorResponse = true;
				}
				else if (ErrorResponse)
				{
					ret.Add(Keys.ResponseText, line.TrimStart().TrimEnd());
					ErrorResponse = false;
				}
			}

			return ret;
		}

		public static Dictionary<string, string> Parse(Receipt receipt, PluginLogger pluginLogger)
		{
			Dictionary<string, string> ret = new Dictionary<string, string>();

			// A null receipt, or one with no lines, gives an empty dictionary.
			if (receipt != null && (receipt.Lines != null && receipt.Lines.Count > 0))
			{
				var parser = new ReceiptParser();
				foreach (var line in receipt.Lines)
				{
					try
					{
						var result = parser.SplitLine(line.Line, pluginLogger);
						if (result != null && result.Count > 0)
						{
							foreach (var pair in result)
							{
								// A key already found on an earlier line throws here. The catch
								// logs it at Debug and drops that line's remaining pairs, but
								// pairs added before it are kept.
								ret.Add(pair.Key, pair.Value);
							}
						}
					}
					catch (Exception e)
					{
						pluginLogger.Log(
							Domain.LoggingLevel.Debug,
							$"Exception ({e.Message}) thrown when parsing line {line.Line}");
						continue;
					}
				}
			}

			return ret;
		}
	}
}
