/*
 * Adds a parameterless constructor to the partial nested Style class.
 */
namespace CyteNo {
	public partial class Resource {
		public partial class Style
		{
			/// <summary>
			/// Private, so only Style's own code can create instances.
			/// </summary>
			private Style () {}
		}
	}
}
