using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace OBNOREX {
	/// <summary>
	/// Writes an MSTS text file: UTF-16 with a byte-order mark, after the SIMISA header line.
	/// </summary>
	public class STFWriter : IDisposable {
		StreamWriter writer;

		public STFWriter(string filenamewithpath) {
			writer = new StreamWriter(filenamewithpath, false, Encoding.Unicode);
			writer.WriteLine("SIMISA@@@@@@@@@@JINX0D0t______");
			writer.WriteLine();
		}

		public void Write(string s) {
			writer.Write(s);
		}

		public void WriteLine() {
			writer.WriteLine();
		}

		public void WriteLine(string s) {
			writer.WriteLine(s);
		}

		public void WriteLine(string format, params object[] args) {
			writer.WriteLine(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a string as a quoted token, escaped the way STFReader reads it back.
		/// </summary>
		public void WriteToken(string s) {
			writer.Write("\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t") + "\"");
		}

		public void WriteItem(string name, string value) {
			writer.Write(name + " ( ");
			WriteToken(value);
			writer.WriteLine(" )");
		}

		public void WriteItem(string name, int value) {
			WriteLine("{0} ( {1} )", name, value);
		}

		public void WriteItem(string name, float value) {
			WriteLine("{0} ( {1} )", name, value);
		}

		public void WriteItem(string name, bool value) {
			WriteLine("{0} ( {1} )", name, value ? 1 : 0);
		}

		public void Close() {
			writer.Close();
		}

		public void Dispose() {
			Close();
		}
	}
}
