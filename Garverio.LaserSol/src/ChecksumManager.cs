namespace Garverio.LaserSol {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using ORDERMAN.OmanDRV.Hermes;
	using ORDERMAN.OmanDRV.Hermes.Bluetooth;
	
	/// <summary>
	/// Device info containing app and device checksum
	/// </summary>
	public class DeviceChecksum {
		public DeviceChecksum(int appData, int deviceData, int appResources, int deviceResources) {
			this.AppData = appData;
			this.DeviceData = deviceData;
			this.AppResources = appResources;
			this.DeviceResources = deviceResources;
		}
		
		public int AppData { get; set; }
		public int DeviceData { get; set; }
		
		public int AppResources { get; set; }
		public int DeviceResources { get; set; }
	}
	
	/// <summary>
	/// Used to mark a variable as privileged (or not) to the calculation
	/// of the checksum.
	/// </summary>
	public class ChecksumAttribute : Attribute {
		
		// This is the actual boolean value
		public bool Checksum;
		
		// This is a constructor for the attribute.
		// Whenever we instantiate a ChecksumAttribute,
		// we must pass in either true or false.
		public ChecksumAttribute(bool usedForChecksum) {
			this.Checksum = usedForChecksum;
		}
	}
	
	/// <summary>
	/// Singleton to manage the device checksum
	/// </summary>
	public class ChecksumManager {
		/// <summary>
		/// Relative path, so the file is resolved against the process's current directory.
		/// </summary>
		private const string _checksumFileName = "Checksum.txt";
		private static ChecksumManager _instance;
		private readonly object _lock = new object();
		private Dictionary<int, DeviceChecksum> _checksums = new Dictionary<int, DeviceChecksum>();
		/// <summary>
		/// Both stay -1 until the matching Set call; new device entries copy their current values.
		/// </summary>
		private int _appResources = -1;
		private int _appData = -1;

		/// <summary>
		/// Private constructor
		/// </summary>
		private ChecksumManager() {
			
		}
		
		/// <summary>
		/// Instance of the ChecksumManager Singleton
		/// </summary>
		public static ChecksumManager Instance {
			get {
				// Created on first access.
				if (_instance == null) {
					_instance = new ChecksumManager();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Sets the device data checksum
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <param name="dataChecksum">Device data checksum</param>
		public void SetDataChecksum(IHermesDevice device, int dataChecksum) {
			if (device == null) {
				throw new ArgumentNullException("device is null");
			}
			
			lock(_lock) {
				if (!_checksums.ContainsKey(device.SerialNumber)) {
					// A device first recorded here gets -1 device resources, the same value used
					// for invalidated resources.
					_checksums.Add(device.SerialNumber, new DeviceChecksum(this._appData, dataChecksum, this._appResources, -1));
				} else {
					_checksums[device.SerialNumber].DeviceData = dataChecksum;
				}
				// Rewrites the whole file from the in-memory map; the file is not reread in this
				// method.
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Sets the device resources checksum
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <param name="resourcesChecksum">Device resources checksum</param>
		public void SetResourcesChecksum(IHermesDevice device, int resourcesChecksum) {
			if (device == null) {
				throw new ArgumentNullException("device is null");
			}
			
			lock(_lock) {
				if (!_checksums.ContainsKey(device.SerialNumber)) {
					// A device first recorded here gets -1 device data, the same value used for
					// invalidated data.
					_checksums.Add(device.SerialNumber, new DeviceChecksum(this._appData, -1, this._appResources, resourcesChecksum));
				} else {
					_checksums[device.SerialNumber].DeviceResources = resourcesChecksum;
				}
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Sets the app checksum for all devices
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <param name="appDataChecksum">App data checksum</param>
		public void SetAppDataChecksum(IHermesDevice device, int appDataChecksum) {
			if (device == null) {
				throw new ArgumentNullException("device is null");
			}
			
			lock (_lock) {
				this._appData = appDataChecksum;
				// Reloading replaces the map with the file's contents, so the comparison below
				// uses the stored values.
				LoadChecksums();
				if (_checksums.ContainsKey(device.SerialNumber)) {
					// A changed app checksum sets device data to -1, so GetDataChecksum returns
					// the invalidated value for this device. Devices not yet in the file are not
					// added here.
					if (_checksums[device.SerialNumber].AppData != appDataChecksum) {
						// We need to update also the device data
						_checksums[device.SerialNumber].AppData = appDataChecksum;
						_checksums[device.SerialNumber].DeviceData = -1;
					}
				}
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Resets the app checksum for all devices
		/// </summary>
		public void ResetAppDataChecksum() {
			lock (_lock) {
				this._appData = -1;
				LoadChecksums();
				foreach (DeviceChecksum deviceChecksum in _checksums.Values) {
					// Every stored device gets AppData -1; device data checksums are left
					// unchanged.
					deviceChecksum.AppData = this._appData;
				}
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Sets the app resources checksum for all devices
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <param name="appResourcesChecksum">Checksum of the app's resource files</param>
		public void SetAppResourcesChecksum(IHermesDevice device, int appResourcesChecksum) {
			// device must not be null; a null throws NullReferenceException at the SerialNumber
			// lookup.
			lock(_lock) {
				this._appResources = appResourcesChecksum;
				LoadChecksums();
				if (_checksums.ContainsKey(device.SerialNumber)) {
					if (_checksums[device.SerialNumber].AppResources != appResourcesChecksum) {
						// We need to update also the device resources
						_checksums[device.SerialNumber].AppResources = appResourcesChecksum;
						_checksums[device.SerialNumber].DeviceResources = -1;
					}
				}
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Resets the app resources checksum for all devices
		/// </summary>
		public void ResetAppResourcesChecksum() {
			lock(_lock) {
				this._appResources = -1;
				LoadChecksums();
				foreach (DeviceChecksum deviceChecksum in _checksums.Values) {
					// Every stored device gets AppResources -1; device resources checksums are
					// left unchanged.
					deviceChecksum.AppResources = this._appResources;
				}
				SaveChecksums();
			}
		}
		
		/// <summary>
		/// Gets the device resources checksum
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <returns>-1 if the device is not found. The checksum otherwise</returns>
		public int GetResourcesChecksum(IHermesDevice device) {
			if (device == null) {
				throw new ArgumentNullException("device is null");
			}
			
			lock(_lock) {
				// Returns -1 for unknown devices too, so callers cannot tell an unknown device
				// from an invalidated one.
				if (_checksums.ContainsKey(device.SerialNumber)) {
					return _checksums[device.SerialNumber].DeviceResources;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// Gets the device data checksum
		/// </summary>
		/// <param name="device">IHermesDevice device interface</param>
		/// <returns>-1 if the device is not found. The checksum otherwise</returns>
		public int GetDataChecksum(IHermesDevice device) {
			if (device == null) {
				throw new ArgumentNullException("device is null");
			}
			
			lock(_lock) {
				if (_checksums.ContainsKey(device.SerialNumber)) {
					return _checksums[device.SerialNumber].DeviceData;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// Private function to load the checksums stored in the file
		/// </summary>
		private void LoadChecksums() {
			// Cleared before reading, so an exception partway leaves only the lines read so far.
			_checksums.Clear();
			
			// Check if the file exists
			if (!File.Exists(_checksumFileName)) {
				// create the file
				File.Create(_checksumFileName).Close();
				return;
			}
			
			try {
				using (StreamReader streamReader = new StreamReader(_checksumFileName)) {
					string line;
					while ((line = streamReader.ReadLine()) != null) {
						string[] rowComponents = line.Split(',');
						// Each line reads serial,appData,deviceData,appResources,deviceResources,
						// e.g. "1234,55,55,-1,-1". Lines with another field count or an unparsable
						// number are skipped, and for a repeated serial the first line wins.
						if (rowComponents.Length == 5) {
							int deviceKey = 0;
							int appData = 0;
							int deviceData = 0;
							int appResources = 0;
							int deviceResources = 0;
							if (int.TryParse(rowComponents[0], out deviceKey) &&
							    int.TryParse(rowComponents[1], out appData) &&
							    int.TryParse(rowComponents[2], out deviceData) &&
							    int.TryParse(rowComponents[3], out appResources) &&
							    int.TryParse(rowComponents[4], out deviceResources) &&
							    !_checksums.ContainsKey(deviceKey)) {
								_checksums.Add(deviceKey, new DeviceChecksum(appData, deviceData, appResources, deviceResources));
							}
						}
					}
				}
			} catch (Exception e) {
				// Only the message is kept; the original exception type and stack trace are lost.
				throw new Exception(String.Format("LoadChecksums Error: {0}", e.Message));
			}
		}
		
		/// <summary>
		/// Private function to save the checksums to the txt file
		/// </summary>
		private void SaveChecksums() {
			try {
				// StreamWriter truncates rather than appends, so the file holds exactly the
				// current map.
				using (StreamWriter streamWriter = new StreamWriter(_checksumFileName)) {
					foreach (int serial in _checksums.Keys) {
						DeviceChecksum checksums = _checksums[serial];
						streamWriter.WriteLine(String.Format("{0},{1},{2},{3},{4}",
						                                     serial,
						                                     checksums.AppData,
						                                     checksums.DeviceData,
						                                     checksums.AppResources,
						                                     checksums.DeviceResources));
					}
				}
			} catch (Exception e) {
				throw new Exception(String.Format("SaveChecksums Error: {0}", e.Message));
			}
		}
	}
}
