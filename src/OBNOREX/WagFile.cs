/*
 * Reads a Wagon or Engine block from an STF file through STFReader, keeping its label, shape,
 * freight animation, length, name and sound file, and marks engines. Other top-level items are
 * skipped, and the reader is closed whether parsing succeeds or fails.
 */
using System;

namespace OBNOREX {
	public class WagFile {
		public bool IsEngine = false;
		public string Label, Name, WagonShape, FreightAnim, SoundFile;
		/// <summary>
		/// Kept when the file has no Size entry.
		/// </summary>
		public double Length = 12;

		public WagFile(string filenamewithpath) {
			WagFileInit(filenamewithpath, false);
		}

		public WagFile(string filenamewithpath, bool ignoreErrors) {
			WagFileInit(filenamewithpath, ignoreErrors);
		}

		public void WagFileInit(string filenamewithpath, bool ignoreErrors) {
			STFReader stf = new STFReader(filenamewithpath);
			try {
				string token = stf.ReadToken();
				// An empty token marks the end of the file.
				while(token != "") {
					if(token == ")") throw new STFError(stf, "Unexpected )");
					else if(token == "(") stf.SkipItem();
					else if(String.Compare(token,"Wagon",true) == 0 || String.Compare(token,"Engine",true) == 0) {
						if(String.Compare(token,"Engine",true) == 0) IsEngine = true;
						stf.MustMatch("(");
						Label = stf.ReadToken();
						token = stf.ReadToken();
						while(token != ")") {
							if(token == "") throw new STFError(stf, "Missing )");
							else if(String.Compare(token,"WagonShape",true) == 0) WagonShape = stf.ReadStringItem();
							else if(String.Compare(token,"FreightAnim",true) == 0) {
								stf.MustMatch("(");
								FreightAnim = stf.ReadToken();
								// The two tokens after the animation name are read and discarded.
								stf.ReadToken();
								stf.ReadToken();
								stf.MustMatch(")");
							}
							else if(String.Compare(token,"Size",true) == 0) {
								stf.MustMatch("(");
								stf.ReadToken();
								stf.ReadToken();
								// Only the third Size value is kept as Length; the first two are
								// skipped.
								Length = stf.ReadDouble();
								stf.MustMatch(")");
							}
							else if(String.Compare(token,"Name",true) == 0) {
								stf.MustMatch("(");
								Name = stf.ReadToken();
								stf.MustMatch(")");
							}
							else if(String.Compare(token,"Sound",true) == 0) {
								stf.MustMatch("(");
								SoundFile = stf.ReadToken();
								stf.MustMatch(")");
							}
							else stf.SkipItem();
							token = stf.ReadToken();
						}
					}
					else stf.SkipItem();
					token = stf.ReadToken();
				}
			}
			catch(Exception e) {
				// With ignoreErrors, parsing stops at the error and the fields keep whatever was
				// read before it.
				if(!ignoreErrors) throw e;
			}
			finally {
				stf.Close();
			}
		}
	}
}
