/*
 * Bundles a break notice, a latest-version flag, a product alert, recommended apps and product Q&A
 * into one object.
 */
using Com.BrinoNex.FlightTicket.Model;
using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
	public class LionAppModel
	{
		public BreakNotice BreakNoticeData { get; set; }
		public bool IsLastestVersion { get; set; }
		public ProductAlert ProductAlertData { get; set; }
		public List<MobileRecommandApp> MobileRecommandAppList { get; set; }

		public List<ProductQA> ProductQAList { get; set; }

		/// <summary>
		/// Every reference member starts as an empty instance, so readers need no null checks;
		/// IsLastestVersion starts false.
		/// </summary>
		public LionAppModel()
		{
			BreakNoticeData = new BreakNotice();
			ProductAlertData = new ProductAlert();
			MobileRecommandAppList = new List<MobileRecommandApp>();
			ProductQAList = new List<ProductQA>();
		}
	}
}
