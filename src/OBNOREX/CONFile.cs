/*
 * Reads a consist file into a list of ConsistTrainset entries, one per Wagon of its TrainCfg, and
 * keeps the file name and the TrainCfg's Name. STFReader walks the tokens; Train blocks holding
 * TrainCfg are accepted, and any other token throws STFError.
 */
using System;
using System.Collections;
using System.IO;

namespace OBNOREX {
	/// <summary>
	/// A consist file: one ConsistTrainset per car, in file order.
	/// </summary>
	public class CONFile : ArrayList
	{
		// The file's name without extension, which names the consist
		public string FileName;
		// The TrainCfg's Name
		public string Description;

		public CONFile(String filenamewithpath)
		{
			FileName = Path.GetFileNameWithoutExtension(filenamewithpath);
			STFReader f = new STFReader(filenamewithpath);
			try
			{
				string token = f.ReadToken();
				while (token != "")
				{
					if (token == ")") throw new STFError(f, "Unexpected )");
					else if (String.Compare(token, "Train", true) == 0)
					{
						f.MustMatch("(");
						token = f.ReadToken();
						while (token != ")")
						{
							// ReadToken gives "" at end of file, so the Train block was never
							// closed.
							if (token == "") throw new STFError(f, "Missing )");
							else if (String.Compare(token, "TrainCfg", true) == 0)
							{
								TrainCfg trainCfg = new TrainCfg(f);
								// With several TrainCfg blocks, Description keeps the last Name
								// while every block's wagons are appended in order.
								Description = trainCfg.Name;
								foreach (Wagon w in trainCfg.Wagons)
									Add(new ConsistTrainset(w.Folder, w.Name, w.IsEngine));
							}
							else f.ThrowUnknownToken(token);
							token = f.ReadToken();
						}
					}
					else f.ThrowUnknownToken(token);
					token = f.ReadToken();
				}
			}
			finally
			{
				f.Close();
			}
		}
	}
}
