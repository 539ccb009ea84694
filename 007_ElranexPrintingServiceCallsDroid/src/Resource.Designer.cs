#pragma warning disable 1591

namespace Elranex.Printing.ServiceCalls.Droid {
	
	
	/// <summary>Fields on static class Resource</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
	public partial class Resource
	{
		
		/// <summary>Fields on static class Style</summary>
		public partial class Style
		{
			
			private Style()
			{
			}
		}
		
	}
}
#pragma warning restore 1591
