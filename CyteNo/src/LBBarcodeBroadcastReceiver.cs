/*
 * Receives broadcast intents whose action matches a configured string resource and hands the
 * string extra stored under that same key to GotBarcode subscribers.
 */
using System;
using Android.App;
using Android.Content;

namespace CyteNo
{
	public class LBBarcodeBroadcastReceiver : BroadcastReceiver
	{
		readonly string _actionString;

		public EventHandler<string> GotBarcode;
		public LBBarcodeBroadcastReceiver()
		{
			_actionString = Application.Context.Resources.GetString(Resource.String.lb_barcode_intent_filter_action);
		}

		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action.Equals(_actionString ?? ""))
			{
				DisplayResult(intent);
			}
		}

		public void DisplayResult(Intent intent)
		{
			// The extra's key is the action string itself, so sender and receiver must use the
			// same resource value.
			var s = intent.GetStringExtra(_actionString);
			GotBarcode?.Invoke(this, s);
		}
	}
}
