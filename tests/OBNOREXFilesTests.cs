/*
 * Writes short STF texts as UTF-16 files in a fresh temporary folder and checks three readers.
 * These are the track item table, a consist in the layout MakeConsist writes, and a service file
 * written back with a new Train_Config.
 */
using System;
using System.IO;
using System.Text;
using OBNOREX;
using Xunit;

namespace Tests
{
	public class OBNOREXFilesTests
	{
		static string Folder()
		{
			// A GUID in the folder name gives each call its own folder.
			string folder = Path.Combine(Path.GetTempPath(), "obnorexfiles" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		static string WriteFile(string folder, string name, string text)
		{
			string path = Path.Combine(folder, name);
			// Encoding.Unicode writes UTF-16 with a byte order mark, in front of the same header
			// line and blank line the other STF texts use.
			File.WriteAllText(path, "SIMISA@@@@@@@@@@JINX0D0t______\r\n\r\n" + text, Encoding.Unicode);
			return path;
		}

		[Fact]
		public void TitTableHoldsBothEndsOfASidingAndNullForOtherItems()
		{
			// Slot 0 is a crossover and slot 3 is a signal, so both must stay null. Slots 1 and 2
			// are the two ends of one siding, each linking to the other.
			string path = WriteFile(Folder(), "route.tit",
				"TrItemTable ( 4\n" +
				"\tCrossoverItem ( TrItemId ( 0 ) TrItemRData ( 1 2 3 4 5 ) CrossoverTrItemData ( 1 2 ) )\n" +
				"\tSidingItem ( TrItemId ( 1 ) TrItemSData ( 31.5 00000000 ) TrItemRData ( 125.3 20.1 816.2 -11282 14471 ) SidingTrItemData ( 00000000 2 ) SidingName ( \"L Track 1\" ) )\n" +
				"\tSidingItem ( TrItemId ( 2 ) TrItemSData ( 90 00000000 ) TrItemRData ( -10.5 20.1 900 -11282 14472 ) SidingTrItemData ( ffff0000 1 ) SidingName ( \"L Track 1\" ) )\n" +
				"\tSignalItem ( TrItemId ( 3 ) TrSignalType ( 00000000 0 0.0 \"x\" ) )\n" +
				")\n");

			TITFile tit = new TITFile(path);

			Assert.Equal(4, tit.TrItemTable.Length);
			Assert.Null(tit.TrItemTable[0]);
			Assert.Null(tit.TrItemTable[3]);
			SidingItem first = (SidingItem)tit.TrItemTable[1];
			SidingItem other = (SidingItem)tit.TrItemTable[2];
			Assert.Equal("L Track 1", first.SidingName);
			Assert.Equal(0, first.SidingTrItemData.Flags);
			Assert.Equal(2, first.SidingTrItemData.LinkedSidingItem);
			// Hex ffff0000 wraps to a negative int, which gives the far end non-zero Flags.
			Assert.Equal(unchecked((int)0xffff0000), other.SidingTrItemData.Flags);
			Assert.Equal(1, other.SidingTrItemData.LinkedSidingItem);
			// The coordinates are compared as floats, since the reader narrows each double it
			// reads to float.
			Assert.Equal(new float[] { 125.3f, 20.1f, 816.2f }, new float[] { first.X, first.Y, first.Z });
			Assert.Equal(-11282, first.TileX);
			Assert.Equal(14472, other.TileZ);
		}

		[Fact]
		public void ConsistInMakeConsistLayoutReadsBackItsCars()
		{
			// The layout ActivityMaker.MakeConsist writes, with a quoted name and a Flip as MSTS has them.
			string path = WriteFile(Folder(), "PlayerConsist.con",
				"Train (\n" +
				"\tTrainCfg ( PlayerConsist\n" +
				"\t\tName ( \"Power for the yard\" )\n" +
				"\t\tSerial ( 7 )\n" +
				"\t\tMaxVelocity ( 35.76320 0.67608 )\n" +
				"\t\tNextWagonUID ( 2 )\n" +
				"\t\tDurability ( 1.00000 )\n" +
				"\t\tEngine (\n\t\t\tUiD ( 0 )\n\t\t\tEngineData ( GP9 SOLLENEX_GP9 )\n\t\t)\n" +
				"\t\tWagon (\n\t\t\tFlip ( )\n\t\t\tUiD ( 1 )\n\t\t\tWagonData  ( \"Box car 12\" \"SOLLENEX Box\" )\n\t\t)\n" +
				"\t)\n" +
				")\n");

			CONFile con = new CONFile(path);

			// The bare word after TrainCfg becomes FileName, and the quoted Name becomes
			// Description.
			Assert.Equal("PlayerConsist", con.FileName);
			Assert.Equal("Power for the yard", con.Description);
			Assert.Equal(2, con.Count);
			ConsistTrainset engine = (ConsistTrainset)con[0];
			ConsistTrainset wagon = (ConsistTrainset)con[1];
			// EngineData and WagonData give the file name first, then the folder. Quoted names
			// with spaces read as one value, and the double space before WagonData's bracket is
			// accepted.
			Assert.Equal(new object[] { "SOLLENEX_GP9", "GP9", true }, new object[] { engine.Folder, engine.File, engine.IsEngine });
			Assert.Equal(new object[] { "SOLLENEX Box", "Box car 12", false }, new object[] { wagon.Folder, wagon.File, wagon.IsEngine });
		}

		[Fact]
		public void ServiceWritesNewTrainConfigAndKeepsOtherItems()
		{
			string folder = Folder();
			string body =
				"Service_Definition (\n" +
				"\tSerial ( 1 )\n" +
				"\tName ( \"L2ReadyTrack\" )\n" +
				"\tTrain_Config ( \"OldConsist\" )\n" +
				"\tPathID ( \"ReadyTrack\" )\n" +
				"\tMaxWheelAcceleration ( 0 )\n" +
				"\tEfficiency ( 0.9 )\n" +
				"\tTimeTable (\n\t\tStartTime ( 36000 )\n\t\tIdx ( 0 )\n\t)\n" +
				")";
			string path = WriteFile(folder, "L2ReadyTrack.srv", body + "\n");

			SRVFile srv = new SRVFile(path);
			Assert.Equal("OldConsist", srv.Train_Config);
			srv.Train_Config = "PlayerConsist";
			string written = Path.Combine(folder, "written.srv");
			srv.Write(written);

			Assert.Equal("PlayerConsist", new SRVFile(written).Train_Config);
			// The whole block must come back with only the consist name changed, so Write keeps
			// the items it does not model, along with their order and tabs.
			Assert.Contains(body.Replace("OldConsist", "PlayerConsist"), File.ReadAllText(written));
		}
	}
}
