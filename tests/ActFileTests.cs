/*
 * Round-trips an activity through ActFile. It writes the embedded text to a temporary file, reads
 * it, writes it back over the same path and reads it again. It then checks that header fields,
 * enumerations, events, activity objects and failed signals all survive. It also checks that
 * blocks kept only as raw text come back unchanged.
 */
using System.IO;
using OBNOREX;
using Xunit;

namespace Tests
{
	public class ActFileTests
	{
		/// <summary>
		/// The text is shaped to test the reader: Briefing is two quoted strings joined with +,
		/// Description holds a \n escape, and the traffic blocks have no fields of their own.
		/// </summary>
		const string Activity = @"SIMISA@@@@@@@@@@JINX0a0t______

Tr_Activity (
	Serial ( 2 )
	Tr_Activity_Header (
		RouteID ( SOLLENEX )
		Name ( ""X67 Port Turn"" )
		Description ( ""Two\nlines"" )
		Briefing ( ""Brief"" + ""ing"" )
		StartTime ( 10 37 14 )
		Season ( 3 )
		Weather ( 1 )
		PathID ( ""T9P"" )
		Duration ( 1 58 )
		Difficulty ( 2 )
	)
	Tr_Activity_File (
		Player_Service_Definition ( ""T9""
			Player_Traffic_Definition ( 39600
				ArrivalTime ( 39600 ) DepartTime ( 39600 )
			)
			UiD ( 0 )
		)
		NextServiceUID ( 3 )
		NextActivityObjectUID ( 32787 )
		Traffic_Definition ( ""Traffic"" Service_Definition ( ""X66"" 40000 ) )
		Events (
			EventCategoryLocation (
				EventTypeLocation ( )
				ID ( 0 ) Activation_Level ( 1 ) Outcomes ( ActivitySuccess ( ) )
				Name ( Location0 ) Location ( -7307 13604 171.5 -213.25 46 ) TriggerOnStop ( 1 )
			)
			EventCategoryAction ( EventTypeAllStops ( ) ID ( 1 ) Activation_Level ( 0 ) Outcomes ( ) Name ( ""Stops"" ) )
		)
		ActivityObjects (
			ActivityObject (
				ObjectType ( WagonsList )
				Train_Config ( TrainCfg ( """" Name ( ""Loose"" ) Serial ( 1 ) MaxVelocity ( 40 0.001 ) NextWagonUID ( 2 ) Durability ( 1 )
					Engine ( UiD ( 0 ) EngineData ( ""Loco"" ""LPS"" ) )
					Wagon ( Flip ( ) WagonData ( Box1 LPS ) UiD ( 1 ) ) ) )
				Direction ( 1 ) ID ( 32786 ) Tile ( -10835 4811 -610.5 257.25 )
			)
		)
		ActivityFailedSignals ( ActivityFailedSignal ( 12 ) ActivityFailedSignal ( 40 ) )
	)
)
";

		[Fact]
		public void ReadWriteReadKeepsEveryValue()
		{
			string path = STFTests.Write(Activity);
			ActFile first = new ActFile(path);
			// The file just read is overwritten, so every assertion below checks what Write
			// produced, not the original text.
			first.Write(path);
			ActFile act = new ActFile(path);
			Tr_Activity_Header h = act.Tr_Activity.Tr_Activity_Header;
			Assert.Equal(2, act.Tr_Activity.Serial);
			Assert.Equal("SOLLENEX", h.RouteID);
			Assert.Equal("Two\nlines", h.Description);
			Assert.Equal("Briefing", h.Briefing);
			// In this text, Season 3, Weather 1 and Difficulty 2 must map to these enumeration
			// members.
			Assert.Equal(SeasonType.Winter, h.Season);
			Assert.Equal(WeatherType.Snow, h.Weather);
			Assert.Equal(Difficulty.Hard, h.Difficulty);
			Assert.Equal("T9P", h.PathID);
			Tr_Activity_File f = act.Tr_Activity.Tr_Activity_File;
			Assert.Equal("T9", f.Player_Service_Definition.Name);
			// The raw text must be identical after the first and second reads, so Write has to
			// emit it exactly as it was read.
			Assert.Equal(first.Tr_Activity.Tr_Activity_File.Player_Service_Definition.UnparsedItems, f.Player_Service_Definition.UnparsedItems);
			Assert.Contains("ArrivalTime ( 39600 )", f.Player_Service_Definition.UnparsedItems);
			Assert.Contains("Service_Definition ( \"X66\" 40000 )", f.Traffic_Definition);
			Assert.Equal(3, f.NextServiceUID);
			Assert.Equal(32787, f.NextActivityObjectUID);
			EventCategoryLocation l = (EventCategoryLocation)f.Events[0];
			// The five numbers in Location map in order to TileX, TileZ, X, Z and Size.
			Assert.Equal(new double[] { -7307, 13604, 171.5, -213.25, 46 }, new double[] { l.TileX, l.TileZ, l.X, l.Z, l.Size });
			Assert.True(l.TriggerOnStop);
			Assert.Equal("Stops", ((EventCategoryAction)f.Events[1]).Name);
			ActivityObject o = (ActivityObject)f.ActivityObjects[0];
			Assert.Equal(new double[] { 1, 32786, -10835, 4811, -610.5, 257.25 }, new double[] { o.Direction, o.ID, o.TileX, o.TileZ, o.X, o.Z });
			Wagon engine = (Wagon)o.Train_Config.TrainCfg.Wagons[0], box = (Wagon)o.Train_Config.TrainCfg.Wagons[1];
			// An Engine block gives IsEngine true, and an empty Flip ( ) gives Flip true.
			// EngineData and WagonData list the name first, then the folder.
			Assert.True(engine.IsEngine && !engine.Flip && engine.Name == "Loco" && engine.Folder == "LPS");
			Assert.True(!box.IsEngine && box.Flip && box.Name == "Box1" && box.UiD == 1);
			// Each ActivityFailedSignal number is kept in file order as a boxed int.
			Assert.Equal(new object[] { 12, 40 }, f.ActivityFailedSignals.ToArray());
		}
	}
}
