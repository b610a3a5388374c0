/*
 * Each constant's value is the field name used in the message. Most values match their constant's
 * name, but TransactionCurrency is sent as "TransCurrency", so search by value as well as by name.
 */
namespace MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroRequest
{
	/// <summary>
	/// Field names of the requests sent to the terminal.
	/// </summary>
	class Keys
	{
		public const string MsgType = "MsgType";
		public const string MsgCode = "MsgCode";
		public const string Status = "Status";
		public const string TransAmount = "TransAmount";
		public const string PosPrint = "PosPrint";
		public const string CardType = "CardType";
		public const string TransactionCurrency = "TransCurrency";
		public const string Rand = "Rand";
		public const string Check = "Check";
		public const string Version = "Version";
		public const string CardNumberShort = "CardNumberShort";
		public const string MsgID = "MsgID";
	}
}
