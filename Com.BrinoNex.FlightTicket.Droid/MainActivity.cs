using Android.App;
using Android.Widget;
using Android.OS;
using Com.BrinoNex.FlightTicket.Droid;


namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "Com.BrinoNex.FlightTicket.Droid")]
    public class MainActivity : Activity
    {
        /// <summary>
        /// This shares the ActivityTest layout, so that layout must contain SelectFlight.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.ActivityTest);

            // Get our button from the layout resource,
            // and attach an event to it
            var button = FindViewById<Button>(Resource.Id.SelectFlight);
          
            // The click does nothing yet, because the button only shows the layout.
            button.Click += async (sender,e) =>
            {
            };


        
        }
    }
}
