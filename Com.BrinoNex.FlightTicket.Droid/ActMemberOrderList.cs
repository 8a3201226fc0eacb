/*
 * Shows a signed-in member's flight orders in two tabs. The recent tab covers the last three
 * months and the history tab runs from two years back to three months back. OnCreate loads page 1
 * of the recent tab. The left and right buttons reload page 1 of their tab into the shared
 * orderModel. Scrolling to the end fetches the next page, and ShowPageData appends it. Which tab
 * is active is read back from the visibility of layout_mylist_titletext, and isRequesting keeps
 * page requests from overlapping. Tapping a row fetches that order's detail plus banners and
 * promotions, then opens ActMemberOrderDetail with them as JSON extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Text.Style;
using Android.Text;
using Android.Views.InputMethods;
using Android.Content.PM;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// The screen is locked to portrait, so the display height read once in OnCreate stays valid
    /// for the height helpers below.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActMemberOrderList : BaseActivity
    {

        /// <summary>
        /// 1-based page of the recent tab. It is reset to 1 on load and on a tab switch, raised
        /// before each scroll fetch, and lowered again if that fetch throws.
        /// </summary>
        private int pages_now;

        /// <summary>
        /// Same counter for the history tab, reset only in Btn_Right_Click.
        /// </summary>
        private int pages_history;

        /// <summary>
        /// Rows per request for the recent tab. The scroll handler decides whether more pages exist
        /// by comparing the loaded count with the repository's TotleCount, not with this size.
        /// </summary>
        private int PageCount_now = 10;

        private int PageCount_history = 10;

        private FlightOrderRepository flightOrderRepository = new FlightOrderRepository();

        /// <summary>
        /// Set by the scroll handler before a page request and cleared by ShowPageData on both
        /// success and failure, so a second scroll to the end during a request does nothing.
        /// </summary>
        private bool isRequesting;

        private bool isFirst;

        private Intent intent;

        /// <summary>
        /// yyyyMMdd bounds of the recent tab, recomputed in OnCreate and Btn_left_Click.
        /// </summary>
        private string fromDate_now;

        private string toDate_now;

        /// <summary>
        /// yyyyMMdd bounds of the history tab, set only in Btn_Right_Click; ShowPageData(false)
        /// reads them.
        /// </summary>
        private string fromDate_history;

        private string toDate_history;

        /// <summary>
        /// Taken from BaseActivity.ThisMemberModel in OnCreate and passed unchanged to every order
        /// request in this class.
        /// </summary>
        private string account;

        private Display display;

        /// <summary>
        /// Screen size in pixels, filled once in OnCreate; size.Y is where both height helpers
        /// start.
        /// </summary>
        private Android.Graphics.Point size;

        /// <summary>
        /// Lets ReMesureListHeight leave out the web-link height on its first run only.
        /// </summary>
        private bool isFirstEnter = true;

        private LoadingMonthView loadingMV;

        /// <summary>
        /// The list on screen. A tab switch replaces its OrderData and paging appends to it, and
        /// the adapter is rebuilt from it each time.
        /// </summary>
        private OrderModel orderModel;

        private bool isFromHistory;

        private NavigationView NavView;

        private TextView lbl_mylist_title1;

        private TextView lbl_mylist_title1_1;

        private ListView listView_mylist;

        private Button btn_left;

        private Button btn_right;

        private LinearLayout layout_mylist_title;

        private LinearLayout layout_web;

        private LinearLayout layout_mylist_titletext;

        private LinearLayout layout_mylist_notes;

        private LinearLayout layout_mylist_list;

        private LinearLayout uc_flight_notes;

        private TextView lbl_mylist_notes;

        /// <summary>
        /// Loading footer, inflated only when the first page leaves more orders on the server.
        /// </summary>
        private View loading;
        public ActMemberOrderList()

        {

        }

        /// <summary>
        /// Runs as async void. Once the first request is awaited, control goes back to Android, so
        /// the title spans, button handlers and scroll listener below are attached only after that
        /// request ends.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)

        {

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActMemberOrderList);
            //抓取螢幕尺寸

            display = WindowManager.DefaultDisplay;

            // GetSize fills the Point with the display width (X) and height (Y) in pixels.
            size = new Android.Graphics.Point();

            display.GetSize(size);



            NavView = FindViewById<NavigationView>(Resource.Id.workbench_NavigationView);

            NavView._activity = this;

            NavView._lbl_title_text = Resources.GetString(Resource.String.ActMemberOrderList_Title);

            NavView._btn_left_text = Resources.GetString(Resource.String.ActMemberOrderList_Title_Back);

            NavView.SetNavData();

            NavView.SetBtnLeftCustomClick(delegate

            {

                // Hides the soft keyboard using the decor view's window token before leaving
                // through Back.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);

                imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);


                Back();



            });



            //--定義-------------------------------------------------------------------------------------

            lbl_mylist_title1_1 = FindViewById<TextView>(Resource.Id.lbl_mylist_title1);

            listView_mylist = FindViewById<ListView>(Resource.Id.listView_mylist);


            btn_left = FindViewById<Button>(Resource.Id.btn_mylist_left);

            btn_right = FindViewById<Button>(Resource.Id.btn_mylist_right);

            layout_mylist_title = FindViewById<LinearLayout>(Resource.Id.layout_mylist_title);


            layout_web = FindViewById<LinearLayout>(Resource.Id.layout_mylist_web);

            layout_mylist_titletext = FindViewById<LinearLayout>(Resource.Id.uc_mylist_text);

            layout_mylist_notes = FindViewById<LinearLayout>(Resource.Id.layout_mylist_notes);

            layout_mylist_list = FindViewById<LinearLayout>(Resource.Id.layout_mylist_list);

            uc_flight_notes=FindViewById<LinearLayout>(Resource.Id.uc_flight_notes);

            lbl_mylist_notes = FindViewById<TextView>(Resource.Id.lbl_mylist_notes);

            orderModel = new OrderModel();

            // 抓取ViewModel的内容

            loadingMV = new LoadingMonthView(this.BaseContext);

            loadingMV._activity = this;// 初始讀秒
            loadingMV.SetLoading();
            loadingMV.SetStop();
            // Orders are requested only when a member is signed in; otherwise the list stays empty
            // and the indicator stays stopped.
            if (orderModel.OrderData == null && BaseActivity.ThisMemberModel != null)
            {
                loadingMV.SetStart();

                account = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;

                // The recent range runs from today minus three months through today, both as
                // yyyyMMdd strings.
                fromDate_now = DateTime.Now.AddMonths(-3).ToString("yyyyMMdd");

                toDate_now = DateTime.Now.ToString("yyyyMMdd");

                pages_history = 1;

                pages_now = 1;

                try

                {

                    List<Order> arr_Order = await flightOrderRepository.FUNGetTktWebOrderList(account, pages_now, PageCount_now, fromDate_now, toDate_now);

                    // Sorts newest first by parsing orderDate in the exact form yyyy/MM/dd HH:mm.
                    // A value in any other form throws and lands in the catch with OrderData still
                    // unset.
                    orderModel.OrderData = arr_Order.OrderByDescending(p => DateTime.ParseExact(p.orderDate, "yyyy/MM/dd HH:mm", null)).ToList();

                }

                catch (Exception err)

                {

                    // After the error message the code falls through to the empty check, which
                    // shows the notes panel when nothing was loaded.
                    loadingMV.SetStop();

                    FlightTicketFun.ErrorMsg(this);

                }

                // An empty or missing list shows the notes panel in place of the list; otherwise
                // the list is shown with a fresh adapter.
                if (orderModel.OrderData == null || orderModel.OrderData.Count == 0)
                {
                    lbl_mylist_notes.Visibility = ViewStates.Visible;

                    layout_mylist_notes.Visibility = ViewStates.Visible;
                    
                    layout_mylist_list.Visibility = ViewStates.Gone;

                }
                else
                {
                    lbl_mylist_notes.Visibility = ViewStates.Gone;

                    layout_mylist_notes.Visibility = ViewStates.Gone;

                    layout_mylist_list.Visibility = ViewStates.Visible;



                    listView_mylist.Adapter = new MemberOrderListAdaptor(this, orderModel);

                    // The footer is added only when the server holds more orders than the first
                    // page returned.
                    if (orderModel.OrderData.Count < flightOrderRepository.TotleCount)
                    {
                        loading = this.LayoutInflater.Inflate(Resource.Layout.loading_layout, null);
                        listView_mylist.AddFooterView(loading);
                    }
                }


                loadingMV.SetStop();
            }

            //↓これ、ここに　カスタマイズ エリア
            string lbl_mylist_title1_text = Resources.GetString(Resource.String.ActMemberOrderList_1_Title1);

            SpannableString lbl_mylist_title1_spanText = new SpannableString(lbl_mylist_title1_text);

            // Spans cover characters 6 to 16 of the localized title, since the end index 17 is
            // exclusive. The string must therefore have at least 17 characters or SetSpan throws.
            lbl_mylist_title1_spanText.SetSpan(new UnderlineSpan(), 6, 17, SpanTypes.ExclusiveExclusive);

            lbl_mylist_title1_spanText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#e74c3c")), 6, 17, SpanTypes.ExclusiveExclusive);

            lbl_mylist_title1_1.SetText(lbl_mylist_title1_spanText, TextView.BufferType.Spannable);



            // Starts with the left (recent) button styled as selected, matching the data just
            // loaded.
            btn_left.SetBackgroundResource(Resource.Drawable.btn_Submit);

            btn_left.SetTextColor(Android.Graphics.Color.White);

            btn_right.SetTextColor(Android.Graphics.Color.ParseColor("#767b7d"));

            btn_right.SetBackgroundResource(Resource.Drawable.btn_Cancel);

            // Clears the full-screen flag so the status bar is shown on this screen.
            this.Window.ClearFlags(WindowManagerFlags.Fullscreen);

            // The buttons and layout_web are looked up again by the same ids, so the handlers
            // attach to the views already styled above.
            btn_left = FindViewById<Button>(Resource.Id.btn_mylist_left);

            btn_left.Click += new EventHandler(Btn_left_Click);

            btn_right = FindViewById<Button>(Resource.Id.btn_mylist_right);

            btn_right.Click += new EventHandler(Btn_Right_Click);

            layout_web = FindViewById<LinearLayout>(Resource.Id.layout_mylist_web);

            layout_web.Click += Layout_Web_Click;

            listView_mylist.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(ListView_Mylist_Click);

            isRequesting = false;


            // Paging is checked only when scrolling comes to rest, not on every scroll frame.
            listView_mylist.ScrollStateChanged += (object sender, AbsListView.ScrollStateChangedEventArgs e) =>
            {

                //滚动加载  
                if (e.ScrollState != ScrollState.Idle)
                {

                    return;

                }



                // Count includes the footer. For example, 10 orders plus the footer give Count 11,
                // and the check passes when position 10 is the last visible row.
                if (e.View.LastVisiblePosition == e.View.Count - 1)
                {

                    if (orderModel.OrderData.Count < flightOrderRepository.TotleCount && !isRequesting)

                    {
                        // isRequesting is cleared once the page request ends; if ShowPageData
                        // fails, the page counter goes back so the next stop asks for it again.
                        isRequesting = true;
                        // The tab is inferred from the title text: Visible means recent (set by
                        // Btn_left_Click), and Gone means history (set by Btn_Right_Click).
                        if (layout_mylist_titletext.Visibility == ViewStates.Visible)
                        {
                            pages_now++;
                            ShowPageData(true);
                        }
                        else
                        {
                            pages_history++;
                            ShowPageData(false);
                        } 
                    }

                    else
                    {

                        // Once nothing more is left on the server, the loading footer is taken off
                        // the list.
                        listView_mylist.RemoveFooterView(loading);

                    }

                }

            };

        }



        /// <summary>

        /// 顯示和下一頁

        /// </summary>

        /// <param name="isNowData">true:現歷史;false:往歷史</param>

        private async void ShowPageData(bool isNowData)

        {

            // Requests the page number the scroll handler already advanced. Each page is sorted
            // newest first on its own before being appended, so ordering holds within a page and
            // pages follow in request order.
            try

            {
                if (isNowData)
                {
                    List<Order> arr_Order = await flightOrderRepository.FUNGetTktWebOrderList(account, pages_now, PageCount_now, fromDate_now, toDate_now);
                    orderModel.OrderData.AddRange(arr_Order.OrderByDescending(p => DateTime.ParseExact(p.orderDate, "yyyy/MM/dd HH:mm", null)).ToList());
                }
                else
                {
                    List<Order> arr_Order = await flightOrderRepository.FUNGetTktWebOrderList(account, pages_history, PageCount_history, fromDate_history, toDate_history);
                    orderModel.OrderData.AddRange(arr_Order.OrderByDescending(p => DateTime.ParseExact(p.orderDate, "yyyy/MM/dd HH:mm", null)).ToList());
                }                

                //紀錄 scrollview_y
                int index = listView_mylist.FirstVisiblePosition;

                // The first visible position and the first child's top offset are saved because
                // assigning a new adapter resets the scroll; SetSelectionFromTop puts the list
                // back at the same spot.
                View v = listView_mylist.GetChildAt(0);

               // With no child views on screen, the offset falls back to 0.
               int  top = (v == null) ? 0 : v.Top ;

                listView_mylist.Adapter = new MemberOrderListAdaptor(this, orderModel);

                //RE: scrollview_y

                listView_mylist.SetSelectionFromTop(index, top);

                isRequesting = false;

            }

            catch
            {
                // Undoes the scroll handler's increment so the same page is asked for on the next
                // scroll to the end.
                if (isNowData) pages_now--; else pages_history--;

                isRequesting = false;

                FlightTicketFun.ErrorMsg(this);
            }

        }



        /// <summary>

        /// 根據順取的list大小，重設listview的高度

        /// </summary>

        private void ReMesureListHeight()

        {

            // Sums every row's height by building each view without a recycled view and measuring
            // it with 0,0 (unspecified) specs. It then sets the ListView height to that sum plus a
            // 20-pixel margin.
            View v;

            int h = 0;



            for (int i = 0; i < listView_mylist.Count; i++)

            {

                v = listView_mylist.Adapter.GetView(i, null, listView_mylist);

                v.Measure(0, 0);

                h += v.MeasuredHeight;

            }
            // 扣掉 navigation 高度，留出邊距20

           ViewGroup.LayoutParams layoutParams = listView_mylist.LayoutParameters;

            // The first run leaves out the web-link height; later runs add it.
            if (isFirstEnter)
            {
                layoutParams.Height = h + 20;

                isFirstEnter = false;
            }
            else
            {
                layoutParams.Height = h + layout_web.MeasuredHeight + 20;
            }

            // The list is at least the screen height minus the nav bar, title and web-link
            // heights. For example, 1920 - 150 - 200 - 120 gives 1450, so a list measuring 900 is
            // stretched to 1450.
            int minheight = size.Y - NavView.MeasuredHeight - layout_mylist_title.MeasuredHeight - layout_web.MeasuredHeight ;

            if (layoutParams.Height < minheight)
            {
                layoutParams.Height = minheight;
            }

            listView_mylist.LayoutParameters = layoutParams;

        }

        private void ReNoDataListHeight()

        {

            // Uses the same remaining-space formula as the list minimum. It writes into the
            // existing LayoutParams object without assigning it back.
            ViewGroup.LayoutParams layoutParams = layout_mylist_notes.LayoutParameters;

            layoutParams.Height = size.Y - NavView.MeasuredHeight - layout_mylist_title.MeasuredHeight - layout_web.MeasuredHeight  ;

        }



        /// <summary>

        /// listview 單選週邊動作

        /// </summary>

        /// <param name="sender">Sender.</param>

        /// <param name="e">E.</param>

        private async void ListView_Mylist_Click(object sender, AdapterView.ItemClickEventArgs e)

        {

            // The tapped row's wtYear and wtOrdr select the order. Its detail is requested in
            // ZH_TW, then banners and promotions are fetched for the same product before
            // navigation.
            loadingMV.SetStart();

            // 路由照常，另外定義一個新的intent去傳遞 搜尋結果的值

            intent = new Intent();

            OrderModel orderDetailModel =new OrderModel();

            try

            {

                orderDetailModel.Order = await flightOrderRepository.FUNGetTktWebOrder(orderModel.OrderData[e.Position].wtYear,
                  orderModel.OrderData[e.Position].wtOrdr, account,"ZH_TW");


                string actionType = "6";

                List<BannerModel> BannerModel = await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.Itm_TktExchangeOrder, actionType);

                List<PromoteModel> PromoteModel = await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Itm_TktExchangeOrder, "");


                // Navigation goes ahead only when the detail is non-null and the repository's
                // ErrMsg is non-null; otherwise the error message is shown and the screen stays.
                if (orderDetailModel.Order != null && flightOrderRepository.ErrMsg != null)
                {
                    //將類別Serialize成 JsonStr
                    intent.PutExtra("BannerModel", JsonConvert.SerializeObject(BannerModel));

                    intent.PutExtra("PromoteModel", JsonConvert.SerializeObject(PromoteModel));
                
                    // The detail screen receives three JSON strings under the keys BannerModel,
                    // PromoteModel and OrderDetail, and must deserialize them into matching types.
                    intent.PutExtra("OrderDetail",  JsonConvert.SerializeObject(orderDetailModel));               

                    loadingMV.SetStop();

                    // The indicator is stopped before the detail activity starts, so it is not
                    // still running when the user comes back.
                    intent.SetClass(this, typeof(ActMemberOrderDetail));

                    this.StartActivity(intent);

                }

                else
                {

                    loadingMV.SetStop();

                    FlightTicketFun.ErrorMsg(this);

                }

            }

            catch (Exception)

            {

                loadingMV.SetStop();

                FlightTicketFun.ErrorMsg(this);

            }


        }



        private async void Btn_left_Click(object sender, System.EventArgs e)

        {
            // Showing the title text is what later tells the scroll handler that the recent tab is
            // active.
            layout_mylist_titletext.Visibility = ViewStates.Visible;
            btn_left.SetBackgroundResource(Resource.Drawable.btn_Submit);

            btn_left.SetTextColor(Android.Graphics.Color.White);

            btn_right.SetTextColor(Android.Graphics.Color.ParseColor("#767b7d"));

            btn_right.SetBackgroundResource(Resource.Drawable.btn_Cancel);

            loadingMV.SetStart();

            fromDate_now = DateTime.Now.AddMonths(-3).ToString("yyyyMMdd");

            toDate_now = DateTime.Now.ToString("yyyyMMdd");

            // Page 1 again, so a later scroll fetch continues from page 2 of the new range.
            pages_now = 1;

            try

            {

                // A failed request leaves the previous OrderData in place, so the check below
                // shows whatever list was loaded before, or the notes if none was.
                orderModel.OrderData = await flightOrderRepository.FUNGetTktWebOrderList(account, pages_now, PageCount_now, fromDate_now, toDate_now);
                // Same newest-first sort as in OnCreate, so a row with a malformed orderDate also
                // ends in the catch.
                orderModel.OrderData = orderModel.OrderData.OrderByDescending(p => DateTime.ParseExact(p.orderDate, "yyyy/MM/dd HH:mm", null)).ToList();

            }

            catch (Exception err)

            {

                // On failure the previous OrderData stays assigned, so the check below decides
                // what is shown from it.
                loadingMV.SetStop();

                FlightTicketFun.ErrorMsg(this);

            }



            if (orderModel.OrderData == null || orderModel.OrderData.Count == 0)

            {

                lbl_mylist_notes.Visibility = ViewStates.Visible;

                layout_mylist_notes.Visibility = ViewStates.Visible;

                layout_mylist_list.Visibility = ViewStates.Gone;

            }

            else

            {

                lbl_mylist_notes.Visibility = ViewStates.Gone;

                layout_mylist_notes.Visibility = ViewStates.Gone;

                layout_mylist_list.Visibility = ViewStates.Visible;

                listView_mylist.Adapter = new MemberOrderListAdaptor(this, orderModel);

            }

           



            loadingMV.SetStop();

        }



        private async void Btn_Right_Click(object sender, System.EventArgs e)

        {
            // Hiding the title text marks the history tab as active for the scroll handler.
            layout_mylist_titletext.Visibility = ViewStates.Gone;
            btn_left.SetBackgroundResource(Resource.Drawable.btn_Cancel_Left);

            btn_left.SetTextColor(Android.Graphics.Color.ParseColor("#767b7d"));

            btn_right.SetTextColor(Android.Graphics.Color.White);

            btn_right.SetBackgroundResource(Resource.Drawable.btn_Submit_Right);

            loadingMV.SetStart();

            //用二年回推搜尋，以VBScript為準

            fromDate_history = DateTime.Now.AddYears(-2).ToString("yyyyMMdd");

            // The history range ends on the same yyyyMMdd date the recent range starts from.
            toDate_history = DateTime.Now.AddMonths(-3).ToString("yyyyMMdd");

            pages_history = 1;



            try

            {


                // The history result is kept in the order the server returns it, with no sort
                // applied here.
                orderModel.OrderData = await flightOrderRepository.FUNGetTktWebOrderList(account, pages_history, PageCount_history, fromDate_history, toDate_history);
                

            }

            catch (Exception err)

            {

                // As on the left tab, a failed request leaves the earlier OrderData for the empty
                // check below.
                loadingMV.SetStop();

                FlightTicketFun.ErrorMsg(this);

            }



            if (orderModel.OrderData == null || orderModel.OrderData.Count == 0)

            {

                lbl_mylist_notes.Visibility = ViewStates.Visible;

                layout_mylist_notes.Visibility = ViewStates.Visible;

                layout_mylist_list.Visibility = ViewStates.Gone;

            }

            else

            {

                lbl_mylist_notes.Visibility = ViewStates.Gone;

                layout_mylist_notes.Visibility = ViewStates.Gone;

                layout_mylist_list.Visibility = ViewStates.Visible;

                listView_mylist.Adapter = new MemberOrderListAdaptor(this, orderModel);

            }



            loadingMV.SetStop();

        }



        private void Layout_Web_Click(object sender, System.EventArgs e)
        {
            // Opens the URL held in the Act_MyCll_Layout_Web string resource with ACTION_VIEW,
            // leaving Android to choose the app.
            intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(Resources.GetString(Resource.String.Act_MyCll_Layout_Web)));
            StartActivity(intent);
        }



        protected override void OnDestroy()

        {

            // Dismisses the loading indicator's dialog before base.OnDestroy runs; the null check
            // covers a loadingMV that was never created.
            if (loadingMV != null)

            {

                loadingMV.DismissDialog();

            }



            base.OnDestroy();

        }

    }

}
