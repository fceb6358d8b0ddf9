namespace Garverio.LaserSol {
	using System;
	using System.Windows.Forms;
	using ORDERMAN.OmanDRV.Hermes;
	using ORDERMAN.OmanDRV.Hermes.Bluetooth;
	using Garverio.IO;
	using Garverio.LaserSol.Metadata;
	
	/// <summary>
	/// Beltprinter manager object
	/// </summary>
	public class BeltPrinterManager
	{
		private IBeltPrinter _beltPrinter;
		private IBeltPrinterJob _beltPrinterJob;
		private IHermesDevice _device;
		private AppCore _appCore;
		
		/// <summary>
		/// Beltprinter manager, to manage the printout of beltprinter jobs
		/// </summary>
		/// <param name="device">ORDERMAN device interface</param>
		public BeltPrinterManager(IHermesDevice device) {
			_device = device;
			// The 'as' cast yields null instead of throwing when the device's Tag holds no
			// AppCore.
			_appCore = device.Tag as AppCore;
		}
		
		/// <summary>
		/// Check if the beltprinter is connected
		/// </summary>
		public bool BeltPrinterConnected {
			get {
				return (_beltPrinter != null);
			}
		}
		
		/// <summary>
		/// Look up the belt printer among the available bluetooth services
		/// </summary>
		public void BluetoothServiceList() {
			// Keeps the first belt printer found; if none is listed, a printer found by an earlier
			// call stays assigned.
			foreach (IBTService service in Sol.Bluetooth.BTServices) {
				if (service is IBeltPrinter) {
					_beltPrinter = (IBeltPrinter)service;
					CreateBluetoothMacros();
					return;
				}
			}
		}
		
		/// <summary>
		/// Print the bill on the belt printer
		/// </summary>
		/// <param name="table">The selected table</param>
		/// <param name="orders">Current orders printed on the bill</param>
		/// <param name="waiter">Waiter code</param>
		/// <param name="billTotal">Bill total</param>
		/// <param name="showBillRef">Check if we need to show the bill reference</param>
		/// <param name="onPrintCompleted">Event Handler for the completed printing of the bill</param>
		public void Print(Table table, OrdersList orders, Waiter waiter, decimal billTotal, bool showBillRef, EventHandler<BeltprinterEventArgs> onPrintCompleted) {
			// BluetoothServiceList must have found a printer before any bill can be printed.
			if (!BeltPrinterConnected) {
				throw new Exception("No beltprinter connected");
			}
			
			// open a beltprinter job
			_beltPrinterJob = _beltPrinter.CreateBeltPrinterJob();
			
			// add the event handler
			if (onPrintCompleted != null) {
				// A null handler is allowed; the job then runs with no completion callback.
				this._beltPrinterJob.Completed += onPrintCompleted;
			}
			
			// start the bill printing
			_beltPrinterJob.Commands.SelectFont(0, 0, BeltPrinterFontSize.Small, BeltPrinterFontSize.Large, BeltPrinterFontRotation.Deg0, 1);
			string bill;
			if (showBillRef) {
				// Only an empty reference falls back to the main bill reference; a null one is
				// passed to the format as is.
				string billRef = (table.CurrentBillRef != String.Empty ? table.CurrentBillRef : AppDefinitions.DEF_MAIN_BILL_REF);
				bill = String.Format("{0}.{1}", table.Description, billRef);
			} else {
				bill = table.Description;
			}
			_beltPrinterJob.Commands.PaperFeed(80);
			_beltPrinterJob.Commands.PrintText(String.Format("TAV: {0}", bill));
			_beltPrinterJob.Commands.PaperFeed(50);
			
			_beltPrinterJob.Commands.SelectFont(0, 0, BeltPrinterFontSize.Medium, BeltPrinterFontSize.Medium, BeltPrinterFontRotation.Deg0, 0);
			// Print every orders that need to be printed
			foreach (Order order in orders) {
				// Descriptions are cut to 20 characters to keep fixed columns: quantity
				// left-aligned in 3, description right-aligned in 20, subtotal currency-formatted
				// in at least 6.
				int maxLength = 20;
				string description = order.Description;
				if (description.Length > maxLength) {
					description = description.Substring(0, maxLength);
				}
				// Example: price 3.50 and amount 2 give a 7.00 line subtotal. The bill total is
				// taken from the caller, not summed from these lines.
				decimal subtotal = order.Price * order.Amount;
				string printString = String.Format("{0,-3} {1,"+maxLength.ToString()+"} {2,6:C}\r", order.Amount, description, subtotal);
				_beltPrinterJob.Commands.PrintText(printString);
			}
			
			_beltPrinterJob.Commands.SelectFont(0, 0, BeltPrinterFontSize.Small, BeltPrinterFontSize.Large, BeltPrinterFontRotation.Deg0, 1);
			_beltPrinterJob.Commands.PaperFeed(50);
			_beltPrinterJob.Commands.PrintText(String.Format("TOTALE: {0:C}", billTotal));
			
			_beltPrinterJob.Commands.SelectFont(0, 0, BeltPrinterFontSize.Small, BeltPrinterFontSize.Small, BeltPrinterFontRotation.Deg0, 0);
			_beltPrinterJob.Commands.PrintText(String.Format("Cam.: {0} \r", waiter.Name));
			_beltPrinterJob.Commands.PaperFeed(50);
			
			_beltPrinterJob.Commands.SelectFont(0, 0, BeltPrinterFontSize.Medium, BeltPrinterFontSize.Medium, BeltPrinterFontRotation.Deg0, 0);
			// Stamps the time the job is built, not when the orders were taken.
			_beltPrinterJob.Commands.PrintText(String.Format("{0:dd/MM/yyyy HH:mm:ss}", DateTime.Now));
			_beltPrinterJob.Commands.PaperFeed(90);
			
			// finally print out the job
			_beltPrinterJob.Commands.PrintOutJob();
		}
		
		/// <summary>
		/// Print out the active job
		/// </summary>
		public void PrintOutCurrentJob() {
			if (this._beltPrinterJob != null) {
				// print the bill
				this._beltPrinterJob.Commands.PrintOutJob();
			}
		}
		
		/// <summary>
		/// Close the current job
		/// </summary>
		public void CloseCurrentJob() {
			if (this._beltPrinterJob != null) {
				// close the print job
				this._beltPrinterJob.Close();
			}
		}
		
		private ISol Sol {
			get {
				// The device must also implement ISol; otherwise this cast throws
				// InvalidCastException.
				return (ISol)this._device;
			}
		}
		
		/// <summary>
		/// Creates and stores the bluetooth macros
		/// </summary>
		private void CreateBluetoothMacros() {
			if (this._beltPrinter == null) {
				return;
			}
			
			IBeltPrinterMacro beltPrinterMacro = this._beltPrinter.CreateBeltPrinterMacro();
			beltPrinterMacro.Commands.SelectFont(0, 0, BeltPrinterFontSize.Small, BeltPrinterFontSize.Large, BeltPrinterFontRotation.Deg0, 1);
			beltPrinterMacro.Commands.PrintText("MACRO 1");
			
			beltPrinterMacro.Commands.SelectFont(0, 0, BeltPrinterFontSize.Medium, BeltPrinterFontSize.Medium, BeltPrinterFontRotation.Deg0, 0);
			beltPrinterMacro.Write(1);
		}
	}
}
