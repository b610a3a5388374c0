/*
 * Message-type codes carried by terminal responses: each request code with its third digit set to
 * 1, plus Unknown.
 */
namespace MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroResponse
{
	public static class Constants
	{
		public const int Version = 1;
	}

	static class MessageType
	{
		public const string Purchase = "0110";
		public const string Refund = "0210";
		public const string Reversal = "0410";
		public const string Management = "0810";
		public const string Unknown = "0000";
	}
}
