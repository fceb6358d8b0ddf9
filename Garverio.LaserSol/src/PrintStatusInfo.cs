namespace Garverio.LaserSol {
	#region Using directives.
	#endregion

	/// <summary>
	/// Stores the status and warning properties
	/// </summary>
	public class PrintStatusInfo {
		private bool _showWarning;
		private bool _showError;
		private string _statusInfo;
		
		/// <summary>
		/// Default info is all false
		/// </summary>
		public PrintStatusInfo() {
			// Status text starts empty rather than null, so StatusInfo needs no null check until a
			// caller stores null.
			SetInfo(false, false, "");
		}
		
		/// <summary>
		/// Set the info stored in the object
		/// </summary>
		/// <param name="showWarning"></param>
		/// <param name="showError"></param>
		/// <param name="statusInfo"></param>
		public void SetInfo(bool showWarning, bool showError, string statusInfo) {
			_showWarning = showWarning;
			_showError = showError;
			_statusInfo = statusInfo;
		}
		
		/// <summary>
		/// Check if we need to show the warning
		/// </summary>
		public bool ShowWarning {
			get {
				return _showWarning;
			}
			set {
				_showWarning = value;
			}
		}
		
		/// <summary>
		/// Check if we need to show the error
		/// </summary>
		public bool ShowError {
			get {
				return _showError;
			}
			set {
				_showError = value;
			}
		}
		
		/// <summary>
		/// Returns the status info
		/// </summary>
		public string StatusInfo {
			get {
				return _statusInfo;
			}
			set {
				_statusInfo = value;
			}
		}
	}
}
