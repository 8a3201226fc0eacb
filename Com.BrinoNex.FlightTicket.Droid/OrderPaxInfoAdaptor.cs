/*
 * Lists the passengers in order.Order.paxs, one OrderPaxInfoListRow per passenger, numbered from
 * 1. Two flags fixed at construction choose the rendering. memberstatus decides whether passenger
 * details appear or a log-in prompt replaces them. modifiable decides whether rows keep their
 * background and arrow image.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class OrderPaxInfoAdaptor : Android.Widget.BaseAdapter
    {
        private Activity activity;
        private OrderModel order;

        private bool memberstatus;
        private bool modifiable;

        public OrderPaxInfoAdaptor(Activity _activity, OrderModel _order, bool _memberstatus,bool _modifiable)
        {
            this.activity = _activity;
            this.order = _order;
            this.memberstatus = _memberstatus;
            this.modifiable = _modifiable;
        }

        /// <summary>
        /// Always null; passenger data is read from order.Order.paxs by position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View cell = convertView;
            // Count is paxs.Count, so positions handed in by the ListView fall inside this list.
            pax pax = order.Order.paxs[position];

            if (cell == null)
            {
                cell = activity.LayoutInflater.Inflate(Resource.Layout.OrderPaxInfoListRow, parent, false);
            }

            TextView title = cell.FindViewById<TextView>(Resource.Id.opil_title);
            LinearLayout backgroundLayout = cell.FindViewById<LinearLayout>(Resource.Id.opil_backgroundLayout);
            ImageView opil_more_imageView = cell.FindViewById<ImageView>(Resource.Id.opil_more_imageView);

            // modifiable is fixed per adapter, so every row is treated alike and recycled rows
            // never need the background or arrow restored.
            if (!modifiable)
            {
                backgroundLayout.SetBackgroundDrawable(null);
                opil_more_imageView.Visibility = ViewStates.Gone;
            }
            TextView paxInfo = cell.FindViewById<TextView>(Resource.Id.opil_paxInfo);
            TextView gender = cell.FindViewById<TextView>(Resource.Id.opil_gender);
            TextView midfyName = cell.FindViewById<TextView>(Resource.Id.opil_midfyName);

            // The displayed number is one-based: position 0 is passenger 1.
            string NextIndex = FlightTicketFun.GetIntToString((position + 1).ToString());

            if (memberstatus)
            {
                title.Text = "第" + NextIndex + "位：";

                paxInfo.Text = pax.enamel+", "+pax.ename;
                // Any sex value other than "M", including null, shows MS.
                gender.Text = pax.sex == "M" ? "MR" : "MS";
                if (string.IsNullOrEmpty(pax.birth) == false)
                {
                    // The age category is computed as of the order's departure date, not today.
                    // Both pax.birth and order.Order.fdate must be exactly yyyyMMdd, or ParseExact
                    // throws FormatException.
                    EnumAgeType AgeType = FlightTicketFun.GetAdultChild(DateTime.ParseExact(pax.birth,
                        "yyyyMMdd", null), System.DateTime.ParseExact(order.Order.fdate, "yyyyMMdd", null));
                    switch (AgeType)
                    {
                        case EnumAgeType.Adult:
                            midfyName.Text = "(成人)";
                            break;
                        case EnumAgeType.Child:
                            midfyName.Text = "(小孩)";
                            break;
                        case EnumAgeType.Infant:
                            midfyName.Text = "(嬰兒)";
                            break;
                    }
                }
                else
                {
                    // A passenger without a birth date gets all three fields cleared, including
                    // the name and title written just above.
                    paxInfo.Text = "";
                    gender.Text = "";
                    midfyName.Text = "";
                }
                
            }
            else
            {
                // Non-members see only the numbered title and a log-in prompt.
                title.Text = "第" + NextIndex + "位：";

                paxInfo.Text = "請先登入會員";
                gender.Text = "";
                midfyName.Text = "";
            }
            return cell;
        }

        public override int Count
        {
            get
            {
                // Row count equals the passenger count.
                return order.Order.paxs.Count;
            }
        }
    }
}
