/*
 * Shows a two-pane filter for the loaded flight list: the left pane picks a category (departure
 * time slot or airline), and the right pane lists that category's options with the current one
 * marked. Airline options are built once from the carrier of each flight's first segment and kept
 * on ThisSearchModel. Time options are rebuilt from ThisSearchModel.TicketFilter_Time on every
 * create. Picking an option re-queries FlightSearchRepository, replaces
 * ThisFlightTicketModel.FlightSegmentList, and records the choice in static fields on
 * ActTicketList. It then closes with an Ok result that carries "pageItem".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BelneTec.Components.DroidUtil;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActTicketFilter : BaseActivity
    {
        /// <summary>
        /// Result intent, rebuilt each time a result is set, by a right-pane pick or a key press.
        /// </summary>
        Intent intent;

        protected override void OnCreate(Bundle bundle)
        {
            // call parent
            base.OnCreate(bundle);

            // my layout
            SetContentView(Resource.Layout.ActTicketFilter);
            
            /*-------obj---------*/
            var navigation = FindViewById<NavigationView>(Resource.Id.NavigationView_Content);

            navigation._activity = this;
            navigation._btn_left_text = Resources.GetString(Resource.String.btn_back);
            navigation._lbl_title_text = Resources.GetString(Resource.String.ticket_list_title_name);
            navigation.SetNavData();
            navigation.SetBtnLeftCustomClick((sender, e) => { Back(); });

            var listView_flight_search_left = FindViewById<ListView>(Resource.Id.listView_flight_search_left);

            var listView_flight_search_right = FindViewById<ListView>(Resource.Id.listView_flight_search_right);

            // Array order matches the Page values 0 (time) and 1 (airline) used in every switch
            // below.
            var tab = new[] { "起飛時段", "航空公司" };

            // Built only when null, so the airline list and its Choose flags persist across visits
            // to this screen.
            if(ThisSearchModel.TicketFilter_AirLine == null)
            {
                ThisSearchModel.TicketFilter_AirLine = new List<ChooseAirLine>();

                // The catch-all entry sits at index 0, so carrier entries start at index 1.
                ThisSearchModel.TicketFilter_AirLine.Add(new ChooseAirLine()
                {
                    name = "不限",
                    Choose = false,
                    eName = ""
                });

                // Only the first segment of each flight is read; for example carriers A, B, A give
                // the list [catch-all, A, B].
                for (int i = 0; i < ThisFlightTicketModel.FlightSegmentList.Count; i++)
                {
                    var isHave = from p in ThisSearchModel.TicketFilter_AirLine
                                 where p.name == ThisFlightTicketModel.FlightSegmentList[i].FlightSegInfo.FlightSegList[0].carrName
                                 select p;

                    // Duplicates are detected by carrName, so two carriers sharing a display name
                    // collapse into one entry.
                    if (isHave.Count() == 0)
                    {
                        ThisSearchModel.TicketFilter_AirLine.Add(new ChooseAirLine()
                        {
                            name = ThisFlightTicketModel.FlightSegmentList[i].FlightSegInfo.FlightSegList[0].carrName,
                            Choose = false,
                            eName = ThisFlightTicketModel.FlightSegmentList[i].FlightSegInfo.FlightSegList[0].carr
                        });
                    }
                }
            }

            // Rebuilt fresh each time with every flag false, unlike the airline list, so its marks
            // come only from the switch and click handlers below.
            var AirTime = new List<ChooseAirLine>();

            for (int i = 0; i < ThisSearchModel.TicketFilter_Time.Count; i++)
            {
                AirTime.Add(new ChooseAirLine()
                {
                    name = ThisSearchModel.TicketFilter_Time[i],
                    Choose = false
                });
            }

            /*-------action---------*/
            listView_flight_search_left.Adapter = new TicketFilterLeftAdaptor(this, tab, ActTicketList.Page);

            // Restores the previous selection: PageItem is an index into whichever list Page names
            // and must be in range for it.
            switch (ActTicketList.Page)
            {
                case 0:
                    AirTime[ActTicketList.PageItem].Choose = true;
                    listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, AirTime);
                    break;
                case 1:
                    if (ThisSearchModel.TicketFilter_AirLine != null)
                    {
                        ThisSearchModel.TicketFilter_AirLine[ActTicketList.PageItem].Choose = true;
                    }
                    listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, ThisSearchModel.TicketFilter_AirLine);
                    break;
            }
            
            // search left item
            listView_flight_search_left.ItemClick += (sender, e) =>
            {
                switch (e.Position)
                {
                    case 0:
                        ActTicketList.Page = 0;

                        // The time list's mark depends on the airline list's index 0 flag; for
                        // example PageItem 2 with the airline catch-all chosen marks AirTime[2],
                        // otherwise AirTime[0] is marked.
                        if (ActTicketList.PageItem != 0 && ThisSearchModel.TicketFilter_AirLine[0].Choose == true)
                        {
                            AirTime[ActTicketList.PageItem].Choose = true;
                            AirTime[0].Choose = false;
                        }else
                        {
                            AirTime[0].Choose = true;
                        }
                        
                        // A new left adapter is created so the highlighted tab follows the new
                        // Page.
                        listView_flight_search_left.Adapter = new TicketFilterLeftAdaptor(this, tab, ActTicketList.Page);

                        listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, AirTime);

                        break;

                    case 1:
                        ActTicketList.Page = 1;

                        // When no airline is marked, the catch-all entry is marked so the pane
                        // always shows one choice.
                        var isChoo = from p in ThisSearchModel.TicketFilter_AirLine where p.Choose select p;

                        if(isChoo.FirstOrDefault() == null)
                        {
                            ThisSearchModel.TicketFilter_AirLine[0].Choose = true;
                        }

                        listView_flight_search_left.Adapter = new TicketFilterLeftAdaptor(this, tab, ActTicketList.Page);

                        listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, ThisSearchModel.TicketFilter_AirLine);

                        break;
                }
            };

            // search right item
            listView_flight_search_right.ItemClick += async (sender, e) =>
            {
                FlightSearchRepository flightSerchClient = new FlightSearchRepository();

                // Both lists are cleared so that only one option across both categories ends up
                // marked.
                AirTime.ForEach(p => p.Choose = false);

                ThisSearchModel.TicketFilter_AirLine.ForEach(p => p.Choose = false);

                switch (ActTicketList.Page)
                {
                    case 0:


                        // FilterPos is set before the query, so it holds the new position even
                        // when the empty-result branch returns and the screen stays open.
                        ActTicketList.FilterPos = e.Position;

                        // The time filter queries by the option's position in the list.
                        var result = await flightSerchClient.FUNGetCalendarDailyQueryForFile(e.Position);

                        // On an empty result the current flight list is left unchanged and an
                        // alert is shown instead of closing.
                        if (result.Count == 0)
                        {
                            // set time choose false
                            AirTime[e.Position].Choose = false;

                            AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.ticket_list_filter_alert_time_title),
                                                       Resources.GetString(Resource.String.ticket_list_filter_alert_time_message),
                                                       Resources.GetString(Resource.String.ticket_list_filter_alert_time_button));

                            return;
                        }

                        AirTime[e.Position].Choose = true;

                        listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, AirTime);

                        ActTicketList.PageItem = e.Position;

                        // Clear then AddRange changes the existing list object in place, so
                        // anything holding that same list sees the filtered flights.
                        ThisFlightTicketModel.FlightSegmentList.Clear();

                        ThisFlightTicketModel.FlightSegmentList.AddRange(result);

                        break;

                    case 1:
                        ActTicketList.FilterPos = e.Position;

                        // Unlike the time branch, there is no empty-result check here, so the
                        // flight list is replaced even when the query returns nothing.
                        ThisSearchModel.TicketFilter_AirLine[e.Position].Choose = true;

                        listView_flight_search_right.Adapter = new TicketFilterRightAdaptor(this, ThisSearchModel.TicketFilter_AirLine);

                        ActTicketList.PageItem = e.Position;

                        // The airline filter queries by the entry's eName, which is the carrier
                        // code taken from carr.
                        var carResult = await flightSerchClient.FUNGetCalendarDailyQueryForFile(ThisSearchModel.TicketFilter_AirLine[e.Position].eName);

                        // Flight Search
                        ThisFlightTicketModel.FlightSegmentList.Clear();

                        ThisFlightTicketModel.FlightSegmentList.AddRange(carResult);
                        break;
                }

                // The chosen position goes back to the caller under "pageItem" before the screen
                // closes.
                intent = new Intent();
                intent.PutExtra("pageItem", ActTicketList.FilterPos);
                SetResult(Result.Ok, intent);

                Back();
            };
        }

        /// <summary>
        /// Every key press, not just Back, sets the Ok result before the default handling, so
        /// leaving by the back key also reports FilterPos.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            intent = new Intent();
            intent.PutExtra("pageItem", ActTicketList.FilterPos);
            SetResult(Result.Ok, intent);
            return base.OnKeyDown(keyCode, e);
        }

        void Back()
        {
            // Calls the base implementation directly, skipping any OnBackPressed override in this
            // class.
            base.OnBackPressed();
        }
    }

}
