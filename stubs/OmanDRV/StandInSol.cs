// Stand-in for an ORDERMAN Sol handheld of the OmanDRV driver, which can't be had here: it only
// holds the serial number and bluetooth services given to it.
namespace ORDERMAN.OmanDRV.Hermes {
	using System.Collections.Generic;
	using ORDERMAN.OmanDRV.Hermes.Bluetooth;
	
	/// <summary>
	/// Stand-in Sol device
	/// </summary>
	public class StandInSol : IHermesDevice, ISol, IBluetooth
	{
		/// <summary>
		/// A device with this serial number and these bluetooth services
		/// </summary>
		public StandInSol(int serialNumber, params IBTService[] services) {
			SerialNumber = serialNumber;
			BTServices = new List<IBTService>(services);
		}
		
		/// <summary>
		/// Serial number given to the constructor
		/// </summary>
		public int SerialNumber { get; private set; }
		
		/// <summary>
		/// Object that the calling program keeps with the device
		/// </summary>
		public object Tag { get; set; }
		
		/// <summary>
		/// The device's own bluetooth
		/// </summary>
		public IBluetooth Bluetooth {
			get {
				return this;
			}
		}
		
		/// <summary>
		/// Bluetooth services given to the constructor
		/// </summary>
		public IList<IBTService> BTServices { get; private set; }
	}
}
