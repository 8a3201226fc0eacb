/*
 * Holds one question-and-answer entry tied to a product through ProuctsID, with plain and HTML
 * forms of both texts plus creator, updater and status fields.
 */
using System;

namespace Com.BrinoNex.FlightTicket.Model
{
	public class ProductQA
	{
		public int ID { get; set; }
		public int ProuctsID { get; set; }
		public string Question { get; set; }
		public string Answer { get; set; }

		public string QuestionHTML { get; set; }
		public string AnswerHTML { get; set; }

		public string CreateID { get; set; }
		public DateTime CreateDate { get; set; }
		public string CreateName { get; set; }
		public string UpdateID { get; set; }
		public string UpdateName { get; set; }
		public DateTime UpdateDate { get; set; }
		public string Status { get; set; }
	}
}
