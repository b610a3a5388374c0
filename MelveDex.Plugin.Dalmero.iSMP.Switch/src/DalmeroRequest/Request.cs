/*
 * Builds the query-string bodies sent to the terminal: each request class writes its fields as
 * key=value pairs joined by '&', with a trailing '&' after the last pair too. On the first
 * ToString, while Check is still 0, each class fills Check and Rand from
 * DataValidation.CalculateCheckValue, feeding it the message type plus either an amount or a
 * message code. Later calls reuse those two values. MessageType and MessageCode hold the code
 * strings that callers put in MsgType and MsgCode.
 */
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System;
using System.Globalization;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroRequest
{
	static class MessageType
	{
		/// <summary>
		/// Request-side codes; the response-side codes in DalmeroResponse.MessageType differ only
		/// in the third digit, so 0100 pairs with 0110.
		/// </summary>
		public static string Purchase = "0100";
		public static string Refund = "0200";
		public static string Reversal = "0400";
		public static string Management = "0800";
	}

	static class MessageCode
	{
		/// <summary>
		/// These go into MsgCode, which only BatchRequest, EndRequest and ReceiptRequest carry.
		/// </summary>
		public static string ZReport = "100";
		public static string SendLastReceipt = "200";
		public static string PrintTransactionSummary = "201";
		public static string PrintTransactionList = "202";
		public static string LastReceipt = "203";
		public static string Ping = "300";
		public static string ConfirmTransaction = "700";
	}

	class BaseRequest
	{
		public string MsgType { get; set; }
        public string PosPrint { get; set; } = "0";
        public string CardType { get; set; } = "0";
        public string Status { get; set; } = "0";
        public string Version { get; set; } = "20";
        public decimal TransAmount { get; set; }
		public CurrencyCode TransactionCurrency { get; set; }
        public int Rand { get; set; }
        public int Check { get; set; }

        public override string ToString()
		{
			// A Check of 0 means not yet computed; a caller that sets Check and Rand itself has
			// those sent unchanged.
			if (this.Check == 0)
			{
				int rand;
				// MsgType must be set before ToString, because a null throws
				// NullReferenceException here.
				this.Check = DataValidation.CalculateCheckValue(MsgType.ToString(), this.TransAmount, out rand);
				this.Rand = rand;
			}
			// The amount is sent in hundredths with invariant culture, so 12.50 becomes "1250"
			// with no separator. The currency is sent as the enum's integer value.
			return
				$"{Keys.MsgType}={MsgType}&" +
				$"{Keys.Status}={Status}&" +
				$"{Keys.TransAmount}={(this.TransAmount * 100).ToString("F0", CultureInfo.InvariantCulture)}&" +
				$"{Keys.PosPrint}={PosPrint}&" +
				$"{Keys.CardType}={CardType}&" +
				$"{Keys.TransactionCurrency}={((int)this.TransactionCurrency).ToString()}&" +
				$"{Keys.Rand}={this.Rand}&" +
				$"{Keys.Check}={this.Check}&" +
				$"{Keys.Version}={Version}&";
		}
	}

	/// <summary>
	/// Unlike BaseRequest, this class has no Status or currency but adds CardNumberShort and MsgID.
	/// </summary>
	class ReversalRequest
	{
		public string MsgType { get; set; }
		public string PosPrint { get; set; } = "0";
		public string CardType { get; set; } = "0";
		public string Version { get; set; } = "20";
		public decimal TransAmount { get; set; }
		public string CardNumberShort { get; set; }
		public string MsgID { get; set; }
		public int Rand { get; set; }
		public int Check { get; set; }

		public override string ToString()
		{
			if (this.Check == 0)
			{
				int rand;
				this.Check = DataValidation.CalculateCheckValue(MsgType.ToString(), this.TransAmount, out rand);
				this.Rand = rand;
			}
			return
				$"{Keys.MsgType}={MsgType}&" +
				$"{Keys.TransAmount}={(this.TransAmount * 100).ToString("F0", CultureInfo.InvariantCulture)}&" +
				$"{Keys.PosPrint}={PosPrint}&" +
				$"{Keys.CardNumberShort}={CardNumberShort}&" +
				$"{Keys.MsgID}={MsgID}&" +
				$"{Keys.CardType}={CardType}&" +
				$"{Keys.Rand}={Rand}&" +
				$"{Keys.Check}={Check}&" +
				$"{Keys.Version}={Version}&";
		}

	}
	class BatchRequest
	{
		public string MsgType { get; set; }
		public string Status { get; set; } = "0";
		public string MsgCode { get; set; }
		/// <summary>
		/// There is no default here, so an unset PosPrint is written as an empty value.
		/// </summary>
		public string PosPrint { get; set; }
		public string Version { get; set; } = "20";
		public int Rand { get; set; }
		public int Check { get; set; }

		public override string ToString()
		{
			if (this.Check == 0)
			{
				int rand;
				// The check is derived from the message code instead of an amount.
				this.Check = DataValidation.CalculateCheckValue(MsgType.ToString(), this.MsgCode.ToString(), out rand);
				this.Rand = rand;
			}
			return
				$"{Keys.MsgType}={MsgType}&" +
				$"{Keys.MsgCode}={MsgCode}&" +
				$"{Keys.PosPrint}={PosPrint}&" +
				$"{Keys.Rand}={this.Rand}&" +
				$"{Keys.Check}={this.Check}&" +
				$"{Keys.Status}={this.Status}&" +
				$"{Keys.Version}={Version}&";

		}
	}

	class EndRequest
	{
		public string MsgType { get; set; }
		public string MsgCode { get; set; }
		public int Rand { get; set; }
		public int Check { get; set; }

		public override string ToString()
		{
			if (this.Check == 0)
			{
				int rand;
				// The check uses a zero amount, and only four pairs are sent, with no version.
				this.Check = DataValidation.CalculateCheckValue(MsgType.ToString(), 0m, out rand);
				this.Rand = rand;
			}
			return $"{Keys.MsgType}={MsgType}&" +
			$"{Keys.MsgCode}={MsgCode}&" +
			$"{Keys.Rand}={Rand}&" +
			$"{Keys.Check}={Check}&";
		}
	}

	class ReceiptRequest
	{
		public string MsgType { get; set; }
		public string MsgCode { get; set; }
		public int Rand { get; set; }
		public int Check { get; set; }
		/// <summary>
		/// Unlike the other classes, PosPrint is an int here and is written as its number, default
		/// 0.
		/// </summary>
		public int PosPrint { get; set; }
		public string Status { get; set; } = "0";
		public string Version { get; set; } = "20";

		public override string ToString()
		{
			if (this.Check==0)
			{
				int rand;
				this.Check = DataValidation.CalculateCheckValue(MsgType, MsgCode, out rand);
				this.Rand = rand;
			}

			return $"{Keys.MsgType}={MsgType}&" +
				$"{Keys.MsgCode}={MsgCode}&" +
				$"{Keys.Rand}={Rand}&" +
				$"{Keys.Check}={Check}&" +
				$"{Keys.PosPrint}={PosPrint}&" +
				$"{Keys.Status}={Status}&" +
				$"{Keys.Version}={Version}&";
		}
	}
}
