/*
 * Drives label and report printing. Report definitions are fetched from a print service and cached
 * in a local database and in memory. Printers are found over the network, over Bluetooth or from
 * the server. Each public Print*Report method raises PrintingStarted and fills named parameters on
 * a cached report. It then sends the report either to a given printer or to the default printer
 * that SaveDefaultPrinter stored in settings. Server printers receive the report itself, while for
 * Zebra printers the server first renders it to PNG bytes. Scans replace the shared printer list
 * and announce it through PrintersChanged, and IsBusy marks long operations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Autofac;

using Model;
using Model.Databases;
using Model.Print;
using Model.Tools;
using Model.Types;
using Model.ViewModels;
using Shell.PCL.Components;
using PortableTools.Interfaces;
using SOLRIFEN;
using Elranex.Printing.ServiceCalls;
using Elranex.Printing.ServiceCalls.Interface;

using LinkOS.Plugin;
using LinkOS.Plugin.Abstractions;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Tools;

namespace RalmeRex.Printers.BusinessLogic
{
    public partial class PrintBusinessLogic : IPrintViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Resolved from the component container when the object is created, before the constructor
        /// body runs. All default-printer settings are read and written through it.
        /// </summary>
        SettingsViewModel _setVM = ComponentsContainer.Context.Resolve<SettingsViewModel>();
        /// <summary>
        /// Local database holding ReportInfo rows and their ParmInfo rows. Every access goes
        /// through GetConnection inside Task.Run.
        /// </summary>
        PrivateDB _privDB = ComponentsContainer.Context.Resolve<PrivateDB>();

        /// <summary>
        /// Stays null when the constructor cannot resolve the service. Calls on it then throw a
        /// NullReferenceException, which either lands in a caller's catch block or propagates.
        /// </summary>
        protected IWcfPrintService _prntServ;
        private readonly IPrintersUtil _printersUtil;

        /// <summary>
        /// Read by IsValid, Errors and Error in the other part of the class.
        /// </summary>
        private readonly List<string> errors = new List<string>();
        private bool _isBusy;
        /// <summary>
        /// Step log for the default-printer print path. It is created when that path starts and set
        /// to null once it has been logged.
        /// </summary>
        private StringBuilder _sb;
        private Stopwatch _glWatch;
        /// <summary>
        /// In-memory report cache. SaveReports and LoadReports replace it, and each Get*Report
        /// method loads it from the database when it is empty.
        /// </summary>
        private List<ReportInfo> _reports = new List<ReportInfo>();
        /// <summary>
        /// Result of the latest printer scan. Every scan assigns a fresh list instead of clearing
        /// this one.
        /// </summary>
        private List<PrinterObject> _printers = new List<PrinterObject>();

        #region GetReports

        /// <summary>
        /// A failure to reach the print service does not stop construction. The error is logged as
        /// a warning, and the object can still be used for settings and for Bluetooth and network
        /// scans.
        /// </summary>
        public PrintBusinessLogic(IPrintersUtil printersUtil)
        {
            try
            {
                var wcf = ComponentsContainer.Context.Resolve<WcfPrintingClient>();
                _prntServ = wcf.GetPrintService();
            }
            catch (Exception ex)
            {
                // Logging is skipped when Solrifen is not initialized yet at construction time.
                if (Solrifen.IsInitialized)
                    Solrifen.Log("Print Service initialization failed!".Translated(), ex, default(TimeSpan), DeviceLogLevel.Warning);
            }

            _printersUtil = printersUtil;
        }

        /// <summary>
        /// Replaces the stored report set with the server's: it deletes the old rows, saves the new
        /// ones, then raises GotReports. Returns true on success and false after logging any
        /// failure. IsBusy is cleared on both paths.
        /// </summary>
        public async Task<bool> GetReports()
        {
            this.IsBusy = true;
            try
            {
                var res = _prntServ.GetReports();
                //Delete all the old reports
                try
                {
                    // A failed delete is ignored so that the fresh reports are still saved. Old
                    // rows may then remain beside them.
                    await DeleteOldReports();
                }
                catch (Exception) { }

                // ToList gives SaveReports its own list, which it filters and then keeps as the
                // cache.
                await SaveReports(res.ToList());
                GotReports?.Invoke("Got reports", true);
                this.IsBusy = false;
                return true;
            }
            catch (Exception ex)
            {
                // Notifies bindings even though _reports is unchanged, so views re-read whatever
                // reports were cached before.
                OnPropertyChanged(nameof(this.Reports));
                GotReports?.Invoke("Failed to get reports",false);
                Solrifen.Log("Getting list of reports from the server timed out", ex);
                this.IsBusy = false;
                return false;
            }
        }

        /// <summary>
        /// Drops reports whose Name is null or whitespace and writes each remaining report followed
        /// by its parameters. Finally it makes the list the in-memory cache and notifies "Reports".
        /// </summary>
        async Task SaveReports(List<ReportInfo> reports)
        {
            reports?.RemoveAll(rep => rep.Name.IsNullOrWhiteSpace());
            foreach (var newRep in reports)
            {
                await Task.Run(() => _privDB.GetConnection().Insert(newRep));

                if (newRep.Parameters != null && newRep.Parameters.Count > 0)
                {
                    var listParms = newRep.Parameters.ToList();
                    // Each parameter is stamped with newRep.Id, read after the report's insert.
                    // LoadReports later finds these rows by matching ReportId.
                    listParms.ForEach(i => i.ReportId = newRep.Id);
                    await Task.Run(() => _privDB.GetConnection().InsertAll(listParms, true));
                }
            }
            _reports = reports;
            OnPropertyChanged("Reports");
        }

        /// <summary>
        /// Removes every stored report and its parameters one Id at a time. Each statement runs on
        /// a background task, with the Id passed as a bound parameter.
        /// </summary>
        private async Task DeleteOldReports()
        {
            var oldReports = await Task.Run(() => _privDB.GetConnection().Table<ReportInfo>().ToList());
            foreach (var old in oldReports)
            {
                await Task.Run(() => _privDB.GetConnection().Execute(@"delete from ReportInfo where Id == ?", old.Id));
                await Task.Run(() => _privDB.GetConnection().Execute(@"delete from ParmInfo where ReportId == ?", old.Id));
            }
        }

        /// <summary>
        /// Returns the live cached list, not a copy.
        /// </summary>
        public List<ReportInfo> Reports
        {
            get { return _reports; }
        }

        /// <summary>
        /// Stores the chosen printer as the default for the default-printer print path. It writes
        /// the type, the name and a RemotePrinter flag of false, then the IP and port for a network
        /// printer or the serial for a Bluetooth one. Keys for the other kind are not written, so
        /// they keep their earlier values.
        /// </summary>
        public async Task SaveDefaultPrinter(PrinterObject printer)
        {
            Preference prefName = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinter, PrefValue = printer.Name };
            Preference prefRemote = new Preference { PrefType = PrefType.Bool, PrefName = SettingsKey.RemotePrinter, PrefValue = false.ToString() };
            // The type is stored as the enum's name, which PrintByteArrayReport compares against
            // LocalPrinterType.ToString().
            Preference prefPrinterType = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterType, PrefValue = printer.PrinterType.ToString() };

            await _setVM.SetSetting(prefPrinterType);
            await _setVM.SetSetting(prefName);
            await _setVM.SetSetting(prefRemote);

            if (printer is NetworkPrinterObject)
            {
                Preference prefIp = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterIp, PrefValue = (printer as NetworkPrinterObject).IpAdress };
                Preference prefPort = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterPort, PrefValue = (printer as NetworkPrinterObject).Port.ToString() };

                await _setVM.SetSetting(prefIp);
                await _setVM.SetSetting(prefPort);
            }
            else if (printer is BluetoothPrinterObject)
            {
                Preference prefSerial = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterSerial, PrefValue = (printer as BluetoothPrinterObject).SerialNo };

                await _setVM.SetSetting(prefSerial);
            }
        }

        /// <summary>
        /// Blanks all six default-printer settings. Afterwards the default print path throws "No
        /// default printer set" because the stored type is empty.
        /// </summary>
        public async Task RemoveDefaultPrinter()
        {
            Preference prefName = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinter, PrefValue = string.Empty };
            Preference prefRemote = new Preference { PrefType = PrefType.Bool, PrefName = SettingsKey.RemotePrinter, PrefValue = false.ToString() };
            Preference prefPrinterType = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterType, PrefValue = string.Empty };
            Preference prefIp = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterIp, PrefValue = string.Empty };
            Preference prefPort = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterPort, PrefValue = string.Empty };
            Preference prefSerial = new Preference { PrefType = PrefType.String, PrefName = SettingsKey.DefaultPrinterSerial, PrefValue = string.Empty };

            await _setVM.SetSetting(prefPrinterType);
            await _setVM.SetSetting(prefName);
            await _setVM.SetSetting(prefRemote);
            await _setVM.SetSetting(prefIp);
            await _setVM.SetSetting(prefPort);
            await _setVM.SetSetting(prefSerial);
        }

        /// <summary>
        /// Clears the printer list and starts Zebra network discovery. Found printers are added by
        /// DiscoveryHandler_OnFoundPrinter and announced by DiscoveryHandler_OnDiscoveryFinished,
        /// not here.
        /// </summary>
        public async Task GetWifiPrinters()
        {
            _printers = new List<PrinterObject>();
            var watch = Stopwatch.StartNew();

            this.IsBusy = true;
            this.StartZebraWifiDiscovery();

            this.IsBusy = false;
        }

        /// <summary>
        /// Replaces the printer list with the Bluetooth printers that the utility reports. A scan
        /// failure is logged and leaves the list empty. PrintersChanged is raised in both cases
        /// before IsBusy is cleared.
        /// </summary>
        public async Task GetBluetoothPrinters()
        {
            _printers = new List<PrinterObject>();
            var watch = Stopwatch.StartNew();

            this.IsBusy = true;
            try
            {
                var btPrinters = _printersUtil.ScanForBluetoothPrinters();

                _printers.AddRange(btPrinters);
            }
            catch(Exception ex)
            {
                Solrifen.Log("Failed to discover BlueTooth Zebra printers", ex, watch.Elapsed, DeviceLogLevel.Error, nameof(this.GetBluetoothPrinters));
            }

            PrintersChanged?.Invoke(this, EventArgs.Empty);
            this.IsBusy = false;
        }

        /// <summary>
        /// Wires the three discovery callbacks to a handler instance from the factory and passes
        /// that handler to the network discoverer. Errors while starting are logged with the
        /// elapsed time under the name GetWifiPrinters.
        /// </summary>
        private void StartZebraWifiDiscovery()
        {
            var watch = Stopwatch.StartNew();
            try
            {
                IDiscoveryEventHandler discEvent = DiscoveryHandlerFactory.Current.GetInstance();
                discEvent.OnFoundPrinter += new FoundPrinterHandler(DiscoveryHandler_OnFoundPrinter);
                discEvent.OnDiscoveryError += new DiscoveryErrorHandler(DiscoveryHandler_OnDiscoveryError);
                discEvent.OnDiscoveryFinished += new DiscoveryFinishedHandler(DiscoveryHandler_OnDiscoveryFinished);

                NetworkDiscoverer.Current.FindPrinters(discEvent);
            }
            catch (Exception ex)
            {
                Solrifen.Log("Failed to discover online Zebra printers", ex, watch.Elapsed, DeviceLogLevel.Error, nameof(this.GetWifiPrinters));
            }
            finally
            {
                watch.Stop();
            }
        }

        /// <summary>
        /// Announces the printers gathered by DiscoveryHandler_OnFoundPrinter during this
        /// discovery.
        /// </summary>
        private void DiscoveryHandler_OnDiscoveryFinished(object sender)
        {
            PrintersChanged?.Invoke(this, EventArgs.Empty);
        }

        private void DiscoveryHandler_OnDiscoveryError(object sender, string message)
        {
        }

        /// <summary>
        /// Adds one network printer per address, ignoring a null result or an address already in
        /// the list. The address serves as name, IP and Id, and the type ZebraW routes printing to
        /// the TCP path.
        /// </summary>
        private void DiscoveryHandler_OnFoundPrinter(object sender, IDiscoveredPrinter printer)
        {
            if (printer == null) return;

            if (_printers.Any(p => p.Id == printer.Address)) return;

            _printers.Add(new NetworkPrinterObject { Name = printer.Address, IpAdress = printer.Address, Id = printer.Address, PrinterType = LocalPrinterType.ZebraW });
        }

        /// <summary>
        /// Asks the print service for printer names and wraps each one as a server printer whose
        /// Name and Id are both that name. Failures are logged, and PrintersChanged and the IsBusy
        /// reset follow either way.
        /// </summary>
        public async Task GetServerPrinters()
        {
            _printers = new List<PrinterObject>();
            var watch = Stopwatch.StartNew();

            this.IsBusy = true;
            try
            {
                var srvprinters = _prntServ.GetPrinters();
                _printers.AddRange(srvprinters.Select(i => new ServerPrinterObject
                {
                    Name = i,
                    PrinterType = LocalPrinterType.ElranexServer,
                    Id = i
                }).ToList());
            }
            catch (Exception ex)
            {
                Solrifen.Log("Failed to discover ElranexServer printers", ex, watch.Elapsed, DeviceLogLevel.Error, nameof(this.GetServerPrinters));
            }

            PrintersChanged?.Invoke(this, EventArgs.Empty);
            this.IsBusy = false;
        }
        #endregion

        #region IPrintViewModel

        /// <summary>
        /// Each of these message events carries a text and a success flag, for example
        /// GotReports("Got reports", true).
        /// </summary>
        public event SyncMessageExt PrintingStarted;
        public event SyncMessageExt PrintingFinished;
        public event SyncMessageExt PrintDataSent;
        public event SyncMessageExt GotReports;
        public event SyncMessageExt GotRemotePrinters;
        public event EventHandler PrintersChanged;

        /// <summary>
        /// Same list instance that the scans fill. After a new scan, callers must read the property
        /// again to get the replacement.
        /// </summary>
        public List<PrinterObject> Printers
        {
            get { return _printers; }
        }

        public string Identifier { get; set; }

       
        #endregion

        /// <summary>
        /// Rebuilds the cache from the local database: first all reports, then for each one the
        /// parameters whose ReportId matches its Id. Unlike SaveReports, it raises no property
        /// change.
        /// </summary>
        private async Task LoadReports()
        {
            var reps = await Task.Run(() => _privDB.GetConnection().Table<ReportInfo>().ToList());
            foreach (var rep in reps)
            {
                var parms = await Task.Run(() => _privDB.GetConnection().Table<ParmInfo>().Where(i => i.ReportId == rep.Id).ToList());
                rep.Parameters = parms;
            }
            _reports = reps;
        }



        /// <summary>
        /// Raises PrintingStarted and fills the "barcode" parameter. It then prints to the given
        /// printer or, when none is passed, to the stored default printer.
        /// </summary>
        public async Task PrintBarcodeReport(string barcode, string reportKey, int copies, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...", true);
            var rep = await GetBarcodeReport(barcode, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }

        /// <summary>
        /// Same flow as PrintBarcodeReport, with an additional RecId value that is set only if the
        /// report has that parameter.
        /// </summary>
        public async Task PrintBarcodeReceivingReport(string barcode, string recId, string reportKey, int copies, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...", true);
            var rep = await GetBarcodeReceivingReport(barcode, recId, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }

        /// <summary>
        /// Prints to an explicit printer, chosen by its PrinterType. For server printers the report
        /// itself is sent and the sent and finished events fire straight away. For Zebra printers,
        /// PNG bytes are first fetched from GetReceiptData.
        /// </summary>
        private async Task PrintByteArrayReport(int copies, ReportInfo rep, PrinterObject printer, bool last = true)
        {
            var type = printer.PrinterType;
            switch (type)
            {
                case LocalPrinterType.ElranexServer:
                    _prntServ.ExecuteReportToPrinter(printer.Name, rep, copies);
                    PrintDataSent?.Invoke("", true);
                    PrintingFinished?.Invoke("", true);
                    break;
                case LocalPrinterType.ZebraW:
                    var data = await this.GetReceiptData(rep);
                    await ZebraTcpPrintImage(data, copies, last);
                    break;
                case LocalPrinterType.ZebraB:
                    var dataB = await this.GetReceiptData(rep);
                    // The as-cast gives null for any other printer class, and ZebraBTPrintImage
                    // then falls back to the default serial setting.
                    await ZebraBTPrintImage(dataB, copies, last, printer as BluetoothPrinterObject);
                    break;
                case LocalPrinterType.Epson:
                    var dataE = await this.GetReceiptData(rep);
                    break;
            }
        }

        /// <summary>
        /// Prints to the default printer stored in settings and records numbered, timed steps in
        /// _sb. A missing or blank stored type throws before anything is sent.
        /// </summary>
        private async Task PrintByteArrayReport(int copies, ReportInfo rep, bool last = true)
        {
            _sb = new StringBuilder();
            _glWatch = Stopwatch.StartNew();
            _sb.AppendLine("1. Starting to print. Time: " + _glWatch.Elapsed.ToString());

            var pType = await _setVM.GetSettingsAsync(SettingsKey.DefaultPrinterType);
            if (pType == null || pType.PrefValue.IsNullOrWhiteSpace())
                throw new Exception("No default printer set".Translated());

            _sb.AppendLine("2. Got printer type. Time: " + _glWatch.Elapsed.ToString());
            // Settings hold the type as text, so it is matched against the enum's ToString(), e.g.
            // "ElranexServer".
            if (pType.PrefValue == LocalPrinterType.ElranexServer.ToString())
            {
                var defaultPrinter = await _setVM.GetSettingsAsync(SettingsKey.DefaultPrinter);
                if (defaultPrinter == null || defaultPrinter.PrefValue.IsNullOrWhiteSpace())
                    throw new Exception("No Server printer name set".Translated());

                _sb.AppendLine("3. Executing as server print. Time: " + _glWatch.Elapsed.ToString());
                // The server handles the report itself here, so no image data is fetched on this
                // path.
                _prntServ.ExecuteReportToPrinter(defaultPrinter.PrefValue, rep, copies);
                PrintDataSent?.Invoke("", true);
                PrintingFinished?.Invoke(string.Empty, true);

                _sb.AppendLine("4. Done. Time: " + _glWatch.Elapsed.ToString());
                _glWatch.Stop();
                return;
            }
            _sb.AppendLine("3. Calling server to get data. Time: " + _glWatch.Elapsed.ToString());
            // Only non-server types reach this point, and the report is rendered to PNG on the
            // server first.
            var data = await this.GetReceiptData(rep);
            _sb.AppendLine("4. Got data from server. Time: " + _glWatch.Elapsed.ToString());
            var watch = Stopwatch.StartNew();

            _sb.AppendLine($"5. Need to pring {copies} copies. Time: {_glWatch.Elapsed.ToString()}");
            if (pType.PrefValue == LocalPrinterType.ZebraW.ToString())
            {
                _sb.AppendLine("7. We are connected to zebra printer using network. Time: " + _glWatch.Elapsed.ToString());

                await ZebraTcpPrintImage(data, copies, last);
            }
            else if (pType.PrefValue == LocalPrinterType.ZebraB.ToString())
            {
                _sb.AppendLine("7. We are conected to zebra printer using bluetooth. Time: " + _glWatch.Elapsed.ToString());
                // No printer object is passed, so ZebraBTPrintImage reads the serial from the
                // DefaultPrinterSerial setting.
                await ZebraBTPrintImage(data, copies, last);
            }
            _glWatch.Stop();
            _sb.AppendLine("Print Finished. Time: " + _glWatch.Elapsed.ToString());
            // The whole step log is written as one entry with the total elapsed time, after which
            // _sb is released.
            Solrifen.Log("Print finished", _sb.ToString(), _glWatch.Elapsed);
            _sb = null;
            watch.Stop();
        }



        #region Barcode Prints
        /// <summary>
        /// Finds the cached report whose Name equals reportKey exactly, case-sensitively, and sets
        /// its "barcode" parameter, which is matched ignoring case. The returned object is the
        /// cached instance, so the value stays on it for later calls until overwritten.
        /// </summary>
        private async Task<ReportInfo> GetBarcodeReport(string barcode, string reportKey)
        {
            // Loads from the local database only when the cache is empty. Reports that change on
            // the server are picked up only after GetReports replaces the cache.
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if(_reports == null)
                throw new Exception("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            // Each missing piece throws its own translated message, so a wrong report key can be
            // told apart from a report that lacks the parameter.
            if(rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if(rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            var parm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("barcode", StringComparison.CurrentCultureIgnoreCase));
            if(parm == null)
                throw new ArgumentNullException("Paramenter 'barcode' is not found on the selected report".Translated());

            parm.Value = barcode;
            return rep;
        }

        /// <summary>
        /// Builds on GetBarcodeReport, so a missing barcode parameter still throws. RecId is
        /// optional and is set only when the report has it.
        /// </summary>
        private async Task<ReportInfo> GetBarcodeReceivingReport(string barcode, string recId, string reportKey)
        {
            var rep = await GetBarcodeReport(barcode, reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            var parm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("RecId", StringComparison.CurrentCultureIgnoreCase));
            if (parm != null)
                parm.Value = recId;

            return rep;
        }

        #endregion



        #region Item Prints
        /// <summary>
        /// Works like the other print entry points but passes the caller's last flag to either
        /// print path. A batch can therefore hold back PrintingFinished until its final label.
        /// </summary>
        public async Task PrintItemReport(string itemId, string colourId, string sizeId, string configId, string reportKey, int copies, bool last = true, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...", true);
            var rep = await GetItemReport(itemId, colourId, sizeId, configId, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, last);
            else
                await this.PrintByteArrayReport(copies, rep, last);
        }

        /// <summary>
        /// Requires all four parameters. Every lookup and check runs before any value is set, so a
        /// missing parameter throws while the cached report stays unchanged.
        /// </summary>
        private async Task<ReportInfo> GetItemReport(string itemId, string colourId, string sizeId, string configId, string reportKey)
        {
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if (_reports == null)
                throw new Exception("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if (rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            var itemIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("ItemId", StringComparison.CurrentCultureIgnoreCase));
            var colourIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("ColourId", StringComparison.CurrentCultureIgnoreCase));
            var sizeIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("SizeId", StringComparison.CurrentCultureIgnoreCase));
            var configIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("ConfigId", StringComparison.CurrentCultureIgnoreCase));
            if (itemIdParm == null)
                throw new ArgumentNullException("Paramenter 'ItemId' is not found on the selected report".Translated());

            if (colourIdParm == null)
                throw new ArgumentNullException("Paramenter 'ColourId' is not found on the selected report".Translated());

            if (sizeIdParm == null)
                throw new ArgumentNullException("Paramenter 'SizeId' is not found on the selected report".Translated());

            if (configIdParm == null)
                throw new ArgumentNullException("Paramenter 'ConfigId' is not found on the selected report".Translated());

            itemIdParm.Value = itemId;
            colourIdParm.Value = colourId;
            sizeIdParm.Value = sizeId;
            configIdParm.Value = configId;
            return rep;
        }
        #endregion



        #region WmsLine Prints
        /// <summary>
        /// Prints a picking-line label. qty defaults to 0 and is stored on the Qty parameter as a
        /// number rather than text.
        /// </summary>
        public async Task PrintPickingLineReport(string barcode, string recId, string reportKey, int copies, double qty = 0, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...".Translated(), true);
            var rep = await GetPickingLineReport(barcode, recId, reportKey, qty);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }
        /// <summary>
        /// Same rules as GetItemReport: BarcodeId, RecId and Qty must all exist before any of them
        /// is set.
        /// </summary>
        private async Task<ReportInfo> GetPickingLineReport(string barcode, string recId, string reportKey, double qty)
        {
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if (_reports == null)
                throw new Exception("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if (rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            var barcodeIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("BarcodeId", StringComparison.CurrentCultureIgnoreCase));
            var recIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("RecId", StringComparison.CurrentCultureIgnoreCase));
            var qtyParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("Qty", StringComparison.CurrentCultureIgnoreCase));
            if (barcodeIdParm == null)
                throw new ArgumentNullException("Paramenter 'BarcodeId' is not found on the selected report".Translated());

            if (recIdParm == null)
                throw new ArgumentNullException("Paramenter 'RecId' is not found on the selected report".Translated());

            if (qtyParm == null)
                throw new ArgumentNullException("Paramenter 'Qty' is not found on the selected report".Translated());

            barcodeIdParm.Value = barcode;
            recIdParm.Value = recId;
            qtyParm.Value = qty;
            return rep;
        }

        /// <summary>
        /// Prints a receiving-line label with the barcode in the report's "Barcode" parameter.
        /// </summary>
        public async Task PrintReceivingLineReport(string barcode, string reportKey, int copies, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...".Translated(), true);
            var rep = await GetReceivingLineReport(barcode, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }
        private async Task<ReportInfo> GetReceivingLineReport(string barcode, string reportKey)
        {
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if (_reports == null)
                throw new Exception("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if (rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            // Because the match ignores case, this finds the same parameter name that
            // GetBarcodeReport uses.
            var parm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("Barcode", StringComparison.CurrentCultureIgnoreCase));
            if (parm == null)
                throw new ArgumentNullException("Paramenter 'Barcode' is not found on the selected report".Translated());

            parm.Value = barcode;
            return rep;
        }
        #endregion

        #region Receiving Prints

        /// <summary>
        /// Prints a batch label identified by item and batch.
        /// </summary>
        public async Task PrintReceivingBatchReport(string itemId, string batchId, string reportKey, int copies, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...".Translated(), true);
            var rep = await GetReceivingBatchReport(itemId, batchId, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }
        /// <summary>
        /// Needs both ItemId and BatchId, and throws before setting either one if one is missing.
        /// </summary>
        private async Task<ReportInfo> GetReceivingBatchReport(string itemId, string batchId, string reportKey)
        {
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if (_reports == null)
                throw new ApplicationException("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if (rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            var itemIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("ItemId", StringComparison.CurrentCultureIgnoreCase));
            var batchIdParm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("BatchId", StringComparison.CurrentCultureIgnoreCase));
            if (itemIdParm == null)
                throw new ArgumentNullException("Paramenter 'ItemId' is not found on the selected report".Translated());

            if (batchIdParm == null)
                throw new ArgumentNullException("Paramenter 'BatchId' is not found on the selected report".Translated());

            itemIdParm.Value = itemId;
            batchIdParm.Value = batchId;
            return rep;
        }

        #endregion



        #region PalletId Prints
        /// <summary>
        /// Prints a pallet label, with the barcode placed in the "wmspalletId" parameter.
        /// </summary>
        public async Task PrintPalletReport(string barcode, string reportKey, int copies, PrinterObject printer = null)
        {
            PrintingStarted?.Invoke("Printing...".Translated(), true);
            var rep = await GetPalletReport(barcode, reportKey);
            if (printer != null)
                await PrintByteArrayReport(copies, rep, printer, true);
            else
                await this.PrintByteArrayReport(copies, rep);
        }
        private async Task<ReportInfo> GetPalletReport(string barcode, string reportKey)
        {
            if (_reports == null || !_reports.Any())
                await LoadReports();

            if (_reports == null)
                throw new ApplicationException("No reports found".Translated());

            var rep = _reports.FirstOrDefault(i => i.Name == reportKey);
            if (rep == null)
                throw new NullReferenceException("Report was not found".Translated());

            if (rep.Parameters == null)
                throw new NullReferenceException("Report parameters were not found".Translated());

            var parm = rep.Parameters.FirstOrDefault(i => i.Name.Equals("wmspalletId", StringComparison.CurrentCultureIgnoreCase));
            if (parm == null)
                throw new ArgumentNullException("Paramenter 'wmspalletId' is not found on the selected report".Translated());

            parm.Value = barcode;
            return rep;
        }
        #endregion



        /// <summary>
        /// Asks the print service to render the report as PNG and also writes those bytes to
        /// test.png in the documents folder. Any failure, including a null service, is logged and
        /// returns an empty array, so callers get zero bytes instead of an exception. The method
        /// contains no await and runs synchronously on the caller.
        /// </summary>
        private async Task<byte[]> GetReceiptData(ReportInfo rep)
        {
            byte[] data = null;
            try
            {
                var fw = ComponentsContainer.Context.Resolve<IFileWrapper>();

                data = _prntServ.ExecuteReportToByteArray(rep , ReportExportFormat.Png);
                fw.WriteAllBytes(Path.Combine(Tool.DocumentsPath, "test.png"), data);
            }
            catch (Exception ex)
            {
                Solrifen.Log("Failed to get receipt".Translated(), ex);
                var err = ex.Message;
                data = new byte[0];
            }

            return data;
        }

        public void Dispose()
        {
        }


        #region Zebra Printer Methods
        private async Task ZebraTcpPrintImage(byte[] res, int copies, bool last = true)
        {
        }

        /// <summary>
        /// Sends the image to a Bluetooth Zebra printer through the utility. The serial comes from
        /// printerS when it has one, otherwise from the DefaultPrinterSerial setting. Errors are
        /// logged and rethrown.
        /// </summary>
        private async Task ZebraBTPrintImage(byte[] res, int copies, bool last = true, BluetoothPrinterObject printerS = null)
        {
            var watch = Stopwatch.StartNew();
            var success = true;
            var errText = "";
            string printerSerial = null;

            if (printerS is null || printerS.SerialNo.IsNullOrWhiteSpace())
                printerSerial = _setVM.GetSettingsValue(SettingsKey.DefaultPrinterSerial);
            else
                printerSerial = printerS.SerialNo;
            try
            {
                _printersUtil.PrintImageByBluetoothZebra(res, copies, printerSerial, last);
            }
            catch (Exception ex)
            {
                Solrifen.Log(ex.Message, ex);
                success = false;
                errText = ex.Message;
                throw;
            }
            finally
            {
                // The finally block runs before a rethrown error reaches the caller, so listeners
                // hear of a failure first. With last set to false, e.g. for an earlier label of a
                // batch, no PrintingFinished is raised.
                if (last)
                    PrintingFinished?.Invoke(errText, success);
            }
        }

        /// <summary>
        /// Polls the printer until its status is readable and either its receive buffer is empty or
        /// it is not ready. It then returns an exception describing the status if the printer is
        /// not ready, or null otherwise. The exception is returned, not thrown, and there is no
        /// timeout.
        /// </summary>
        protected Exception PostPrintCheckStatus(IZebraPrinter printer)
        {
            IPrinterStatus printerStatus = printer.CurrentStatus;
            var hasproperty = HasProperty(printerStatus);

            //wait until data is sent and device is ready to print before closing connection
            while (printerStatus == null || (!hasproperty || (printerStatus.NumberOfFormatsInReceiveBuffer > 0 && printerStatus.IsReadyToPrint)))
            {
                printerStatus = printer.CurrentStatus;
                hasproperty = HasProperty(printerStatus);
            }
            //Check the printer status to see if there is an error
            if (!printerStatus.IsReadyToPrint)
            {
                return new Exception("Error durring print. Printer is " + printerStatus.Status);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reports whether NumberOfFormatsInReceiveBuffer can be read. A null status or a property
        /// that throws gives false, which keeps the polling loops going.
        /// </summary>
        bool HasProperty(IPrinterStatus status)
        {
            bool has = false;
            try
            {
                int num = status.NumberOfFormatsInReceiveBuffer;
                has = true;
            }
            catch (Exception ex)
            {
                has = false;
            }
            return has;
        }

        /// <summary>
        /// Same polling and result as PostPrintCheckStatus, with a message saying that printing
        /// could not start.
        /// </summary>
        protected Exception PreCheckPrinterStatus(IZebraPrinter printer)
        {
            IPrinterStatus printerStatus = printer.CurrentStatus;
            var hasproperty = HasProperty(printerStatus);

            //wait until data is sent and device is ready to print before closing connection
            while (printerStatus == null || (!hasproperty || (printerStatus.NumberOfFormatsInReceiveBuffer > 0 && printerStatus.IsReadyToPrint)))
            {
                printerStatus = printer.CurrentStatus;
                hasproperty = HasProperty(printerStatus);
            }
            //Check the printer status to see if there is an error
            if (!printerStatus.IsReadyToPrint)
            {
                return new Exception("Unable to print. Printer is " + printerStatus.Status);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes.
        /// </summary>
        protected static byte[] GetBytes(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// Raised by the IsBusy setter right after its PropertyChanged notification, and only when
        /// the value actually changes.
        /// </summary>
        protected virtual void OnIsBusyChanged()
        {
            IsBusyChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
