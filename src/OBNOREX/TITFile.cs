/*
 * Reads a route's track item file with STFReader and keeps only its siding items. The constructor
 * walks the top-level tokens and sizes an array from the count that follows TrItemTable.
 * SidingItem and SidingTrItemData each consume their own bracketed block, so each must leave the
 * reader just past its closing bracket. Every other item type is skipped whole, and the reader is
 * closed even when parsing throws.
 */
using System;
using System.Globalization;

namespace OBNOREX {
	/// <summary>
	/// A route's track items. TrItemTable holds each SidingItem at its TrItemId; the slots of
	/// every other item type stay null.
	/// </summary>
	public class TITFile
	{
		public object[] TrItemTable;

		public TITFile(String filenamewithpath)
		{
			STFReader f = new STFReader(filenamewithpath);
			try
			{
				string token = f.ReadToken();
				while (token != "")
				{
					if (token == ")") throw new STFError(f, "Unexpected )");
					else if (String.Compare(token, "TrItemTable", true) == 0)
					{
						f.MustMatch("(");
						// The declared count sets the table size, so a SidingItem whose TrItemId
						// is at or above that count throws IndexOutOfRangeException when stored. A
						// second TrItemTable statement replaces the first.
						TrItemTable = new object[f.ReadInt()];
						token = f.ReadToken();
						while (token != ")")
						{
							if (token == "") throw new STFError(f, "Missing )");
							else if (String.Compare(token, "SidingItem", true) == 0)
							{
								SidingItem si = new SidingItem(f);
								// A later siding with the same TrItemId overwrites the earlier
								// one.
								TrItemTable[si.TrItemId] = si;
							}
							else f.SkipItem();
							token = f.ReadToken();
						}
					}
					else f.ThrowUnknownToken(token);
					token = f.ReadToken();
				}
				// Only a file with no tokens at all gets here without a table, because any other
				// top-level token is rejected above.
				if (TrItemTable == null) throw new STFError(f, "Missing TrItemTable statement");
			}
			finally
			{
				f.Close();
			}
		}
	}

	public class SidingItem
	{
		public int TrItemId;
		public string SidingName;
		public SidingTrItemData SidingTrItemData;

		//TrItemRData ( 125.3 20.1 816.2 -11282 14471 )
		public float X, Y, Z;
		public int TileX, TileZ;

		public SidingItem(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			// Sub-items may come in any order. Any that are missing keep their defaults, so a
			// siding without a TrItemId lands in slot 0.
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "TrItemId", true) == 0) TrItemId = f.ReadIntItem();
				else if (String.Compare(token, "SidingName", true) == 0) SidingName = f.ReadStringItem();
				else if (String.Compare(token, "SidingTrItemData", true) == 0) SidingTrItemData = new SidingTrItemData(f);
				else if (String.Compare(token, "TrItemRData", true) == 0)
				{
					f.MustMatch("(");
					X = (float)f.ReadDouble();
					Y = (float)f.ReadDouble();
					Z = (float)f.ReadDouble();
					TileX = f.ReadInt();
					TileZ = f.ReadInt();
					f.MustMatch(")");
				}
				else f.SkipItem();
				token = f.ReadToken();
			}
		}
	}

	//SidingTrItemData ( 00000000 13 )
	public class SidingTrItemData
	{
		// 0 on the first end of a siding, not 0 on the other
		public int Flags;
		// TrItemId of the SidingItem at the siding's other end
		public int LinkedSidingItem;

		public SidingTrItemData(STFReader f)
		{
			f.MustMatch("(");
			// The first value is parsed as hexadecimal and wraps into the sign bit, so ffff0000
			// becomes -65536, while 00000000 stays 0.
			Flags = int.Parse(f.ReadToken(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			LinkedSidingItem = f.ReadInt();
			f.MustMatch(")");
		}
	}
}
