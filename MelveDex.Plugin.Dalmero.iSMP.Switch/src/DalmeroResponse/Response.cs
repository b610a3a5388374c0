namespace MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroResponse
{
	/// <summary>
	/// These properties are static, so their values are shared process-wide, not per instance.
	/// </summary>
	public class BaseResponse
	{
		public static string MsgType { get; set; }
	}

	public class EndResponse
	{
		public static string MsgType { get; set; }

		public static string MsgCode
		{ 
			get; set;
		}
		public static string Approved
		{
			get; set;
		}
		public static string Check
		{
			get; set;
		}
	}

	/// <summary>
	/// Dictionary keys used in the result of ReceiptParser.Parse.
	/// </summary>
	class Keys
	{
		public const string MsgType = "MsgType";		//Notkun: Gildi skilgreinir viðskiptakóða færslu.
		public const string MsgCode = "MsgCode";		//Notkun: Skilgreinir stýrikóða fyrir færslu frá posa.
		public const string CardNumber = "CardNumber";	//Notkun: Síðustu 4 tölur af korti þegar um eftirfarandi viðskiptakóða er að ræða.
		public const string TransAmount = "TransAmount";    //Notkun: Fjárhæð viðskipta. Lýsing: Gildið skilgreinir fjárhæð viðskipta á hverri færslu í iSMP margfaldað með 100
		public const string TransTime = "TransTime";		//Notkun: Uppgefinn tími færslu á viðtökupósti Lýsing: Gildið er notað til þess að taka á móti tímanum frá starfsstöð.
		public const string TransDate = "TransDate";		//Notkun: Uppgefinn dagsetning færslu á viðtökupósti Lýsing: Gildið er notað til þes að taka á móti dagsetningu frá starfsstöðv
		public const string PODSC = "PODSC";		//Notkun: Sendandalykill á útsendum pósti.
		public const string FuncCode = "FuncCode";
		public const string AcquirerName = "AcquirerName";//Notkun: Færsluhirðirsnafn
		public const string TransID = "TransID";
		public const string MsgID = "MsgID"; //Notkun: Númer færslu frá kerfi posa
		public const string TransCurrency = "TransCurrency";   //Notkun: Mynt í viðskiptum Lýsing: Skilgreining á mynt í færslu.
		public const string Approved = "Approved"; //Notkun: Gildið sýnir stöðu á færslu Lýsing: Samþykkt = 00 Hafnað = 99 Hafnað frá þjónustuaðila = 97
		public const string ResponseText = "ResponseText";//Notkun: Svarreitur frá kerfi posa
		public const string AuthAgt = "AuthAgt"; //Notkun: Símanúmer útgefanda kortsins
		public const string Check = "Check";
		public const string ResponseCode = "ResponseCode";	//Notkun: Svar frá posa. Lýsing: Þessi reitur er notaður til þess að skilgreina hvort svarnúmer frá þjónustuaðila hafi skilað sér.
		public const string Receipt = "Receipt"; //Notkun: Kvittun
		public const string TotalList = "TotalList"; //Notkun: Uppsöfnunarlisti
	}

	static class CardType
	{
		private const string VisaElectron = "VISA Electron";
		private const string Maestro = "Maestro";
		private const string Landsbankakort = "Landsbankakort";
		private const string VISA = "VISA";
		private const string VISAForeign = "VISA (foreign)";
		private const string Mastercard = "Mastercard";
		private const string JCB = "JCB";
		private const string Diners = "Diners";
		private const string AMEX = "AMEX";
		private const string Discover = "Discover";
		private const string UnionPay = "Union Pay";

		/// <summary>
		/// Null or any code not listed gives "Unknown".
		/// </summary>
		public static string GetCardType(string cardTypeId)
		{
			switch (cardTypeId)
			{
				case "240":
					return VisaElectron;
				case "250":
					return Maestro;
				case "260":
					return Landsbankakort;
				case "400":
					return VISA;
				case "401":
					return VISAForeign;
				case "500":
					return Mastercard;
				case "510":
					return JCB;
				case "520":
					return Diners;
				case "530":
					return AMEX;
				case "540":
					return Discover;
				case "550":
					return UnionPay;
				default:
					return "Unknown";
			}
		}

		public static string GetCardType(int cardTypeId)
		{
			return GetCardType(cardTypeId.ToString());
		}

		/// <summary>
		/// 240–260 is debit and 261–550 is credit. A code inside a range but not named above still
		/// gets a type, e.g. 300 gives CreditCard while its name is "Unknown".
		/// </summary>
		public static Domain.EFT.TenderType GetCardTenderType(int cardTypeId)
		{
			if (cardTypeId > 239 && cardTypeId <=  260)
			{
				return Domain.EFT.TenderType.DebitCard;
			}

			if (cardTypeId > 260 && cardTypeId <= 550)
			{
				return Domain.EFT.TenderType.CreditCard;
			}

			return Domain.EFT.TenderType.Unknown;
		}

		/// <summary>
		/// Text that is not a number, or is zero or negative, gives Unknown.
		/// </summary>
		public static Domain.EFT.TenderType GetCardTenderType(string cardTypeId)
		{
			int id = 0;
			int.TryParse(cardTypeId, out id);
			if (id > 0)
			{
				return GetCardTenderType(id);
			}

			return Domain.EFT.TenderType.Unknown;
		}
	}

	class Batch
	{
		internal class Card
		{
			public string CardType { get; set; }
			public string TransferType { get; set; }
			public int Count { get; set; }
			public decimal TotalAmount { get; set; }
			public override string ToString()
			{
				return $"[Card: CardType={CardType}, TransferType={TransferType}, Count={Count}, TotalAmount={TotalAmount}]";
			}
		}

		internal class Summary
		{
			public string TransferType { get; set; }
			public int Count { get; set; }
			public decimal TotalAmount { get; set; }

			public override string ToString()
			{
				return $"[Summary: TransferType={TransferType}, Count={Count}, TotalAmount={TotalAmount}]";
			}
		}

		internal System.Collections.Generic.List<Card> CardList { get; set; }
		internal System.Collections.Generic.List<Summary> SummaryList { get; set; }
	}
}
