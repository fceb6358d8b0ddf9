/*
 * Runs BeltPrinterManager and ChecksumManager against a StandInSol whose only service is a
 * StandInBeltPrinter writing to the console. The manager first finds the printer, then prints a
 * three-order bill and closes the job. The checksum part then shows the device's data checksum
 * being dropped after the app data checksum changes.
 */
namespace Garverio.LaserSol.Example {
	using System;
	using ORDERMAN.OmanDRV.Hermes;
	using ORDERMAN.OmanDRV.Hermes.Bluetooth;
	using Garverio.LaserSol.Metadata;
	
	/// <summary>
	/// Prints a bill on the belt printer of a stand-in Sol device, then keeps the device's checksums
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Runs the example
		/// </summary>
		public static void Main() {
			StandInSol device = new StandInSol(1234, new StandInBeltPrinter(Console.Out));
			device.Tag = new AppCore();
			BeltPrinterManager beltPrinterManager = new BeltPrinterManager(device);
			// Print needs the printer found by this scan beforehand.
			beltPrinterManager.BluetoothServiceList();
			
			OrdersList orders = new OrdersList();
			orders.Add(new Order { Description = "Pizza Margherita", Price = 7.50m, Amount = 2 });
			orders.Add(new Order { Description = "Acqua minerale naturale 1L", Price = 2.00m, Amount = 1 });
			orders.Add(new Order { Description = "Caffe", Price = 1.20m, Amount = 2 });
			// 7.50 × 2 + 2.00 × 1 + 1.20 × 2 gives a total of 19.40.
			decimal billTotal = 0;
			foreach (Order order in orders) {
				billTotal += order.Price * order.Amount;
			}
			PrintStatusInfo printStatus = new PrintStatusInfo();
			Table table = new Table { Description = "12", CurrentBillRef = "" };
			beltPrinterManager.Print(table, orders, new Waiter { Name = "Marco" }, billTotal, true, delegate {
				printStatus.SetInfo(false, false, "Bill printed");
				Console.WriteLine("Status: {0} (warning {1}, error {2})", printStatus.StatusInfo, printStatus.ShowWarning, printStatus.ShowError);
			});
			beltPrinterManager.PrintOutCurrentJob();
			beltPrinterManager.CloseCurrentJob();
			
			ChecksumManager checksumManager = ChecksumManager.Instance;
			checksumManager.SetAppDataChecksum(device, 55);
			checksumManager.SetDataChecksum(device, 55);
			Console.WriteLine("Device data checksum: {0}", checksumManager.GetDataChecksum(device));
			// The app data checksum now differs from 55, so the next line prints -1 instead of 55.
			checksumManager.SetAppDataChecksum(device, 56);
			Console.WriteLine("Device data checksum after the app data changed: {0}", checksumManager.GetDataChecksum(device));
		}
	}
}
