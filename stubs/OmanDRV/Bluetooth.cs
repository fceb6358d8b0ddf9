// Stand-in for the ORDERMAN OmanDRV driver, which can't be had here: only the members that
// Garverio.LaserSol calls.
namespace ORDERMAN.OmanDRV.Hermes.Bluetooth {
	using System;
	
	/// <summary>
	/// A service reachable by bluetooth
	/// </summary>
	public interface IBTService
	{
	}
	
	/// <summary>
	/// A belt printer
	/// </summary>
	public interface IBeltPrinter
	{
		/// <summary>
		/// Opens a print job
		/// </summary>
		IBeltPrinterJob CreateBeltPrinterJob();
		
		/// <summary>
		/// Opens a macro to store on the printer
		/// </summary>
		IBeltPrinterMacro CreateBeltPrinterMacro();
	}
	
	/// <summary>
	/// A print job
	/// </summary>
	public interface IBeltPrinterJob
	{
		/// <summary>
		/// Commands of the job
		/// </summary>
		IBeltPrinterCommands Commands { get; }
		
		/// <summary>
		/// Raised when the job is printed
		/// </summary>
		event EventHandler<BeltprinterEventArgs> Completed;
		
		/// <summary>
		/// Closes the job
		/// </summary>
		void Close();
	}
	
	/// <summary>
	/// A macro stored on the printer
	/// </summary>
	public interface IBeltPrinterMacro
	{
		/// <summary>
		/// Commands of the macro
		/// </summary>
		IBeltPrinterCommands Commands { get; }
		
		/// <summary>
		/// Stores the macro on the printer under number
		/// </summary>
		void Write(int number);
	}
	
	/// <summary>
	/// Commands of a job or a macro
	/// </summary>
	public interface IBeltPrinterCommands
	{
		/// <summary>
		/// Selects the font of the following text
		/// </summary>
		void SelectFont(int font, int spacing, BeltPrinterFontSize width, BeltPrinterFontSize height, BeltPrinterFontRotation rotation, int bold);
		
		/// <summary>
		/// Feeds the paper
		/// </summary>
		void PaperFeed(int length);
		
		/// <summary>
		/// Prints a text
		/// </summary>
		void PrintText(string text);
		
		/// <summary>
		/// Prints out the commands given so far
		/// </summary>
		void PrintOutJob();
	}
	
	/// <summary>
	/// Font size
	/// </summary>
	public enum BeltPrinterFontSize
	{
		Small,
		Medium,
		Large
	}
	
	/// <summary>
	/// Font rotation
	/// </summary>
	public enum BeltPrinterFontRotation
	{
		Deg0,
		Deg90,
		Deg180,
		Deg270
	}
	
	/// <summary>
	/// Event data of a print job
	/// </summary>
	public class BeltprinterEventArgs : EventArgs
	{
	}
}
