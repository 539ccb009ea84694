#pragma warning disable 1591

namespace ZebraEMDK {
	
	
	/// <summary>
	///  Fake class that is generated to make easy manual changes possible
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f0e0000
			public static int activity_intent_filter_action = 2130771968;
			
			// aapt resource value: 0x7f0e0001
			public static int datawedge_action_from_6_2 = 2130771969;
			
			// aapt resource value: 0x7f0e0002
			public static int datawedge_extra_create_profile = 2130771970;
			
			// aapt resource value: 0x7f0e0003
			public static int datawedge_extra_profile_name = 2130771971;
			
			// aapt resource value: 0x7f0e0004
			public static int datawedge_extra_set_config = 2130771972;
			
			// aapt resource value: 0x7f0e0005
			public static int datawedge_intent_key_data = 2130771973;
			
			// aapt resource value: 0x7f0e0006
			public static int datawedge_intent_key_label_type = 2130771974;
			
			// aapt resource value: 0x7f0e0007
			public static int datawedge_intent_key_source = 2130771975;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
