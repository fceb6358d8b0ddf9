/*
 * Tests BeltPrinterManager with a StandInSol that carries a StandInBeltPrinter writing into a
 * StringWriter alongside another service. Also tests ChecksumManager, which keeps per-serial
 * checksums in Checksum.txt in the current directory. ChecksumManagerTests moves that directory
 * into a fresh temporary folder for each test and restores it in Dispose.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Garverio.LaserSol;
using Garverio.LaserSol.Metadata;
using ORDERMAN.OmanDRV.Hermes;
using ORDERMAN.OmanDRV.Hermes.Bluetooth;
using Xunit;

namespace Tests {
    public class BeltPrinterManagerTests {
        /// <summary>
        /// This service is not a printer, so the manager must pick the printer out of a mixed list.
        /// </summary>
        private class OtherService : IBTService { }

        private readonly StringWriter _paper = new StringWriter();
        private readonly StandInBeltPrinter _printer;
        private readonly BeltPrinterManager _manager;

        public BeltPrinterManagerTests() {
            _printer = new StandInBeltPrinter(_paper);
            _manager = new BeltPrinterManager(new StandInSol(1, new OtherService(), _printer) { Tag = new AppCore() });
        }

        private string[] PrintBill(string sBillRef, bool bShowBillRef, EventHandler<BeltprinterEventArgs> onCompleted) {
            OrdersList orders = new OrdersList();
            orders.Add(new Order { Description = "Acqua minerale naturale 1L", Price = 2.00m, Amount = 1 });
            orders.Add(new Order { Description = "Pizza", Price = 3.50m, Amount = 2 });
            // Clearing the paper first means each call returns only the bill it printed.
            _paper.GetStringBuilder().Clear();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // en-US fixes the currency format to "$2.00", and the finally block restores the
            // thread's culture even if Print throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try {
                _manager.Print(new Table { Description = "7", CurrentBillRef = sBillRef }, orders, new Waiter { Name = "Anna" }, 9.00m, bShowBillRef, onCompleted);
            }
            finally {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            return _paper.ToString().Split('\n');
        }

        [Fact]
        public void ServiceListFindsThePrinterAndStoresMacroOne() {
            Assert.False(_manager.BeltPrinterConnected);
            _manager.BluetoothServiceList();
            Assert.True(_manager.BeltPrinterConnected);
            // The scan also stores macro 1 on the printer, holding the single line "MACRO 1".
            Assert.Equal(new[] { "MACRO 1" }, _printer.Macros[1]);
        }

        [Fact]
        public void PrintWritesTheBill() {
            _manager.BluetoothServiceList();
            bool bCompleted = false;
            string[] sLines = PrintBill("", true, (sender, e) => bCompleted = true);
            Assert.True(bCompleted);
            Assert.Contains("TAV: 7.1", sLines);
            // The description is cut to 20 characters and right-aligned in 20 columns, and the
            // amount is price times quantity: 3.50 × 2 prints as $7.00.
            Assert.Contains("1   Acqua minerale natur  $2.00\r", sLines);
            Assert.Contains("2                  Pizza  $7.00\r", sLines);
            // The total is printed as passed in, 9.00, which here equals 2.00 + 7.00.
            Assert.Contains("TOTALE: $9.00", sLines);
            Assert.Contains("Cam.: Anna \r", sLines);

            // An empty CurrentBillRef printed as ".1" above and "3" prints as ".3"; with
            // bShowBillRef false the suffix is dropped.
            Assert.Contains("TAV: 7.3", PrintBill("3", true, null));
            Assert.Contains("TAV: 7", PrintBill("3", false, null));
        }

        [Fact]
        public void PrintWithoutPrinterThrows() {
            BeltPrinterManager manager = new BeltPrinterManager(new StandInSol(2, new OtherService()));
            manager.BluetoothServiceList();
            // Assert.Throws checks the exact type, so Print must throw Exception itself and not a
            // subclass.
            Assert.Throws<Exception>(() => manager.Print(new Table(), new OrdersList(), new Waiter(), 0m, true, null));
        }
    }

    public class ChecksumManagerTests : IDisposable {
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly ChecksumManager _manager = ChecksumManager.Instance;

        public ChecksumManagerTests() {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        public void Dispose() {
            Environment.CurrentDirectory = _oldDirectory;
        }

        [Fact]
        public void SetAndGetChecksums() {
            StandInSol device = new StandInSol(100);
            _manager.SetDataChecksum(device, 10);
            _manager.SetResourcesChecksum(device, 20);
            Assert.Equal(10, _manager.GetDataChecksum(device));
            Assert.Equal(20, _manager.GetResourcesChecksum(device));
            // A serial with no stored entry reads as -1.
            Assert.Equal(-1, _manager.GetDataChecksum(new StandInSol(101)));
            Assert.Equal(-1, _manager.GetResourcesChecksum(new StandInSol(101)));
            Assert.Throws<ArgumentNullException>(() => _manager.SetDataChecksum(null, 1));
            Assert.Throws<ArgumentNullException>(() => _manager.SetResourcesChecksum(null, 1));
            Assert.Throws<ArgumentNullException>(() => _manager.SetAppDataChecksum(null, 1));
            Assert.Throws<ArgumentNullException>(() => _manager.GetDataChecksum(null));
            Assert.Throws<ArgumentNullException>(() => _manager.GetResourcesChecksum(null));
        }

        [Fact]
        public void ChangedAppChecksumInvalidatesTheDevice() {
            StandInSol device = new StandInSol(200);
            _manager.SetAppDataChecksum(device, 1);
            _manager.SetAppResourcesChecksum(device, 2);
            _manager.SetDataChecksum(device, 10);
            _manager.SetResourcesChecksum(device, 20);
            _manager.SetAppDataChecksum(device, 1);
            _manager.SetAppResourcesChecksum(device, 2);
            Assert.Equal(10, _manager.GetDataChecksum(device));
            Assert.Equal(20, _manager.GetResourcesChecksum(device));
            // Re-setting the same app checksums kept 10 and 20. Changing the app data checksum
            // from 1 to 3 clears only the data checksum, and the resources checksum is cleared the
            // same way below.
            _manager.SetAppDataChecksum(device, 3);
            Assert.Equal(-1, _manager.GetDataChecksum(device));
            Assert.Equal(20, _manager.GetResourcesChecksum(device));
            _manager.SetAppResourcesChecksum(device, 4);
            Assert.Equal(-1, _manager.GetResourcesChecksum(device));
        }

        [Fact]
        public void ResetSetsAppChecksumsOfAllDevices() {
            // Each line reads serial, app data, data, app resources, resources; a reset sets both
            // app fields of every line to -1 and keeps the device checksums.
            File.WriteAllLines("Checksum.txt", new[] { "300,1,10,2,20", "301,1,11,2,21" });
            _manager.ResetAppDataChecksum();
            _manager.ResetAppResourcesChecksum();
            Assert.Equal(new[] { "300,-1,10,-1,20", "301,-1,11,-1,21" }, File.ReadAllLines("Checksum.txt"));
        }

        [Fact]
        public void FileSkipsMalformedLinesAndKeepsTheFirstOfASerial() {
            // The second line has a non-number, the third too few fields, and the fourth repeats
            // serial 400, so only the first line survives the rewrite.
            File.WriteAllLines("Checksum.txt", new[] { "400,1,10,2,20", "400,x,0,0,0", "401,1,2", "400,1,99,2,99" });
            StandInSol device = new StandInSol(400);
            // Setting the app data checksum to 1, the value already stored, leaves the data
            // checksum at 10.
            _manager.SetAppDataChecksum(device, 1);
            Assert.Equal(10, _manager.GetDataChecksum(device));
            Assert.Equal(20, _manager.GetResourcesChecksum(device));
            Assert.Equal(new[] { "400,1,10,2,20" }, File.ReadAllLines("Checksum.txt"));
        }
    }
}
