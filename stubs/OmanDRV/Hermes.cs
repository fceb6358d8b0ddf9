// Stand-in for the ORDERMAN OmanDRV driver, which can't be had here: only the members that
// Garverio.LaserSol calls.
namespace ORDERMAN.OmanDRV.Hermes {
	using System.Collections.Generic;
	using ORDERMAN.OmanDRV.Hermes.Bluetooth;
	
	/// <summary>
	/// A handheld device
	/// </summary>
	public interface IHermesDevice
	{
		/// <summary>
		/// Serial number of the device
		/// </summary>
		int SerialNumber { get; }
		
		/// <summary>
		/// Object that the calling program keeps with the device
		/// </summary>
		object Tag { get; set; }
	}
	
	/// <summary>
	/// A Sol handheld
	/// </summary>
	public interface ISol
	{
		/// <summary>
		/// Bluetooth of the device
		/// </summary>
		IBluetooth Bluetooth { get; }
	}
	
	/// <summary>
	/// Bluetooth of a device
	/// </summary>
	public interface IBluetooth
	{
		/// <summary>
		/// Services reachable by bluetooth
		/// </summary>
		IList<IBTService> BTServices { get; }
	}
}
