using Com.BrinoNex.FlightTicket.Model;
using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
	/// <summary>
	/// 便利達人模式資料(網頁用)
	/// </summary>
	public class RetailModel
	{
		public List<RetailAreaClass> RetailAreaList;
		public List<Retail> RetailList;

		/// <summary>
		/// ErrMsg starts empty rather than null.
		/// </summary>
		public string ErrMsg = string.Empty;
		/// <summary>
		/// Retails24Hr and RetailData are not set by the constructor and stay null until assigned.
		/// </summary>
		public List<Retail> Retails24Hr;
		public Retail RetailData;

		public RetailModel()
		{
			RetailAreaList = new List<RetailAreaClass>();
			RetailList = new List<Retail>();
		}
	}

	/// <summary>
	/// This subClass is more like a view model, not domain model
	/// </summary>
	public class RetailAreaClass : RetailArea
	{
		/// <summary>
		/// Adds a store count to the inherited area data.
		/// </summary>
		public int TotalRetail { get; set; }

		public RetailAreaClass()
		{
			
		}
	}
}
