/*
 * Runs GarraDor end to end on a freshly copied MSTS tree. Each test first sets the statics the
 * program reads and its working folder. The activity tests invoke a template method by name and
 * read back the activity, service, consist, save folder and report files. The remaining tests
 * cover the siding list, roster edits, weather lookup, seasons, car picking, shipment weighting
 * and spot positions. Because all of this lives in statics and the working folder, one test's
 * setup replaces the last one's.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using GarraDor;
using OBNOREX;
using Xunit;

namespace Tests
{
	public class GarraDorTests
	{
		/// <summary>
		/// The weather test later overwrites this file by its relative name in the working folder
		/// and expects the new values to be read.
		/// </summary>
		const string Weather = "dly4792_19270101_19271231_eng.csv";

		/// <summary>
		/// A copy of the stand-in install (cp -a keeps its links), set up as Main sets it up when
		/// started from the copy's program folder.
		/// </summary>
		static string Install()
		{
			string msts = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// cp runs as a separate process, so this needs cp on the path. WaitForExit makes sure
			// the copy is finished before any file is touched.
			ProcessStartInfo cp = new ProcessStartInfo("cp", "-a \"" + FixCouplingTests.Stubs + "\" \"" + msts + "\"");
			cp.UseShellExecute = false;
			Process.Start(cp).WaitForExit();
			string program = Path.Combine(msts, "ROUTES", "SOLLENEX", "GarraDor");
			// The true argument lets the copy replace a file of the same name that may already be
			// in the copied tree.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Weather), Path.Combine(program, Weather), true);
			Environment.CurrentDirectory = program;
			OBNOREX.MSTSPath.DefaultLocation = msts;
			ActivityMaker.RouteFolder = "SOLLENEX";
			CarIDs.Read();
			return msts;
		}

		/// <summary>
		/// What Create Activity does, with the fields set as its handler sets them.
		/// </summary>
		static ActivityMaker Create(string template, Difficulty difficulty, bool noAddons, string consist)
		{
			ActivityMaker maker = new ActivityMaker();
			maker.ActivityStart = new DateTime(1927, 1, 14, 9, 0, 0);
			maker.Difficulty = difficulty;
			maker.V2Compatible = noAddons;
			maker.PlayerConsist = consist;
			maker.FillRate = 1;
			// Saves for this template are cleared first, and CreateAndCheck later asserts that
			// none matching template_*.sav remain.
			ActivityMaker.ClearGameSaves(template + ".ACT");
			// The template name is an ActivityMaker method name, so "X67" calls maker.X67() with
			// no arguments. A misspelled name gives a null MethodInfo, and Invoke on it throws
			// NullReferenceException.
			typeof(ActivityMaker).GetMethod(template).Invoke(maker, null);
			maker.GenerateRosterReport();
			return maker;
		}

		/// <summary>
		/// Runs a maker on each difficulty and checks what it leaves: the activity with static
		/// consists and a briefing, the player consist named by the service, cleared saves and
		/// the reports. Returns the last run's maker and activity.
		/// </summary>
		static ActFile CreateAndCheck(string msts, string template, bool noAddons, string consist, out ActivityMaker maker)
		{
			maker = null;
			ActFile act = null;
			// Each difficulty is a full run that overwrites the same activity file, so the act and
			// maker returned are those of the Hard run.
			foreach (Difficulty difficulty in new Difficulty[] { Difficulty.Easy, Difficulty.Medium, Difficulty.Hard })
			{
				// Deleting the report first proves that this run wrote it again.
				File.Delete("RosterReport.txt");
				maker = Create(template, difficulty, noAddons, consist);
				act = new ActFile(Path.Combine(msts, "ROUTES", "SOLLENEX", "ACTIVITIES", template + ".ACT"));
				Assert.Equal(difficulty, act.Tr_Activity.Tr_Activity_Header.Difficulty);
				Assert.NotEmpty(act.Tr_Activity.Tr_Activity_File.ActivityObjects);
				Assert.Equal(maker.Briefing, act.Tr_Activity.Tr_Activity_Header.Briefing);
				string service = act.Tr_Activity.Tr_Activity_File.Player_Service_Definition.Name;
				SRVFile srv = new SRVFile(Path.Combine(msts, "ROUTES", "SOLLENEX", "SERVICES", service + ".srv"));
				// The service named by the activity must use the consist the maker chose, and that
				// consist file must hold at least one car.
				Assert.Equal(maker.PlayerConsist, srv.Train_Config);
				Assert.NotEmpty(new CONFile(Path.Combine(msts, "TRAINS", "CONSISTS", maker.PlayerConsist + ".con")));
				Assert.Empty(Directory.GetFiles(Path.Combine(msts, "SAVES", "SOLLENEX"), template + "_*.sav"));
				Assert.True(File.Exists("RosterReport.txt"));
				Assert.StartsWith("WAYBILL, CAR, LOCATION, DESTINATION", File.ReadAllText("WaybillReport.csv"));
			}
			return act;
		}

		[Fact]
		public void X67WritesThePortTurnNorthbound()
		{
			string msts = Install();
			ActivityMaker maker;
			CreateAndCheck(msts, "X67", false, null, out maker);
			// When no consist is given, X67 uses its own name as the player consist.
			Assert.Equal("X67", maker.PlayerConsist);
			Assert.Contains("PICKUPS", maker.Briefing);
		}

		[Fact]
		public void X66WritesThePortTurnSouthboundWithAPowerConsistAndNoAddons()
		{
			string msts = Install();
			// Any consist in the copy will do. FileName is the label after TrainCfg, not the file
			// path.
			string consist = new CONFile(Directory.GetFiles(Path.Combine(msts, "TRAINS", "CONSISTS"), "*.con")[0]).FileName;
			ActivityMaker maker;
			ActFile act = CreateAndCheck(msts, "X66", true, consist, out maker);
			Assert.Equal(consist, maker.PlayerConsist);
			// With noAddons set to true, every car in every static consist must come from this
			// fixed list of folders.
			foreach (ActivityObject ao in act.Tr_Activity.Tr_Activity_File.ActivityObjects)
				foreach (Wagon wagon in ao.Train_Config.TrainCfg.Wagons)
					Assert.Contains(wagon.Folder, new string[] { "BLE-Hoppers", "SOLLENEX_Weedsprayer", "LPSBOXCAR3",
						"SOLLENEX-C1", "SOLLENEX-Cx", "SOLLENEX-E1", "LPSFLATCAR202", "SOLLENEX-InclinedRR", "SOLLENEX-L1",
						"SOLLENEX-L4", "SOLLENEX-L5", "SOLLENEXNo1", "SOLLENEXNo13", "SOLLENEXNo2", "SOLLENEXNo7" });
		}

		[Fact]
		public void T09WritesTrain9WithItsMeetAndFlagStops()
		{
			string msts = Install();
			ActivityMaker maker;
			ActFile act = CreateAndCheck(msts, "T09", false, null, out maker);
			Assert.StartsWith("MEETS:", maker.Briefing);
			Assert.Contains("SPECIAL INSTRUCTIONS", maker.Briefing);
			int stops = act.Tr_Activity.Tr_Activity_File.ActivityFailedSignals.Count;
			// Between three and five stops are recorded as failed signals, and the event list
			// holds exactly two more entries than that.
			Assert.InRange(stops, 3, 5);
			Assert.Equal(stops + 2, act.Tr_Activity.Tr_Activity_File.Events.Count);
			Assert.NotEmpty(new CONFile(Path.Combine(msts, "TRAINS", "CONSISTS", "T09A.con")));
		}

		/// <summary>
		/// Also checks each waybill's ID against the consist it was placed in: A the consist, B the
		/// car's UiD there, printed as A-B.
		/// </summary>
		[Fact]
		public void LS1WritesTheLondonSwitchAndWaybillIDsNameEachCar()
		{
			string msts = Install();
			ActivityMaker maker;
			ActFile act = CreateAndCheck(msts, "LS1", false, null, out maker);
			// Consists are keyed by activity object ID, so a waybill's A part finds the consist it
			// was placed in.
			Hashtable consists = new Hashtable();
			foreach (ActivityObject ao in act.Tr_Activity.Tr_Activity_File.ActivityObjects)
				consists[ao.ID] = ao;
			int checkedCars = 0;
			foreach (ArrayList waybills in maker.RosterRecords.Values)
				foreach (Waybill waybill in waybills)
				{
					ActivityObject ao = (ActivityObject)consists[waybill.ID.A];
					Wagon wagon = null;
					foreach (Wagon w in ao.Train_Config.TrainCfg.Wagons)
						if (w.UiD == waybill.ID.B)
							wagon = w;
					Assert.Equal(waybill.Car.Trainset.Folder, wagon.Folder);
					Assert.Equal(waybill.Car.Trainset.FileName, wagon.Name);
					// The car ID text must start with A-B and a space, so A 32786 and B 3 give
					// "32786-3 ".
					Assert.StartsWith(waybill.ID.A + "-" + waybill.ID.B + " ", maker.CarID(waybill));
					checkedCars++;
				}
			// Requiring more than one car ensures the loops actually checked something.
			Assert.True(checkedCars > 1);
		}

		[Fact]
		public void ChkSidingsPutsAConsistAtEverySpotWithALength()
		{
			string msts = Install();
			new ActivityMaker().CreateSidingTest();
			ActFile act = new ActFile(Path.Combine(msts, "ROUTES", "SOLLENEX", "ACTIVITIES", "_SidingTest.act"));
			int spots = 0;
			// Only spots with a positive Length get a consist, so the activity must hold exactly
			// that many objects.
			foreach (Spot spot in new SOLLENEXSidings(false).All)
				if (spot.Length > 0)
					spots++;
			Assert.Equal(spots, act.Tr_Activity.Tr_Activity_File.ActivityObjects.Count);
		}

		[Fact]
		public void ShowSidingsListsEachSidingOnce()
		{
			Install();
			ArrayList names = new ArrayList(new SOLLENEXSidings(false).GetSidingNames());
			foreach (Spot spot in new SOLLENEXSidings(false).All)
				if (spot.Length > 0)
					Assert.True(names.Contains(spot.Description), spot.Description);
			// Every returned name must resolve to the siding end whose Flags is 0, which is why
			// each siding appears once rather than once per end.
			foreach (string name in names)
				Assert.Equal(0, SOLLENEXSidings.GetSidingItem(name).SidingTrItemData.Flags);
		}

		[Fact]
		public void ShowRosterSavesAnEditedIDAndShowsItAgain()
		{
			string msts = Install();
			ArrayList rows = FormRoster.Rows();
			string trainsets = Path.Combine(msts, "TRAINS", "TRAINSET");
			Assert.Equal(Directory.GetFiles(trainsets, "*.wag", SearchOption.AllDirectories).Length +
				Directory.GetFiles(trainsets, "*.eng", SearchOption.AllDirectories).Length, rows.Count);
			// Columns 0 and 1 identify the car, as both the loop below and CarIDs.Get use them.
			// Column 5 is the ID being edited.
			string[] row = (string[])rows[rows.Count - 1];
			row[5] = "4711";
			FormRoster.Save(rows);
			foreach (string[] again in FormRoster.Rows())
				if (again[0] == row[0] && again[1] == row[1])
					Assert.Equal("4711", again[5]);
			// After saving, the new number shows at the end of the car's ID text.
			Assert.EndsWith(" 4711", CarIDs.Get(row[0], row[1]).ToString());
		}

		[Fact]
		public void WeatherIsThereForEveryDayOf1927Only()
		{
			Install();
			// Each record's Date must equal that day at 06:00 exactly, for every day until the
			// year changes.
			for (DateTime day = new DateTime(1927, 1, 1, 6, 0, 0); day.Year == 1927; day = day.AddDays(1))
				Assert.Equal(day, WeatherHistory.DailyDataFor(day).Date);
			Assert.Equal(WeatherType.Clear, WeatherHistory.DailyDataFor(new DateTime(1927, 2, 1)).WeatherType);
			// A day outside the file's year throws a plain Exception. Assert.Throws requires
			// exactly that type, not a subclass.
			Assert.Throws<Exception>(() => WeatherHistory.DailyDataFor(new DateTime(1928, 1, 1)));
			// Replaces the weather file with a single row. Counting from 0, maximum temperature is
			// in column 5, minimum in column 7 and rain in column 15.
			File.WriteAllText(Weather, "1927-07-01,1927,7,1,,21.5,,-3.5,,,,,,,,0.5,,0,\n");
			CultureInfo culture = CultureInfo.CurrentCulture;
			// German formatting uses a comma as the decimal separator, so 21.5 reads correctly
			// only if the parser ignores the current culture. The old culture is restored in
			// finally.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				WeatherHistory.DailyData data = WeatherHistory.DailyDataFor(new DateTime(1927, 7, 1));
				Assert.Equal(21.5f, data.MaxTempC);
				Assert.Equal(-3.5f, data.MinTempC);
				Assert.Equal(0.5f, data.Rainmm);
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void SeasonsStartInMarchJuneSeptemberAndDecember()
		{
			// Indexed by month minus 1: December starts winter, March spring, June summer and
			// September autumn.
			SeasonType[] seasons = { SeasonType.Winter, SeasonType.Winter, SeasonType.Spring, SeasonType.Spring,
				SeasonType.Spring, SeasonType.Summer, SeasonType.Summer, SeasonType.Summer, SeasonType.Autumn,
				SeasonType.Autumn, SeasonType.Autumn, SeasonType.Winter };
			for (int month = 1; month <= 12; month++)
				Assert.Equal(seasons[month - 1], ActivityMaker.SeasonFromMonth(month));
		}

		[Fact]
		public void CarListUsesUpRouteCarsButNotOtherRoads()
		{
			Install();
			CarList cars = new CarList();
			cars.Read();
			int count = cars.Count;
			// Picking by a single class leaves the list unchanged, while the array form below
			// removes the car it picks.
			Assert.NotNull(cars.RandomCar("NE SOLLENEX"));
			Assert.Equal(count, cars.Count);
			CarData caboose = cars.RandomCar(new string[] { "NE SOLLENEX" });
			Assert.False(cars.Contains(caboose));
			Assert.Equal(count - 1, cars.Count);
			Spot cn = new Spot("CN", true), mcr = new Spot("MCR", false);
			// With a class array and two spots, the car picked is from another road and stays in
			// the list.
			CarData foreign = cars.RandomCar(new string[] { "XM" }, cn, mcr);
			Assert.NotEqual("SOLLENEX", foreign.CarID.RR);
			Assert.True(cars.Contains(foreign));
			Assert.Null(cars.RandomCar("ZZ"));
			// An unknown class gives null, but the lowercase form of a known class throws.
			Assert.Throws<Exception>(() => cars.RandomCar("xm"));
		}

		[Fact]
		public void ShipmentsKeepRepeatsSoTheyWeightThePicks()
		{
			Install();
			SOLLENEXSidings sidings = new SOLLENEXSidings(false);
			// Repeated shipments are kept rather than merged, so a destination listed twice is
			// twice as likely to be picked.
			Assert.Equal(2, Count(sidings.MCR.Shipments, "XM", sidings.LMCR2));
			Assert.Equal(1, Count(sidings.MCR.Shipments, "HM COAL", sidings.LMCR3));
			Assert.Equal(0, Count(sidings.MCR.Shipments, "HM COAL", sidings.LMCR1));
			Spot spot = new Spot("Team", false), cn = new Spot("CN", true), pm = new Spot("PM", true);
			// Every destination is paired with every class, so 3 × 3 gives 9 shipments. Because cn
			// appears twice and XM appears twice, cn gets 4 XM shipments.
			spot.CreateOutgoing(new Spot[] { cn, cn, pm }, new string[] { "XM", "XM", "FM" });
			Assert.Equal(9, spot.Shipments.Count);
			Assert.Equal(4, Count(spot.Shipments, "XM", cn));
			// With no arguments, this copies the spot's outgoing shipments onto their
			// destinations, so cn gets 4 XM and pm gets 1 FM, each with the spot as destination.
			spot.CreateIncoming();
			Assert.Equal(4, Count(cn.Shipments, "XM", spot));
			Assert.Equal(1, Count(pm.Shipments, "FM", spot));
			// Explicit lists add shipments to the other spot only, so this spot's own count stays
			// at 9.
			spot.CreateIncoming(new Spot[] { pm }, new string[] { "TM" });
			Assert.Equal(1, Count(pm.Shipments, "TM", spot));
			Assert.Equal(9, spot.Shipments.Count);
		}

		static int Count(ArrayList shipments, string carClass, Spot destination)
		{
			int n = 0;
			foreach (Shipment shipment in shipments)
				if (shipment.CarClass == carClass && shipment.Destination == destination)
					n++;
			return n;
		}

		/// <summary>
		/// A spot runs its Length from its fill end to the other: L Track 1 fills from end A, L
		/// Track 2 from end B.
		/// </summary>
		[Fact]
		public void ASpotFillsFromItsFillEndOverItsLength()
		{
			Install();
			SOLLENEXSidings sidings = new SOLLENEXSidings(false);
			CarList cars = new CarList();
			cars.Read();
			foreach (Spot spot in new Spot[] { sidings.LTrack1, sidings.LTrack2 })
			{
				// GetSidingItem finds one end from the siding name, and that end's link leads to
				// the other end.
				SidingItem a = SOLLENEXSidings.GetSidingItem(spot.Description);
				SidingItem b = SOLLENEXSidings.GetSidingItem(a.SidingTrItemData.LinkedSidingItem);
				// L Track 1 fills from the named end, and L Track 2 from the linked end.
				SidingItem from = spot == sidings.LTrack1 ? a : b, to = spot == sidings.LTrack1 ? b : a;
				Assert.True(spot.Length > 0);
				AssertAt(from, spot.GetLocation(0));
				AssertAt(to, spot.GetLocation(spot.Length));
				Trainset car = ((CarData)cars[0]).Trainset, other = ((CarData)cars[1]).Trainset;
				// Half the two cars' combined length is the middle of the pair. For example, 12 m
				// and 14 m cars put it 13 m from the fill end, and GetConsistLocation must return
				// that point.
				AssertAt(spot.GetLocation((float)(car.WagFile.Length + other.WagFile.Length) / 2),
					spot.GetConsistLocation(new ArrayList { car, other }));
			}
			// CN has no track length.
			Assert.Equal(0, sidings.CN.Length);
		}

		static void AssertAt(SidingItem item, SpotLocation p)
		{
			// World position on each axis is the tile times 2048 plus the offset, compared to one
			// decimal place. For example, tile -11282 with X 125.3 gives -23105410.7.
			Assert.Equal(item.TileX * 2048.0 + item.X, p.TileX * 2048.0 + p.X, 1);
			Assert.Equal(item.TileZ * 2048.0 + item.Z, p.TileZ * 2048.0 + p.Z, 1);
		}

		static void AssertAt(SpotLocation expected, SpotLocation p)
		{
			Assert.Equal(expected.TileX * 2048.0 + expected.X, p.TileX * 2048.0 + p.X, 1);
			Assert.Equal(expected.TileZ * 2048.0 + expected.Z, p.TileZ * 2048.0 + p.Z, 1);
		}
	}
}
