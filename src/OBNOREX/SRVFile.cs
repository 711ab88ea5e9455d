using System;
using System.Text;

namespace OBNOREX {
	/// <summary>
	/// A service file. Only Train_Config is parsed; every other item is kept as the text read and
	/// written back unchanged.
	/// </summary>
	public class SRVFile
	{
		// The consist the service's train uses
		public string Train_Config;

		// The text before Train_Config's brackets (through its name) and after them (through the
		// closing bracket of Service_Definition)
		string Before;
		string After;

		public SRVFile(String filenamewithpath)
		{
			STFReader f = new STFReader(filenamewithpath);
			try
			{
				string token = f.ReadToken();
				while (token != "")
				{
					if (token == ")") throw new STFError(f, "Unexpected )");
					else if (String.Compare(token, "Service_Definition", true) == 0)
					{
						f.MustMatch("(");
						StringBuilder sb = new StringBuilder();
						string text = f.ReadDelimitedToken();
						token = text.Trim();
						while (token != ")")
						{
							if (token == "") throw new STFError(f, "Missing )");
							else if (String.Compare(token, "Train_Config", true) == 0)
							{
								Before = sb.Append(text).ToString();
								sb = new StringBuilder();
								Train_Config = f.ReadStringItem();
							}
							else sb.Append(text).Append(f.ReadDelimitedItem());
							text = f.ReadDelimitedToken();
							token = text.Trim();
						}
						After = sb.Append(text).ToString();
					}
					else f.ThrowUnknownToken(token);
					token = f.ReadToken();
				}
				if (Before == null) throw new STFError(f, "Missing Train_Config statement");
			}
			finally
			{
				f.Close();
			}
		}

		public void Write(String filenameWithPath)
		{
			STFWriter f = new STFWriter(filenameWithPath);
			f.Write("Service_Definition (" + Before + " ( ");
			f.WriteToken(Train_Config);
			f.Write(" )");
			f.WriteLine(After);
			f.Close();
		}
	}
}
