/*
 * Shows the ActivityTest layout, finds the member-number text view and the SelectFlight button,
 * and creates a new LionMemberRepository on each button click.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
namespace Com.BrinoNex.FlightTicket.Droid
{

    [Activity(Label = "Com.BrinoNex.FlightTicket.Droid")]
    public class TestActivity: Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Runs the base Activity setup before the layout is set and the views are looked up.
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.ActivityTest);


            var memberNumber= FindViewById<TextView>(Resource.Id.txtLionMemberNumber);
            var btn = FindViewById<Button>(Resource.Id.SelectFlight);
            btn.Click += async (sender,e) =>
            {
                var repository = new ViewModels.LionMemberRepository();
            };

        }
    }
}
