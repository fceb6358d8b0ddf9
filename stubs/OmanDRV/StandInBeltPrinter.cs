// Stand-in for a belt printer of the ORDERMAN OmanDRV driver, which can't be had here: it writes
// the text of each job to a TextWriter and keeps the lines of each macro stored on it.
namespace ORDERMAN.OmanDRV.Hermes.Bluetooth {
	using System;
	using System.Collections.Generic;
	using System.IO;
	
	/// <summary>
	/// Stand-in belt printer
	/// </summary>
	public class StandInBeltPrinter : IBTService, IBeltPrinter
	{
		private readonly TextWriter _writer;
		
		/// <summary>
		/// A printer that prints on writer
		/// </summary>
		public StandInBeltPrinter(TextWriter writer) {
			_writer = writer;
			Macros = new Dictionary<int, IList<string>>();
		}
		
		/// <summary>
		/// Lines of each macro stored on the printer, by number
		/// </summary>
		public IDictionary<int, IList<string>> Macros { get; private set; }
		
		/// <summary>
		/// Opens a job that prints on the writer
		/// </summary>
		public IBeltPrinterJob CreateBeltPrinterJob() {
			return new Job(_writer);
		}
		
		/// <summary>
		/// Opens a macro that Write stores in Macros
		/// </summary>
		public IBeltPrinterMacro CreateBeltPrinterMacro() {
			return new Macro(Macros);
		}
		
		private class CommandList : IBeltPrinterCommands
		{
			public readonly List<string> Lines = new List<string>();
			private readonly Action _printOut;
			
			public CommandList(Action printOut) {
				_printOut = printOut;
			}
			
			public void SelectFont(int font, int spacing, BeltPrinterFontSize width, BeltPrinterFontSize height, BeltPrinterFontRotation rotation, int bold) {
			}
			
			public void PaperFeed(int length) {
				Lines.Add("");
			}
			
			public void PrintText(string text) {
				Lines.Add(text);
			}
			
			public void PrintOutJob() {
				_printOut();
			}
		}
		
		private class Job : IBeltPrinterJob
		{
			private readonly TextWriter _writer;
			private readonly CommandList _commands;
			private bool _closed;
			
			public Job(TextWriter writer) {
				_writer = writer;
				_commands = new CommandList(PrintOut);
			}
			
			public IBeltPrinterCommands Commands {
				get {
					return _commands;
				}
			}
			
			public event EventHandler<BeltprinterEventArgs> Completed;
			
			public void Close() {
				_closed = true;
			}
			
			private void PrintOut() {
				if (_closed) {
					return;
				}
				foreach (string line in _commands.Lines) {
					_writer.WriteLine(line);
				}
				if (Completed != null) {
					Completed(this, new BeltprinterEventArgs());
				}
			}
		}
		
		private class Macro : IBeltPrinterMacro
		{
			private readonly IDictionary<int, IList<string>> _macros;
			private readonly CommandList _commands = new CommandList(delegate { });
			
			public Macro(IDictionary<int, IList<string>> macros) {
				_macros = macros;
			}
			
			public IBeltPrinterCommands Commands {
				get {
					return _commands;
				}
			}
			
			public void Write(int number) {
				_macros[number] = new List<string>(_commands.Lines);
			}
		}
	}
}
