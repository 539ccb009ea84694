/*
 * Tests the counting logic on a device signed in once for the collection: the number editor's
 * input rules, the on-hand line chosen for a scanned item and location, the quick count's
 * dimension check and how barcode faults reach the caller. Editor opens the real editor page
 * through NavigationTests.OpenNumberEditor and records each sent quantity in _entered. Alert reads
 * and then clears the newest dialog message, so each check sees only the dialog raised by the step
 * before it. Work queued for the UI thread runs only when a test drains MainThreadQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Autofac;
using Shell.PCL.Components;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Exceptions;
using XF.QuickCount.Flags;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ViewModels.Common;
using XF.QuickCount.ViewModels.Count;
using Xunit;
using static Tests.Shell.NavigationTests;

namespace Tests.QuickCount
{
    [Collection("device")]
    public class CountTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this list holds only the current test's
        /// quantities, in the order they were sent.
        /// </summary>
        readonly List<double> _entered = new List<double>();

        public CountTests() => TestDevice.SignedIn();

        /// <summary>
        /// The arguments go in the editor's own order; only max, the constraints and the callback
        /// vary here. The callback drops the negate flag and keeps the quantity, which in the
        /// negation case is already negative.
        /// </summary>
        NumberEditorViewModel Editor(double? max, NumberConstraints constraints) =>
            OpenNumberEditor("", "", null, max, null, constraints, new Action<bool, double>((negate, qty) => _entered.Add(qty)), false);

        static string Alert()
        {
            // Locked because dialogs may be added from other threads; clearing afterwards keeps
            // older messages out of the next check.
            lock (StandIn.ScreenDialogs.Open)
            {
                var message = StandIn.ScreenDialogs.Open.LastOrDefault()?.Message;
                StandIn.ScreenDialogs.Open.Clear();
                return message;
            }
        }

        [Fact]
        public void NaturalNumberEditorRefusesALeadingZeroAndNumbersOverTheMax()
        {
            var editor = Editor(10, NumberConstraints.OnlyNaturalNumbers);
            // The leading 0 is refused, so the text becomes 12 rather than 012.
            foreach (var key in new[] { "0", "1", "2" })
                editor.EntryChangedCommand.Execute(key);
            Assert.Equal("12", editor.NumberText);
            // 12 is over the max of 10, so saving shows an alert and sends no quantity.
            editor.SaveQtyCommand.Execute(null);
            Assert.Equal("Invalid Number", Alert());
            Assert.Empty(_entered);

            // Clearing leaves 1 and saving it sends 1, so Clear removes the last digit, not the
            // whole number; RunPending then lets the editor close.
            editor.ClearCommand.Execute(null);
            editor.SaveQtyCommand.Execute(null);
            Xamarin.Forms.Platform.Android.MainThreadQueue.RunPending();
            Assert.Equal(new[] { 1d }, _entered);
            Assert.IsNotType<XF.QuickCount.Views.Common.NumberEditorView>(TopPage());
        }

        [Fact]
        public void DecimalEditorTakesOneSeparatorAndSendsZeroOnlyWhenAllowed()
        {
            var editor = Editor(null, NumberConstraints.AllowDecimal);
            // With nothing typed, saving warns instead of sending zero.
            editor.SaveQtyCommand.Execute(null);
            Assert.Equal("Enter a valid number greater than zero", Alert());
            // The first decimal tap puts 0 and the separator in front and the second adds nothing,
            // so typing 5 gives 0, separator, 5.
            editor.DecimalChangedCommand.Execute(null);
            editor.DecimalChangedCommand.Execute(null);
            editor.EntryChangedCommand.Execute("5");
            Assert.Equal("0" + editor.DecimalChar + "5", editor.NumberText);

            // With AllowSendZero, a typed 0 is sent as 0.
            editor = Editor(null, NumberConstraints.AllowSendZero);
            editor.EntryChangedCommand.Execute("0");
            editor.SaveQtyCommand.Execute(null);
            Assert.Equal(new[] { 0d }, _entered);

            // Under a maximum too, as is a negative number where negation is allowed.
            editor = Editor(10, NumberConstraints.AllowSendZero | NumberConstraints.AllowNegation);
            editor.EntryChangedCommand.Execute("0");
            editor.SaveQtyCommand.Execute(null);
            editor.Negate = true;
            editor.EntryChangedCommand.Execute("3");
            editor.SaveQtyCommand.Execute(null);
            Assert.Equal(new[] { 0d, 0d, -3d }, _entered);
        }

        [Fact]
        public async Task OnHandLineIsChosenByTheScannedItemAndLocation()
        {
            var count = ComponentsContainer.Context.Resolve<CountBusinessLogic>();
            // The item is scanned first; with no location, no on-hand line is chosen.
            var item = await count.ScanBarcodeItemAsync("5701234100014", null, null);
            var lines = await count.GetItemOnHandContainer(item, null);
            Assert.Null(count.SelectItemOnHandContainer(item, null, lines));

            var outlet = await count.ScanBarcodeLocationAsync("LOC-B0101", item, null);
            // At LOC-B0101 the item already has a line with 12 on hand.
            Assert.Equal(12, count.SelectItemOnHandContainer(item, outlet, lines).Qty);

            // No line there yet: a new one from the item's and the location's values.
            var buffer = await count.ScanBarcodeLocationAsync("LOC-B0201", item, null);
            var line = count.SelectItemOnHandContainer(item, buffer, lines);
            // Item id, colour and size come from the item, warehouse and WMS location come from
            // the scanned location, and the quantity starts at 0.
            Assert.Equal(("1000", "BLK", "L", "WH2", "B-02-01", 0d),
                (line.ItemId, line.InventColorId, line.InventSizeId, line.InventLocationId, line.WMSLocationId, line.Qty));
        }

        [Fact]
        public async Task QuickCountAtItsLocationRefusesAnItemWhoseDimensionsAreNotFixed()
        {
            var location = await ComponentsContainer.Context.Resolve<ItemScanningBusinessLogic>().GetLocationAsync("LOC-A0101");
            // As the view-model manager opens the quick count page for the session's location.
            var quick = ComponentsContainer.Context.Resolve<CountQuickViewModel>();
            // Init with the session's location, as the page is opened for it.
            quick.Init(location);
            quick.Barcode = "1000"; // the work glove's item id: its colour and size are required
            quick.ScanItemByKeyboardCommand.Execute(null);
            // The scan runs in the background, so this polls up to 200 times every 50 ms (about 10
            // seconds) until scanning is enabled again. It runs queued UI work each time so that
            // the alert can show.
            for (var i = 0; i < 200 && !quick.ScanEnabled; i++)
            {
                await Task.Delay(50);
                Xamarin.Forms.Platform.Android.MainThreadQueue.RunPending();
            }
            Assert.Equal("Item contains invalid dimensions", Alert());
            Assert.False(quick.EnableCount);
        }

        [Fact]
        public async Task UnknownBarcodeComesBackAsTheServersTypedFault()
        {
            var scanning = ComponentsContainer.Context.Resolve<ItemScanningBusinessLogic>();
            // An unknown barcode reaches the test as the server's typed fault carrying its
            // message, and no log entry is written for it.
            var fault = await Assert.ThrowsAsync<FaultException<BarcodeNotResolvedFault>>(() => scanning.ScanBarcodeAsync("NOSUCH"));
            Assert.Equal("Could not resolve barcode: NOSUCH", fault.Message);
            // A location barcode is no item; that one is logged, the typed fault is left to the caller.
            await Assert.ThrowsAsync<NotAnItemException>(() => scanning.ScanBarcodeAsync("LOC-A0101"));
            Assert.Contains(SOLRIFEN.Solrifen.Logs, l => l.Name.Contains("LOC-A0101"));
            Assert.DoesNotContain(SOLRIFEN.Solrifen.Logs, l => l.Name.Contains("NOSUCH"));
        }
    }
}
