using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace OBNOREX {
	/// <summary>
	/// Reads the bracketed text format of MSTS files, token by token. The whole file is read when
	/// it is opened.
	/// </summary>
	public class STFReader {
		public string FileName;
		string text;
		int pos = 0;
		// Where the white space before the last token began, and whether that token was quoted.
		int delimitedStart = 0;
		bool quoted = false;
		ArrayList blocks = new ArrayList();
		string last = "";

		public STFReader(string filenamewithpath) {
			FileName = filenamewithpath;
			using(StreamReader reader = new StreamReader(filenamewithpath, Encoding.Default, true))
				text = reader.ReadToEnd();
			if(text.StartsWith("SIMISA")) {
				pos = text.IndexOf('\n');
				if(pos == -1) pos = text.Length;
			}
		}

		public int LineNumber {
			get {
				int line = 1;
				for(int i = 0; i < pos && i < text.Length; i++)
					if(text[i] == '\n') line++;
				return line;
			}
		}

		/// <summary>
		/// The open blocks, each followed by (, then the last token read at this level.
		/// </summary>
		public string Tree {
			get {
				StringBuilder sb = new StringBuilder();
				foreach(string block in blocks) sb.Append(block).Append('(');
				return sb.Append(last).ToString();
			}
		}

		public bool Eof { get { return Peek() == -1; } }

		public int Peek() {
			return pos < text.Length ? text[pos] : -1;
		}

		/// <summary>
		/// Returns the next token, "" at the end of the file. A quoted string is returned without
		/// its quotes, escapes turned into their characters, and strings joined by + as one.
		/// </summary>
		public string ReadToken() {
			delimitedStart = pos;
			while(pos < text.Length && Char.IsWhiteSpace(text[pos])) pos++;
			quoted = false;
			if(pos >= text.Length) return "";
			string token;
			char c = text[pos];
			if(c == '(' || c == ')') {
				pos++;
				token = c.ToString();
			}
			else if(c == '"') {
				quoted = true;
				StringBuilder sb = new StringBuilder();
				ReadQuoted(sb);
				// Look past white space for a + that joins the next string to this one.
				int after = pos;
				while(true) {
					int i = pos;
					while(i < text.Length && Char.IsWhiteSpace(text[i])) i++;
					if(i >= text.Length || text[i] != '+') break;
					i++;
					while(i < text.Length && Char.IsWhiteSpace(text[i])) i++;
					if(i >= text.Length || text[i] != '"') break;
					pos = i;
					ReadQuoted(sb);
					after = pos;
				}
				pos = after;
				token = sb.ToString();
			}
			else {
				int start = pos;
				while(pos < text.Length && !Char.IsWhiteSpace(text[pos]) && text[pos] != '(' && text[pos] != ')') pos++;
				token = text.Substring(start, pos - start);
			}
			if(!quoted && token == "(") {
				blocks.Add(last);
				last = "";
			}
			else if(!quoted && token == ")" && blocks.Count > 0) {
				last = (string)blocks[blocks.Count - 1];
				blocks.RemoveAt(blocks.Count - 1);
			}
			else last = token;
			return token;
		}

		void ReadQuoted(StringBuilder sb) {
			pos++;
			while(pos < text.Length && text[pos] != '"') {
				char c = text[pos++];
				if(c == '\\' && pos < text.Length) {
					char e = text[pos++];
					if(e == 'n') sb.Append('\n');
					else if(e == 't') sb.Append('\t');
					else if(e == '"' || e == '\\') sb.Append(e);
					else sb.Append(c).Append(e);
				}
				else sb.Append(c);
			}
			if(pos >= text.Length) throw new STFError(this, "Missing \"");
			pos++;
		}

		public void MustMatch(string target) {
			string token = ReadToken();
			if(String.Compare(token, target, true) != 0)
				throw new STFError(this, target + " expected, found " + (token == "" ? "end of file" : token));
		}

		/// <summary>
		/// Skips the next value, or the whole block when it starts with (.
		/// </summary>
		public void SkipItem() {
			string token = ReadToken();
			if(quoted || token != "(") return;
			int depth = 1;
			while(depth > 0) {
				token = ReadToken();
				if(token == "") throw new STFError(this, "Missing )");
				if(quoted) continue;
				if(token == "(") depth++;
				else if(token == ")") depth--;
			}
		}

		public int ReadInt() {
			string token = ReadToken();
			int value;
			if(!int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				throw new STFError(this, "Integer expected, found " + token);
			return value;
		}

		/// <summary>
		/// Reads a number with an optional unit, and gives metres, newtons and grams for the units
		/// it knows. Any other unit leaves the number as written.
		/// </summary>
		public double ReadDouble() {
			string token = ReadToken();
			double value;
			for(int length = token.Length; length > 0; length--) {
				if(double.TryParse(token.Substring(0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
					switch(token.Substring(length).ToLower()) {
						case "cm": return value * 0.01;
						case "mm": return value * 0.001;
						case "km": return value * 1000;
						case "in": return value * 0.0254;
						case "ft": return value * 0.3048;
						case "kn": return value * 1000;
						case "t": return value * 1e6;
						case "kg": return value * 1000;
						case "lb": return value * 453.59237;
						default: return value;
					}
				}
			}
			throw new STFError(this, "Number expected, found " + token);
		}

		public string ReadStringItem() {
			MustMatch("(");
			string value = ReadToken();
			MustMatch(")");
			return value;
		}

		public int ReadIntItem() {
			MustMatch("(");
			int value = ReadInt();
			MustMatch(")");
			return value;
		}

		public double ReadDoubleItem() {
			MustMatch("(");
			double value = ReadDouble();
			MustMatch(")");
			return value;
		}

		public bool ReadBoolItem() {
			return ReadIntItem() != 0;
		}

		/// <summary>
		/// The white space before the next token and the token as written, quotes included.
		/// </summary>
		public string ReadDelimitedToken() {
			ReadToken();
			return text.Substring(delimitedStart, pos - delimitedStart);
		}

		/// <summary>
		/// The white space before the next item and the item as written, through its closing
		/// bracket when it is a block.
		/// </summary>
		public string ReadDelimitedItem() {
			int start = pos;
			SkipItem();
			return text.Substring(start, pos - start);
		}

		public void ThrowUnknownToken(string token) {
			throw new STFError(this, "Unknown token " + token);
		}

		public void Close() {
			text = "";
			pos = 0;
		}
	}
}
