using System;

namespace OBNOREX {
	/// <summary>
	/// An error in an STF file; the message names the file and the line the reader stands on.
	/// </summary>
	public class STFError : Exception {
		public STFError(STFReader reader, string message)
			: base(String.Format("{0} line {1}: {2}", reader.FileName, reader.LineNumber, message)) {
		}
	}
}
