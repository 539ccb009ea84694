/*
 * Builds the printer choice for each printing scenario. Init resolves the employee database and
 * print logic and fetches the report catalogue. It then gathers server, Wi-Fi and Bluetooth
 * printers into PrintersAvailable and gives every PrintingPreferenceKey a default entry in
 * UserPreferredPrintersDict. Rows stored in the PreferredPrinter table are laid over those
 * defaults, and the dialog preference list is reset. The getters map a stored preference to a
 * printer or to its position in PrintersAvailable, and SavePreferredPrinter writes a chosen
 * position back to the table. Init must finish before the getters or saving are used, because they
 * read the list and dictionary it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Tools;
using Model.Print;
using Model.Tools;
using Model.Types;
using Model.ViewModels;
using RalmeRex.Printers.BusinessLogic;
using XF.QuickCount.Databases;
using XF.QuickCount.Model.DataModels;
using Shell.PCL.Components;

namespace XF.QuickCount.BusinessLogic
{
    public class PrintingPreferencesBusinessLogic
    {
        /// <summary>
        /// Both fields are set only inside Init and stay null until it runs, so loading stored
        /// preferences and saving depend on it.
        /// </summary>
        private EmployeeDb _db;
        private PrintBusinessLogic _printVm;

        public List<PrinterObject> PrintersAvailable { get; set; }
        /// <summary>
        /// Holds at most one entry per scenario key; LoadDefault fills it with Add, which throws on
        /// a key already present.
        /// </summary>
        public Dictionary<PrintingPreferenceKey, PreferredPrinter> UserPreferredPrintersDict { get; set; }

        public PrintingPreferencesBusinessLogic()
        {
            UserPreferredPrintersDict = new Dictionary<PrintingPreferenceKey, PreferredPrinter>();
        }

		#region Init

		public Task<Exception> InitializationTask { get; private set; }

		/// <summary>
		/// Stores the Init task without awaiting it and returns null at once; callers await
		/// InitializationTask to get the real result.
		/// </summary>
		public async Task<Exception> StartInitializationTask(bool ignoreDate)
		{
			InitializationTask = Init(ignoreDate);
			return null;
		}

		public async Task<Exception> Init(bool ignoreDate)
        {
	        try
	        {
		        _db = ComponentsContainer.Context.Resolve<EmployeeDb>();
		        _printVm = ComponentsContainer.Context.Resolve<PrintBusinessLogic>();
		        await _printVm.GetReports(); // the server's report catalogue, which the label prints look up
		        var exceptions = new List<Exception>();

		        // Order matters: LoadDefault reads PrintersAvailable, so printers load first, and
		        // stored preferences load after the defaults so they overwrite them key by key.
		        // The dialog list's returned exception is not collected.
		        var exc1 = await LoadAvailablePrinters();
		        var exc2 = await LoadDefault();
		        var exc3 = await LoadUserPreferredPrinters();
		        LoadPrinterSettingsDialogsList();
			    if (exc1 != null)
				    exceptions.Add(exc1);
			    if (exc2 != null)
				    exceptions.Add(exc2);
			    if (exc3 != null)
				    exceptions.Add(exc3);

			    // For example, if both the default and the stored loads fail, the result is an
			    // AggregateException holding two inner exceptions; it is null when none fail.
			    var result = exceptions?.Count > 0 ? new AggregateException(exceptions) : null;
		        return result;
	        }
	        catch (Exception exc)
	        {
		        Solrifen.Log(exc.Message, exc);
		        return exc;
	        }
		}

        private async Task<Exception> LoadDefault()
        {
	        // Any existing entry, for example from an earlier Init, skips the defaults entirely,
	        // so Add never meets a duplicate key.
	        if (UserPreferredPrintersDict?.Count() > 0) return null;
	        try
	        {
		        var setVM = ComponentsContainer.Context.Resolve<SettingsViewModel>();
				var defPrinter = await setVM.GetSettingsAsync(SettingsKey.DefaultPrinter);
				var defTicketPrinter = await setVM.GetSettingsAsync(SettingsKey.DefaultTicketPrinter);
				PrinterObject printer = null;
				// The default printer is matched by exact, case-sensitive name against the loaded
				// printers.
				if (defPrinter != null && !defPrinter.PrefValue.IsNullOrWhiteSpace())
					printer = PrintersAvailable?
						.FirstOrDefault(p => p.Name?.Equals(defPrinter.PrefValue) ?? false);

				// For each scenario: with no printers the entry is null, with no name match it is
				// the first available printer, otherwise it is the default printer. For printers
				// [A, B], a setting of "B" maps every key to B, while "C" maps every key to A.
				var printingPreferenceKeyValues = Enum.GetValues(typeof(PrintingPreferenceKey));
				foreach (PrintingPreferenceKey printPrefKey in printingPreferenceKeyValues)
		        {
			        if (PrintersAvailable == null || PrintersAvailable.Count <= 0)
			        {
				        UserPreferredPrintersDict.Add(printPrefKey, null);
						continue;
			        }
			        if (printer == null)
			        {
				        var printerAvail = PrintersAvailable.FirstOrDefault();
				        UserPreferredPrintersDict.Add(printPrefKey, new PreferredPrinter
				        {
					        PrinterId = printerAvail.Id,
					        PrinterName = printerAvail.Name,
					        PrinterType = printerAvail.PrinterType,
					        PrintingUserScenario = printPrefKey
				        });
						continue;
			        }

			        UserPreferredPrintersDict.Add(printPrefKey, new PreferredPrinter
			        {
				        PrinterId = printer.Id,
				        PrinterName = printer.Name,
				        PrinterType = printer.PrinterType,
				        PrintingUserScenario = printPrefKey
			        });
		        }

		        return null;
	        }
	        catch (Exception exc)
	        {
		        Solrifen.Log(exc.Message, exc);
		        return exc;
	        }
		}
        
        private async Task<Exception> LoadUserPreferredPrinters()
        {
	        try
	        {
		        // Reads all stored rows off the calling thread. Each row replaces the entry for
		        // its scenario through the indexer, so the last row for a scenario wins instead of
		        // throwing.
		        var allUserPreferredPrinters = await Task.Run(() => _db.GetConnection().Table<PreferredPrinter>()?.ToList());
		        foreach (var pp in allUserPreferredPrinters)
		        {
					UserPreferredPrintersDict[pp.PrintingUserScenario] = pp;
				}
				return null;
	        }
	        catch (Exception exc)
	        {
		        Solrifen.Log(exc.Message, exc);
		        return exc;
	        }
        }

		/// <summary>
		/// Each source has its own try block, so one failing source does not stop the others.
		/// Whatever _printVm.Printers holds after each call is appended in server, Wi-Fi, Bluetooth
		/// order, and that order fixes the indexes the stepper methods use.
		/// </summary>
		private async Task<Exception> LoadAvailablePrinters()
        {
	        var plist = new List<PrinterObject>();
			try
			{
				await _printVm.GetServerPrinters();
				if (_printVm.Printers?.Count > 0)
				{
					plist.AddRange(_printVm.Printers);
				}
			}
			catch (Exception exception)
			{
				Solrifen.Log(exception.Message, exception);
			}

			try
			{
				await _printVm.GetWifiPrinters();
				if (_printVm.Printers?.Count > 0)
				{
					plist.AddRange(_printVm.Printers);
				}
			}
			catch (Exception exception)
			{
				Solrifen.Log(exception.Message, exception);
			}

			try
			{
				await _printVm.GetBluetoothPrinters();
				if (_printVm.Printers?.Count > 0)
				{
					plist.AddRange(_printVm.Printers);
				}
			}
			catch (Exception exception)
			{
				Solrifen.Log(exception.Message, exception);
			}

		    // Always returns null; failures are only logged, leaving a possibly empty list.
		    PrintersAvailable = plist;
			return null;
		}

	    /// <summary>
	    /// Replaces the dialogs list with one hidden entry per PrintingDialogsPreferences value,
	    /// named after the enum member; an error is returned but not logged.
	    /// </summary>
	    public Exception LoadPrinterSettingsDialogsList()
	    {
		    try
		    {
			    PrintingDialogsPreferencesBusinessLogic printingDialogsPreferencesBusinessLogic =
				    ComponentsContainer.Context.Resolve<PrintingDialogsPreferencesBusinessLogic>();

			    printingDialogsPreferencesBusinessLogic.Preferences = new List<PrintingDialogPref>();

			    var dialogPreferenceValues = Enum.GetValues(typeof(PrintingDialogsPreferences));
			    foreach (var dialogPreference in dialogPreferenceValues)
			    {
				    printingDialogsPreferencesBusinessLogic.Preferences.Add(
					    new PrintingDialogPref { Name = dialogPreference.ToString(), Show = false });
			    }
			    return null;
		    }
		    catch (Exception exception)
		    {
			    return exception;
		    }
	    }

		#endregion

		#region GetMethods

		public PrinterObject GetPreferredPrinterFromPreference(PrintingPreferenceKey currentPrintingPreferenceKey)
	    {
		    // The dictionary indexer throws KeyNotFoundException for a missing key. The result is
		    // null when the stored printer id is not among the available printers.
		    var userPrintingPreference = UserPreferredPrintersDict?[currentPrintingPreferenceKey];
		    return PrintersAvailable?.FirstOrDefault(a => a.Id.Equals(userPrintingPreference.PrinterId));
	    }

	    public int GetPreferredPrinterFromPreferenceIndex(PrintingPreferenceKey currentPrintingPreferenceKey)
	    {
		    var userPrintingPreference = UserPreferredPrintersDict?[currentPrintingPreferenceKey];
		    // FindIndex returns -1 for a printer no longer listed, and a null list gives 0, so
		    // both cases select the first position.
		    var printerStepperValue = PrintersAvailable?.FindIndex(a => a.Id?.Equals(userPrintingPreference.PrinterId) ?? false) ?? 0;
		    if (printerStepperValue == -1) return 0;
		    return printerStepperValue;
		}

	    #endregion

	    #region SaveMethods

	    /// <summary>
	    /// printerStepperValue is a position in PrintersAvailable, as returned by
	    /// GetPreferredPrinterFromPreferenceIndex; an out-of-range value throws, and the exception
	    /// is logged and rethrown. The dictionary entry is changed in place before it is stored.
	    /// </summary>
	    public async Task SavePreferredPrinter(PrintingPreferenceKey currentPrintingPreferenceKey, int printerStepperValue)
	    {
			try
			{
				var userPreferredPrinter = UserPreferredPrintersDict?[currentPrintingPreferenceKey];
				var pprinter = PrintersAvailable?[printerStepperValue];
				userPreferredPrinter.PrinterId = pprinter.Id;
				userPreferredPrinter.PrinterName = pprinter.Name;
				userPreferredPrinter.PrinterType = pprinter.PrinterType;
				userPreferredPrinter.Extra = string.Empty;

				// Update reports the affected row count; zero means no stored row exists for this
				// preference yet, so it is inserted instead.
				var updatedRows = await Task.Run<int>(() => _db.GetConnection().Update(userPreferredPrinter));
				if (updatedRows <= 0)
				{
					await Task.Run<int>(() => _db.GetConnection().Insert(userPreferredPrinter));
				}
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				throw exc;
			}
		}

	    #endregion
    }
}
