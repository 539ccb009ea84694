using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Elranex.Printing.ServiceCalls.Droid.Services;
using LinkOS.Plugin.Abstractions;
using Model.Print;
using RalmeRex.Printers.BusinessLogic;
using Shell.PCL.Components;
using Xunit;

namespace Tests.Printing
{
    /// <summary>Label printing through the app's print logic, with the print server's reports and printers.</summary>
    [Collection("device")]
    public class PrintTests
    {
        readonly PrintBusinessLogic _print;

        /// <summary>
        /// Each test starts signed in and takes the print logic from the app's container.
        /// </summary>
        public PrintTests()
        {
            TestDevice.SignedIn();
            _print = ComponentsContainer.Context.Resolve<PrintBusinessLogic>();
        }

        [Fact]
        public async Task ReportParametersAreFilledByNameAndAMissingReportOrDefaultPrinterIsRefused()
        {
            Assert.True(await _print.GetReports());
            await _print.GetServerPrinters();
            var printer = _print.Printers.Single(p => p.Name == "WH2-Zebra-ZD420");
            // Report parameters are filled by name: the batch label gets ItemId and BatchId, and
            // the copy count is passed through.
            await _print.PrintReceivingBatchReport("3000", "B2611", "logisticsBatchLabel", 2, printer);
            var jobs = File.ReadAllText(Path.Combine(TestDevice.StateDir, "printers", printer.Name, "jobs.log"));
            Assert.Contains("copies=2 ItemId=3000 BatchId=B2611", jobs);

            // An unknown report name ends in a NullReferenceException. The batch report printed
            // through the barcode call, which gives no batch id, ends in an ArgumentNullException.
            await Assert.ThrowsAsync<NullReferenceException>(() => _print.PrintBarcodeReport("1000", "noSuchLabel", 1, printer));
            await Assert.ThrowsAsync<ArgumentNullException>(() => _print.PrintBarcodeReport("1000", "logisticsBatchLabel", 1, printer));

            // Without a printer the default is used; once removed, printing is refused.
            await _print.RemoveDefaultPrinter();
            // ThrowsAsync<Exception> matches the exact type, so this must be a plain Exception
            // with this message.
            var noDefault = await Assert.ThrowsAsync<Exception>(() => _print.PrintBarcodeReport("1000", "logisticsItemLabel", 1));
            Assert.Equal("No default printer set", noDefault.Message);
        }

        [Fact]
        public async Task PairedBluetoothZebraPrinterGetsTheLabelImage()
        {
            Assert.True(await _print.GetReports());
            await _print.GetBluetoothPrinters();
            // Exactly one Bluetooth printer is paired.
            var printer = Assert.Single(_print.Printers);
            await _print.PrintBarcodeReport("5701234100014", "logisticsItemLabel", 1, printer);
            // Bluetooth Zebra printing sends the label as an image.
            Assert.Contains(Directory.GetFiles(TestDevice.PrinterDir), f => f.EndsWith(".png"));
        }

        [Fact]
        public void ABluetoothBatchGoesOnAfterTheConnectionDropped()
        {
            var util = new PrintersUtil();
            // The repository root is the part of the base directory before tests/bin. Run from
            // anywhere else, IndexOf gives -1 and Substring throws.
            var label = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory.Substring(0,
                AppContext.BaseDirectory.IndexOf(Path.Combine("tests", "bin"))), "tests", "Jobs", "camera.png"));
            // last: false leaves the connection open for further images of the batch.
            util.PrintImageByBluetoothZebra(label, 1, TestDevice.BluetoothPrinter, last: false);
            // The link drops before the next image of the batch.
            ((IConnection)typeof(PrintersUtil).GetField("_connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(util)).Close();
            util.PrintImageByBluetoothZebra(label, 1, TestDevice.BluetoothPrinter);
            // The job file with the greatest name is taken as the newest. The second image must
            // still arrive after the reconnect.
            Assert.Contains("~DYR:RECEIPT,A,P,", File.ReadAllText(Directory.GetFiles(TestDevice.PrinterDir, "*.zpl").Max()));
        }

        [Fact]
        public void ValidationTellsABoundViewTheErrorText()
        {
            var print = new PrintWithErrors();
            var changed = new List<string>();
            // Validate must raise PropertyChanged for Error so a bound view refreshes.
            print.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            print.Fail("No printer chosen");
            Assert.Contains("Error", changed);
            Assert.Equal("No printer chosen", print.Error);
        }

        class PrintWithErrors : PrintBusinessLogic
        {
            /// <summary>
            /// Only Errors and Validate are used, so the constructor argument can be null.
            /// </summary>
            public PrintWithErrors() : base(null) { }
            public void Fail(string error) { Errors.Add(error); Validate(); }
        }
    }
}
