/*
 * Lets a member send a message about one order. The intent's "OrderCodeList" gives the order
 * number at index 0 and the service ticket code at index 1, and both are shown together as the
 * order label. On send, the text is rejected if blank or longer than 300 characters; otherwise a
 * loading view is shown and the repository posts it with the member's message account. Success
 * shows an alert whose close button leaves the screen, failure shows an error alert, and OnDestroy
 * dismisses the loading dialog if one was created.
 */
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.View;
using Android.Media;
using System.Collections.Generic;
using Android.Animation;
using System;
using Com.BrinoNex.FlightTicket.ViewModels;
using Java.Net;
using Android.Preferences;
using BelneTec.Components.DroidUtil;
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActMemberOrderMsg : BaseActivity
    {
        IList<string> orderCodeList;
        FlightOrderRepository flightOrderRepository;

        TextView txt_member_order_msg_order_no;
        EditText edit_member_order_msg_msg;
        Button btn_member_order_msg_send;

        LoadingMonthView loadingMV;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActMemberOrderMsgView);

            //設定Nav資料
            var NavView = FindViewById<NavigationView>(Resource.Id.included_MemberOrderMsg_titleNav);
            NavView._activity = this;
            NavView._lbl_title_text = this.Resources.GetString(Resource.String.TxtMemberOrderMsgTitle);
            NavView._btn_left_text = this.Resources.GetString(Resource.String.TxtNavBack);
            NavView.SetNavData();
            NavView.SetBtnLeftCustomClick(new EventHandler(delegate
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
                Back();
            }));

            orderCodeList = new List<string>();
            // The list read here replaces the empty one and must hold at least two codes, with the
            // first at least four characters long for Substring(3, 1); for example "ABCD123" and
            // "X9" are shown as "D-X9".
            orderCodeList = Intent.GetStringArrayListExtra("OrderCodeList");

            txt_member_order_msg_order_no = FindViewById<TextView>(Resource.Id.txt_member_order_msg_order_no);
            txt_member_order_msg_order_no.Text = orderCodeList[0].Substring(3, 1) + "-" + orderCodeList[1];

            edit_member_order_msg_msg = FindViewById<EditText>(Resource.Id.edit_member_order_msg_msg);

            btn_member_order_msg_send = FindViewById<Button>(Resource.Id.btn_member_order_msg_send);
            btn_member_order_msg_send.Click += Btn_Member_Order_Msg_Send_Click;
        }

        async void Btn_Member_Order_Msg_Send_Click(object sender, EventArgs e)
        {
            EventHandler<Android.Content.DialogClickEventArgs> DismissAlerthandler = null;

            string msgdata = edit_member_order_msg_msg.Text;
            // Empty text and text of only whitespace are both refused before any request is made.
            if (string.IsNullOrWhiteSpace(msgdata))
            {
                BelneTec.Components.DroidUtil.AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.TxtPopupWarm), Resources.GetString(Resource.String.TxtOrderMSGNullErrorMSg), Resources.GetString(Resource.String.TxtClose));
                return;
            }
            // The limit counts .NET characters, so 300 passes and 301 is refused.
            if (msgdata.Length > 300)
            {
                BelneTec.Components.DroidUtil.AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.TxtPopupWarm), Resources.GetString(Resource.String.TxtOrderMSGLengthErrorMSg), Resources.GetString(Resource.String.TxtClose));
                return;
            }

            // A new loading view is made for each send, and the field keeps the latest one so
            // OnDestroy can dismiss it.
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();
            loadingMV.SetStart();

            string OrderNumber = orderCodeList[0];
            string serviceTicketCode = orderCodeList[1];

            //送出訂單留言
            flightOrderRepository = new FlightOrderRepository();
            // The member account for messages comes from the shared static ThisMemberModel, so a
            // member must be set before sending.
            bool IsSuccess = await flightOrderRepository.FUNsetAddSendMsg(OrderNumber, serviceTicketCode, msgdata, BaseActivity.ThisMemberModel.Account_for_message);

            loadingMV.SetStop();
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            // The keyboard is hidden after the request whether it succeeded or not.
            imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

            if (IsSuccess)
            {

                var ae = new BelneTec.Components.DroidUtil.AlertEmploy(this);
                ae.AlertMegEven(Resources.GetString(Resource.String.TxtOrderMSGSuccessTitleMSg), Resources.GetString(Resource.String.TxtOrderMSGSuccessMsg), Resources.GetString(Resource.String.TxtClose), "");
                
                // Only after the success alert is closed does the screen leave through BackAfterDelay.
                ae.SetAlerBtnLeftCustomClick(DismissAlerthandler ?? (DismissAlerthandler = (xs, xe) =>
                {
                    BackAfterDelay();
                }));
                
            }
            else
            {
                // The failure alert has an empty title and leaves the screen open so the text can
                // be sent again.
                BelneTec.Components.DroidUtil.AlertEmploy.AlertMeg(this, "", Resources.GetString(Resource.String.EC0005), Resources.GetString(Resource.String.TxtClose));
            }
        }

        protected override void OnDestroy()
        {
            // loadingMV is still null if nothing was sent, so it is checked before being
            // dismissed.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }
    }
}
