using System;
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    /// <summary>
    /// A named text of a payment's receipt, e.g. the card terminal's customer receipt, line by line.
    /// </summary>
    public class ReceiptInfo
    {
        public string Key { get; set; }
        public List<string> Value { get; set; }

        public ReceiptInfo()
        {
        }

        /// <summary>
        /// The value is split into its lines; a closing line break ends the last line.
        /// </summary>
        public ReceiptInfo(string key, string value)
        {
            Key = key;
            Value = new List<string>((value ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
            if (Value.Count > 0 && Value[Value.Count - 1].Length == 0)
            {
                Value.RemoveAt(Value.Count - 1);
            }
        }
    }
}
