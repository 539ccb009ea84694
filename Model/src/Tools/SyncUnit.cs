using System;
using System.Threading.Tasks;

namespace Model.Tools
{

  /// <summary>
  /// Used for storing the functions that trigger data sending to web service. It is more useful for handling the UI (Synced, Pending, Last sync time etc)
  /// </summary>
  public class SyncUnit
	{
		public string Name { get; set; }
		/// <summary>
		/// The bool argument is passed to the action when it runs. A returned null Exception means
		/// success, and a non-null one reports the failure instead of throwing.
		/// </summary>
		public Func<bool, Task<Exception>> ActionToExecute { get; set; }

    /// <summary>
    /// This field specifies if the date validation should be ignored. Default value is false.
    /// </summary>
		public bool IgnoreDate { get; set; }
  }
}
