#pragma warning disable 1591

namespace BelneTec.Components.MonoDroid.CalendarControllers {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f050000
			public static int calendar_background = 2131034112;
			
			// aapt resource value: 0x7f050011
			public static int calendar_border = 2131034129;
			
			// aapt resource value: 0x7f050012
			public static int calendar_button_text = 2131034130;
			
			// aapt resource value: 0x7f050009
			public static int calendar_check_in_date_bg = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public static int calendar_check_in_date_text = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public static int calendar_check_out_date_bg = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public static int calendar_check_out_date_text = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public static int calendar_duration_bg = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public static int calendar_duration_text = 2131034126;
			
			// aapt resource value: 0x7f050001
			public static int calendar_header_bg = 2131034113;
			
			// aapt resource value: 0x7f050002
			public static int calendar_header_text = 2131034114;
			
			// aapt resource value: 0x7f05000f
			public static int calendar_today_bg = 2131034127;
			
			// aapt resource value: 0x7f050010
			public static int calendar_today_text = 2131034128;
			
			// aapt resource value: 0x7f050007
			public static int calendar_valid_date_bg = 2131034119;
			
			// aapt resource value: 0x7f050008
			public static int calendar_valid_date_text = 2131034120;
			
			// aapt resource value: 0x7f050003
			public static int calendar_weekday_bg = 2131034115;
			
			// aapt resource value: 0x7f050004
			public static int calendar_weekday_text = 2131034116;
			
			// aapt resource value: 0x7f050005
			public static int calendat_invalid_date_bg = 2131034117;
			
			// aapt resource value: 0x7f050006
			public static int calendat_invalid_date_text = 2131034118;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f060001
			public static int calendar_cell_height = 2131099649;
			
			// aapt resource value: 0x7f060000
			public static int calendar_cell_width = 2131099648;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int calendar_date = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int calendar_date_bl = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int calendar_date_bottom = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int calendar_date_red = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int calendar_date_top = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int date_none = 2130837509;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f070004
			public static int Frame = 2131165188;
			
			// aapt resource value: 0x7f07000c
			public static int FriDayLayout = 2131165196;
			
			// aapt resource value: 0x7f070008
			public static int MondayDayLayout = 2131165192;
			
			// aapt resource value: 0x7f07000d
			public static int SaturDayLayout = 2131165197;
			
			// aapt resource value: 0x7f070003
			public static int SundayDayLayout = 2131165187;
			
			// aapt resource value: 0x7f07000b
			public static int ThursDayLayout = 2131165195;
			
			// aapt resource value: 0x7f070009
			public static int TuesDayLayout = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public static int WednesDayLayout = 2131165194;
			
			// aapt resource value: 0x7f070001
			public static int cellLayout = 2131165185;
			
			// aapt resource value: 0x7f070002
			public static int cellTextView = 2131165186;
			
			// aapt resource value: 0x7f070000
			public static int gridCanlendar = 2131165184;
			
			// aapt resource value: 0x7f070011
			public static int linearLayout1 = 2131165201;
			
			// aapt resource value: 0x7f070007
			public static int spliter = 2131165191;
			
			// aapt resource value: 0x7f07000f
			public static int txtCalendarHeader = 2131165199;
			
			// aapt resource value: 0x7f070005
			public static int txtDay = 2131165189;
			
			// aapt resource value: 0x7f070017
			public static int txtFriday = 2131165207;
			
			// aapt resource value: 0x7f070013
			public static int txtMonday = 2131165203;
			
			// aapt resource value: 0x7f070018
			public static int txtSaturday = 2131165208;
			
			// aapt resource value: 0x7f070006
			public static int txtSubTitle = 2131165190;
			
			// aapt resource value: 0x7f070012
			public static int txtSunday = 2131165202;
			
			// aapt resource value: 0x7f070016
			public static int txtThursday = 2131165206;
			
			// aapt resource value: 0x7f070014
			public static int txtTuesday = 2131165204;
			
			// aapt resource value: 0x7f070015
			public static int txtWednesday = 2131165205;
			
			// aapt resource value: 0x7f07000e
			public static int view1 = 2131165198;
			
			// aapt resource value: 0x7f070010
			public static int viewSpliter = 2131165200;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public static int uc_calendar = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int uc_calendarday = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int uc_calendarheader = 2130903042;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040001
			public static int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040000
			public static int Hello = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
