/*
 * Fills a fare breakdown for adults and children, each with fare, extra charge, tax, head count
 * and subtotal, plus a top total and a bottom sum line. SetData takes one of two data sources.
 * With no FlightTicketModel it reads each passenger in pOrder.Order.paxs. With one, it reads the
 * per-type fare list in pOrder.FlightSegmentData, taking extras from the ticket and taxes from the
 * segment. Both paths compute subtotal = (fare + extra + tax) × count, hide a group whose count is
 * zero, and add the inflated view to this layout.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
	// 訂單費用明細
	class OrderMoneyView : LinearLayout
	{
		TextView txtTopSum, txtBottomSum;
		TextView txtAdultFare, txtAdultExtra, txtAdultTax, txtAdultCount;
		TextView txtChildFare, txtChildExtra, txtChildTax, txtChildCount;
		TextView txtAdultSubTotal, txtChildSubTotal;

		public OrderMoneyView(Context context, Android.Util.IAttributeSet attr)
			: base(context)
		{
		}
		public void SetData(Activity activity, OrderModel pOrder, FlightTicketModel pFlightTicket)
		{
			View moneyView = activity.LayoutInflater.Inflate(Resource.Layout.ChlidView_OrderDetailsMoney, null);
			moneyView.LayoutParameters = new LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent);

			txtTopSum = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_TopSum);
			txtBottomSum = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_BottomSum);
			txtAdultFare = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_AdultFare);
			txtAdultExtra = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_AdultExtra);
			txtAdultTax = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_AdultTax);
			txtAdultCount = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_Adult);

			txtChildFare = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_ChildFare);
			txtChildExtra = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_ChildExtra);
			txtChildTax = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_ChildTax);
			txtChildCount = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_Child);

			txtAdultSubTotal = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_AdultSubTotal);
			txtChildSubTotal = moneyView.FindViewById<TextView>(Resource.Id.OrderMoenyView_ChildSubTotal);

			LinearLayout adultLabel = moneyView.FindViewById<LinearLayout>(Resource.Id.OrderMoenyView_AdultLabel);
			LinearLayout childLabel = moneyView.FindViewById<LinearLayout>(Resource.Id.OrderMoenyView_ChildLabel);
			// Every amount starts at zero, so a group with no passengers adds zero to the totals.
			decimal adultAddamount = 0, childAddamount = 0;
			decimal adultFare = 0, childFare = 0;
			decimal adultTax = 0, childTax = 0;
			int adultCount = 0, childCount = 0;
			decimal adultSubTotal = 0, childSubTotal = 0;

			if (pFlightTicket == null)
			{
				// Each matching passenger overwrites the group's fare, tax and extra instead of
				// adding to them, while the count goes up by one. The subtotal is then the last
				// passenger's per-person amount times the count. Example: two adults with amount
				// 5000, discount 500, tax 800 and addamount1 200 give a fare of 4500 and a
				// subtotal of (4500+200+800)×2 = 11000, shown as "11,000". Passengers whose etit
				// is neither "M" nor "C" are skipped.
				for (int i = 0; i < pOrder.Order.paxs.Count; i++)
				{
					if (pOrder.Order.paxs[i].etit == "M")
					{
						// Each field goes through int.Parse, so a null or non-numeric value
						// throws.
						adultFare = (int.Parse(pOrder.Order.paxs[i].amount) - int.Parse(pOrder.Order.paxs[i].discount));
						adultTax = int.Parse(pOrder.Order.paxs[i].tax);
						adultAddamount = int.Parse(pOrder.Order.paxs[i].addamount1);
						adultCount++;
					}
					else if (pOrder.Order.paxs[i].etit == "C")
					{
						childFare = (int.Parse(pOrder.Order.paxs[i].amount) - int.Parse(pOrder.Order.paxs[i].discount));
						childTax = int.Parse(pOrder.Order.paxs[i].tax);
						childAddamount = int.Parse(pOrder.Order.paxs[i].addamount1);
						childCount++;
					}
				}

				if (adultCount != 0)
				{
					// The "#,##0" format prints "0" for a zero fare or tax; the extra field checks
					// for zero and writes "0" itself.
					txtAdultFare.Text = adultFare.ToString("#,##0");
					txtAdultTax.Text = adultTax.ToString("#,##0");
					txtAdultExtra.Text = (adultAddamount == 0) ? "0" : adultAddamount.ToString("###,###");
					txtAdultCount.Text = adultCount + "位";
					adultSubTotal = (adultFare + adultAddamount + adultTax) * adultCount;
					// A zero subtotal shows as an empty string under "###,###".
					txtAdultSubTotal.Text = adultSubTotal.ToString("###,###");
				}
				else
				{
					adultLabel.Visibility = ViewStates.Gone;
				}

				if (childCount != 0)
				{
					txtChildFare.Text = childFare.ToString("#,##0");
					txtChildTax.Text = childTax.ToString("#,##0");
					txtChildCount.Text = childCount + "位";
					txtChildExtra.Text = (childAddamount == 0) ? "0" : childAddamount.ToString("###,###");
					childSubTotal = (childFare + childAddamount + childTax) * childCount;
					txtChildSubTotal.Text = childSubTotal.ToString("###,###");
					// The "a+b=total" line is set only when children exist. The zero-count checks below
					// then overwrite it with the single subtotal when either group is absent.
					txtBottomSum.Text = (adultSubTotal.ToString("###,###")) + "+" + (childSubTotal.ToString("###,###")) + "=" +
						(adultSubTotal + childSubTotal).ToString("###,###");
				}
				else
				{
					childLabel.Visibility = ViewStates.Gone;
				}

				// With both counts zero, both checks run and the line ends as the empty string
				// that "###,###" gives for zero.
				if (adultCount == 0)
				{
					txtBottomSum.Text = childSubTotal.ToString("###,###");
				}
				if (childCount == 0)
				{
					txtBottomSum.Text = adultSubTotal.ToString("###,###");
				}

				txtTopSum.Text = (adultSubTotal + childSubTotal).ToString("###,###");
				this.AddView(moneyView);
				this.ClearFocus();
			}
			else
			{
				// In this path the fares and counts come from the order's segment, not from
				// pFlightTicket; the ticket supplies only the extra amounts.
				FlightSegment flightSegment = pOrder.FlightSegmentData;
				for (int i = 0; i < flightSegment.PassengerFareInfo.PassengerFareList.Count; i++)
				{
					// PassengerType is classed by its first letter. "A" counts as adult, and every
					// other type goes to the child group, where a later entry overwrites an
					// earlier one. An empty PassengerType makes Substring throw.
					if (flightSegment.PassengerFareInfo.PassengerFareList[i].PassengerType.Substring(0, 1) == "A")
					{
						// The fare is truncated to int, and the count is taken directly from the
						// entry rather than counted.
						adultFare = (int)flightSegment.PassengerFareInfo.PassengerFareList[i].EquivFareAmount;
						adultCount = flightSegment.PassengerFareInfo.PassengerFareList[i].PassengerCount;
					}
					else
					{
						childFare = (int)flightSegment.PassengerFareInfo.PassengerFareList[i].EquivFareAmount;
						childCount = flightSegment.PassengerFareInfo.PassengerFareList[i].PassengerCount;
					}
				}

				if (adultCount != 0)
				{
					txtAdultFare.Text = adultFare.ToString("#,##0");
					// The shown extra and tax are cast to int, but the subtotal adds the uncast
					// ADTAmt and tax1 values. Any fraction they carry therefore reaches the
					// subtotal even though the shown figures drop it.
					txtAdultExtra.Text = ((int)pFlightTicket.AddAmtData.ADTAmt == 0) ? "0" : ((int)pFlightTicket.AddAmtData.ADTAmt).ToString("###,###");
					txtAdultCount.Text = adultCount + "位";
					// Adults take tax1 from the segment's TaxInfo; the child group below takes
					// tax2.
					txtAdultTax.Text = ((int)pOrder.FlightSegmentData.TaxInfo.tax1).ToString("#,##0");
					adultSubTotal = (adultFare + pFlightTicket.AddAmtData.ADTAmt + pOrder.FlightSegmentData.TaxInfo.tax1) * adultCount;
					txtAdultSubTotal.Text = adultSubTotal.ToString("###,###");
				}
				else
				{
					adultLabel.Visibility = ViewStates.Gone;
				}

				if (childCount != 0)
				{
					txtChildFare.Text = childFare.ToString("#,##0");
					txtChildCount.Text = childCount + "位";
					txtChildExtra.Text = ((int)pFlightTicket.AddAmtData.CHDAmt == 0) ? "0" : ((int)pFlightTicket.AddAmtData.CHDAmt).ToString("###,###");
					txtChildTax.Text = ((int)pOrder.FlightSegmentData.TaxInfo.tax2).ToString("#,##0");
					childSubTotal = (childFare + pFlightTicket.AddAmtData.CHDAmt + pOrder.FlightSegmentData.TaxInfo.tax2) * childCount;
					txtChildSubTotal.Text = childSubTotal.ToString("###,###");
					txtBottomSum.Text = (adultSubTotal.ToString("###,###")) + "+" + (childSubTotal.ToString("###,###")) + "=" +
						(adultSubTotal + childSubTotal).ToString("###,###");
				}
				else
				{
					childLabel.Visibility = ViewStates.Gone;
				}

				if (adultCount == 0)
				{
					txtBottomSum.Text = childSubTotal.ToString("###,###");
				}
				if (childCount == 0)
				{
					txtBottomSum.Text = adultSubTotal.ToString("###,###");
				}

				txtTopSum.Text = (adultSubTotal + childSubTotal).ToString("###,###");
				this.AddView(moneyView);
				this.ClearFocus();
			}
		}
	}
}
