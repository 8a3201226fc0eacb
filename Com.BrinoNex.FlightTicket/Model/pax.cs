/*
 * Flat passenger record in which every field, including birth and the money amounts, is a string,
 * so nothing here checks formats or does arithmetic.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
	public class pax
	{
		public string seq { get; set; }
		public string cname { get; set; }
		public string ename { get; set; }
		public string enamel { get; set; }
		public string world { get; set; }
		public string country { get; set; }
		public string pssprt { get; set; }
		public string birth { get; set; }
		public string ssrName { get; set; }
		public string ssr2Name { get; set; }
		public string etit { get; set; }
		public string sex { get; set; }
		public string mtel { get; set; }
		public string email { get; set; }
		/// <summary>
		/// The numbered fields come in parallel sets: ssr1 and ssr2 beside ssrName and ssr2Name,
		/// and carr, alCard and alCarrName for 1 and 2.
		/// </summary>
		public string ssr1 { get; set; }
		public string ssr2 { get; set; }
		public string carr1 { get; set; }
		public string alCard1 { get; set; }
		public string alCarr1Name { get; set; }
		public string carr2 { get; set; }
		public string alCard2 { get; set; }
		public string alCarr2Name { get; set; }
		/// <summary>
		/// totalamount is a plain stored string and is not worked out here from amount, tax, the
		/// addamount fields or discount.
		/// </summary>
		public string tax { get; set; }
		public string amount { get; set; }
		public string addamount1 { get; set; }
		public string addamount2 { get; set; }
		public string addamount3 { get; set; }
		public string discount { get; set; }
		public string totalamount { get; set; }
		public string save { get; set; }
	}


}
