/*
 * Reads, builds and writes activity files in a parenthesised token format. Most classes mirror one
 * block: the STFReader constructor consumes the opening "(" and loops over tokens until the
 * matching ")", and WriteItem emits the same block with fixed tab indentation. ActFile drives the
 * load through Tr_Activity, which nests Tr_Activity_Header and Tr_Activity_File; these hold
 * events, activity objects, failed signals and a player service definition whose body is kept as
 * raw text. Other constructors build a new activity in memory, and Tr_Activity_File then appends
 * location events and static consists, taking their IDs from its counters. Output follows each
 * WriteItem's fixed order rather than the order read, and an unknown token stops the load with an
 * error instead of being dropped.
 */
using System;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace OBNOREX {
	/// <summary>
	/// Top-level holder for one activity, either built in memory from a name, route and player
	/// service or loaded from a file, and saved through Write.
	/// </summary>
	public class ActFile
	{
		public Tr_Activity Tr_Activity;


		public ActFile(String name, String routeID, String player_Service_Name)
		{
			// For a new activity, the header derives PathID from the player service name and the
			// file block gets a default service definition for that service.
			Tr_Activity = new Tr_Activity(name, routeID, player_Service_Name);
		}

		/// <summary>
		/// Reads tokens until ReadToken returns an empty string, which the loop treats as end of
		/// input. Only a Tr_Activity block is accepted at top level, a stray parenthesis or any
		/// other token raises an error, and a second Tr_Activity block would replace the first.
		/// </summary>
		public ActFile(String filenamewithpath) 
		{
			STFReader f = new STFReader(filenamewithpath);
			try
			{
				string token = f.ReadToken();
				while (token != "")
				{
					if (token == ")") throw new STFError(f, "Unexpected )");
					else if (token == "(") f.ThrowUnknownToken(token);
					else if (String.Compare(token, "Tr_Activity", true) == 0)
						Tr_Activity = new Tr_Activity(f);
					else f.ThrowUnknownToken(token);

					token = f.ReadToken();
				}
				// A file with no Tr_Activity block is rejected, so later calls such as Write can
				// rely on Tr_Activity being set.
				if (Tr_Activity == null) throw new STFError(f, "Missing Tr_Activity statement"); 
			}
			finally
			{
				// Closing in the finally block releases the reader whether parsing succeeds or
				// throws.
				f.Close();
			}
		}

		/// <summary>
		/// Writes the whole tree through Tr_Activity.WriteItem; both constructors leave Tr_Activity
		/// set when they complete.
		/// </summary>
		public void Write(String filenameWithPath) 
		{
			STFWriter f = new STFWriter(filenameWithPath);
			try
			{
				Tr_Activity.WriteItem(f);
			}
			finally
			{
				// The writer is closed even when a nested WriteItem throws, for example on a
				// missing player service definition.
				f.Close();
			}
		}
	}

	/// <summary>
	/// Root block of the activity: a Serial number, an optional header and a required
	/// Tr_Activity_File.
	/// </summary>
	public class Tr_Activity {
		public int Serial = 1;
		public Tr_Activity_Header Tr_Activity_Header;
		public Tr_Activity_File Tr_Activity_File;

		/// <summary>
		/// Children may appear in any order, and a repeated child replaces the earlier one. The
		/// header is optional, but a missing Tr_Activity_File fails the load because WriteItem uses
		/// it unconditionally.
		/// </summary>
		public Tr_Activity(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "Tr_Activity_File", true) == 0) 
					Tr_Activity_File = new Tr_Activity_File(f); 
				else if (String.Compare(token, "Serial", true) == 0) 
					Serial = f.ReadIntItem();
				else if (String.Compare(token, "Tr_Activity_Header", true) == 0) 
					Tr_Activity_Header = new Tr_Activity_Header(f); 
				else throw new STFError(f, "Unknown token " + token);
				token = f.ReadToken();
			}
			if (Tr_Activity_File == null) throw new STFError(f, "Missing Tr_Activity_File statement"); 
		}

		public Tr_Activity(String name, String routeID, String player_Service_Name)
		{
			Tr_Activity_Header = new Tr_Activity_Header(name, routeID, player_Service_Name);
			Tr_Activity_File = new Tr_Activity_File(player_Service_Name);
		}

		/// <summary>
		/// Rebuilds both children for a different player service. Name and RouteID are carried
		/// over, but every other header field returns to its default, and the new Tr_Activity_File
		/// starts with no events or activity objects. Tr_Activity_Header must not be null when this
		/// is called.
		/// </summary>
		public void SetPlayerService(String player_Service_Name)
		{
			Tr_Activity_Header = new Tr_Activity_Header(Tr_Activity_Header.Name, Tr_Activity_Header.RouteID, player_Service_Name);
			Tr_Activity_File = new Tr_Activity_File(player_Service_Name);
		}

		/// <summary>
		/// Serial comes first, then the header only when present, then the file block; the final
		/// ")" closes the opening line.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("Tr_Activity (");
			f.WriteItem("	Serial", Serial);

			if (Tr_Activity_Header != null)
				Tr_Activity_Header.WriteItem(f);

			Tr_Activity_File.WriteItem(f);

			f.WriteLine(")");
		}
	}

	/// <summary>
	/// Header settings for an activity; the field initialisers are the values used for a new
	/// activity and for any item a loaded header omits.
	/// </summary>
	public class Tr_Activity_Header {
		public string RouteID;
		public string Name;
		public string Description = " ";
		public string Briefing = " ";
		public int CompleteActivity = 1;
		public int Type = 0;
		public int Mode = 2;
		public StartTime StartTime = new StartTime(10, 0, 0);
		public SeasonType Season = SeasonType.Summer;
		public WeatherType Weather = WeatherType.Clear;
		public string PathID;
		public int StartingSpeed = 0;
		public Duration Duration = new Duration(1, 0);
		public Difficulty Difficulty = Difficulty.Easy;
		public int Animals = 100;
		public int FuelWater = 100;
		public int FuelCoal = 100;
		public int FuelDiesel = 100;

		/// <summary>
		/// Every item is optional and may appear in any order. Season, Weather and Difficulty are
		/// read as ints and cast to their enums without a range check, so an unlisted number is
		/// kept and written back as the same number.
		/// </summary>
		public Tr_Activity_Header(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "RouteID", true) == 0) RouteID = f.ReadStringItem();
				else if (String.Compare(token, "Name", true) == 0) Name = f.ReadStringItem();
				else if (String.Compare(token, "Description", true) == 0) Description = f.ReadStringItem();
				else if (String.Compare(token, "Briefing", true) == 0) Briefing = f.ReadStringItem();
				else if (String.Compare(token, "CompleteActivity", true) == 0) CompleteActivity = f.ReadIntItem();
				else if (String.Compare(token, "Type", true) == 0) Type = f.ReadIntItem();
				else if (String.Compare(token, "Mode", true) == 0) Mode = f.ReadIntItem();
				else if (String.Compare(token, "StartTime", true) == 0) StartTime = new StartTime(f);
				else if (String.Compare(token, "Season", true) == 0) Season = (SeasonType)f.ReadIntItem();
				else if (String.Compare(token, "Weather", true) == 0) Weather = (WeatherType)f.ReadIntItem();
				else if (String.Compare(token, "PathID", true) == 0) PathID = f.ReadStringItem();
				else if (String.Compare(token, "StartingSpeed", true) == 0) StartingSpeed = f.ReadIntItem();
				else if (String.Compare(token, "Duration", true) == 0) Duration = new Duration(f);
				else if (String.Compare(token, "Difficulty", true) == 0) Difficulty = (Difficulty )f.ReadIntItem();
				else if (String.Compare(token, "Animals", true) == 0) Animals = f.ReadIntItem();
				else if (String.Compare(token, "FuelWater", true) == 0) FuelWater = f.ReadIntItem();
				else if (String.Compare(token, "FuelCoal", true) == 0) FuelCoal = f.ReadIntItem();
				else if (String.Compare(token, "FuelDiesel", true) == 0) FuelDiesel = f.ReadIntItem();
				else throw new STFError(f, "Unknown token " + token);
				token = f.ReadToken();
			}
		}

		/// <summary>
		/// Only Name, RouteID and PathID are set here; all other fields keep their initialiser
		/// values.
		/// </summary>
		public Tr_Activity_Header(String name, string routeID, string player_Service_Name)
		{
			Name = name;
			RouteID  = routeID;
			// PathID is hard coded for the known player services
			if (player_Service_Name == "_L2SBCarshop4")  PathID = "CarshopSB";
			else if (player_Service_Name == "L2ReadyTrack")  PathID = "ReadyTrack";
			else if (player_Service_Name == "L2NorthLead")  PathID = "NorthLead";
			else if (player_Service_Name == "T9")  PathID = "T9P";
			else Debug.Assert(false, "TODO - handle player service definitions");
		}

		/// <summary>
		/// Every item is written, in this fixed order, so items absent from a loaded file appear in
		/// the output with their default values.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("	Tr_Activity_Header (");
			f.WriteItem("		RouteID", RouteID);
			f.WriteItem("		Name", Name);
			f.WriteItem("		Description", Description);
			f.WriteItem("		Briefing", Briefing);
			f.WriteItem("		CompleteActivity", CompleteActivity);
			f.WriteItem("		Type", Type);
			f.WriteItem("		Mode", Mode);
			StartTime.WriteItem(f);
			f.WriteItem("		Season", (int)Season);
			f.WriteItem("		Weather", (int)Weather);
			f.WriteItem("		PathID", PathID);
			f.WriteItem("		StartingSpeed", StartingSpeed);
			Duration.WriteItem(f);
			f.WriteItem("		Difficulty", (int) Difficulty);
			f.WriteItem("		Animals", Animals);
			f.WriteItem("		FuelWater", FuelWater);
			f.WriteItem("		FuelCoal", FuelCoal);
			f.WriteItem("		FuelDiesel", FuelDiesel);

			f.WriteLine("	)");
		}
	}

	/// <summary>
	/// Start time of the activity, held as three bare integers inside one parenthesised item.
	/// </summary>
	public class StartTime {

		//StartTime ( 10 37 14 )

		int Hour;
		int Minute;
		int Second;

		public StartTime(int h, int m, int s)
		{
			Hour = h;
			Minute = m;
			Second = s;
		}

		/// <summary>
		/// Expects exactly three integers between the parentheses. No range check is made, so an
		/// hour above 23 or a minute above 59 passes through unchanged.
		/// </summary>
		public StartTime(STFReader f)
		{
			f.MustMatch("(");
			Hour = f.ReadInt();
			Minute = f.ReadInt();
			Second = f.ReadInt();
			f.MustMatch(")");
		}

		public void WriteItem(STFWriter f)
		{
			// Example: the header default of 10, 0, 0 is written as StartTime ( 10 0 0 ).
			f.WriteLine(String.Format("		StartTime ( {0} {1} {2} )", Hour, Minute, Second));
		}
	}

	/// <summary>
	/// Activity length in hours and minutes; the header default of 1, 0 means one hour.
	/// </summary>
	public class Duration {

		//Duration ( 1 58 )

		int Hour;
		int Minute;

		public Duration(int h, int m)
		{
			Hour = h;
			Minute = m;
		}

		/// <summary>
		/// Reads exactly two integers; any other content before the closing parenthesis makes
		/// MustMatch fail.
		/// </summary>
		public Duration(STFReader f)
		{
			f.MustMatch("(");
			Hour = f.ReadInt();
			Minute = f.ReadInt();
			f.MustMatch(")");
		}

		public void WriteItem(STFWriter f)
		{
			f.WriteLine(String.Format("		Duration ( {0} {1} )", Hour, Minute));
		}
	}

	/// <summary>
	/// Body of the activity: player service, ID counters, events, static objects, failed signals
	/// and three items kept as raw text. The collections start empty, so WriteItem and the Add
	/// methods also work when a loaded file lacks those blocks.
	/// </summary>
	public class Tr_Activity_File {
		public Player_Service_Definition Player_Service_Definition = null;

		public int NextServiceUID = 1;
		/// <summary>
		/// AddStaticConsist takes the current value as the new object's ID and then increments it;
		/// ClearStaticConsists restores this starting value.
		/// </summary>
		public int NextActivityObjectUID = 32786;

		public ActivityObjects ActivityObjects = new ActivityObjects();

		// This is a list of ints
		public ActivityFailedSignals ActivityFailedSignals = new ActivityFailedSignals();

		public Events Events = new Events();


		/// <summary>
		/// This field, PlatformNumPassengersWaiting and ActivityRestrictedSpeedZones hold the text
		/// returned by ReadDelimitedItem. Null means the item was absent, and WriteItem then leaves
		/// it out.
		/// </summary>
		public string Traffic_Definition = null;
		private string PlatformNumPassengersWaiting = null;
		private string ActivityRestrictedSpeedZones = null;

		/// <summary>
		/// Any child may be missing or out of order; only Player_Service_Definition is required
		/// later, since WriteItem throws without it.
		/// </summary>
		public Tr_Activity_File(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "Player_Service_Definition", true) == 0) 
					Player_Service_Definition = new Player_Service_Definition(f); 
				else if (String.Compare(token, "NextServiceUID", true) == 0) 
					NextServiceUID = f.ReadIntItem(); 
				else if (String.Compare(token, "NextActivityObjectUID", true) == 0) 
					NextActivityObjectUID = f.ReadIntItem(); 
				else if (String.Compare(token, "Events", true) == 0) 
					Events = new Events(f);
				else if (String.Compare(token, "Traffic_Definition", true) == 0) 
					Traffic_Definition = f.ReadDelimitedItem(); 
				else if (String.Compare(token, "ActivityObjects", true) == 0) 
					ActivityObjects = new ActivityObjects(f); 
				else if (String.Compare(token, "ActivityFailedSignals", true) == 0) 
					ActivityFailedSignals = new ActivityFailedSignals(f); 
				else if (String.Compare(token, "PlatformNumPassengersWaiting", true) == 0) 
					PlatformNumPassengersWaiting = f.ReadDelimitedItem(); 
				else if (String.Compare(token, "ActivityRestrictedSpeedZones", true) == 0) 
					ActivityRestrictedSpeedZones = f.ReadDelimitedItem(); 
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public Tr_Activity_File(string player_Service_Name)
		{
			Player_Service_Definition = new Player_Service_Definition(player_Service_Name);
			ActivityObjects = new ActivityObjects();
		}

		/// <summary>
		/// Children are written in a fixed order. Events, ActivityObjects and ActivityFailedSignals
		/// each omit their block when empty, and the raw-text items are written after their keyword
		/// exactly as stored.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("	Tr_Activity_File (");
			// A missing player service definition aborts the write with an exception.
			if (Player_Service_Definition == null) throw new Exception("Missing Player Service Definition");
			Player_Service_Definition.WriteItem(f);
			f.WriteItem("		NextServiceUID", NextServiceUID);
			f.WriteItem("		NextActivityObjectUID", NextActivityObjectUID);
			if (Traffic_Definition != null)
			{
				f.Write("		Traffic_Definition ");
				f.WriteLine(Traffic_Definition);
			}
			Events.WriteItem(f);
			ActivityObjects.WriteItem(f);
			ActivityFailedSignals.WriteItem(f);
			if (PlatformNumPassengersWaiting != null)
			{
				f.Write("		PlatformNumPassengersWaiting ");
				f.WriteLine(PlatformNumPassengersWaiting);
			}
			if (ActivityRestrictedSpeedZones != null)
            {
				f.Write("		ActivityRestrictedSpeedZones ");
				f.WriteLine(ActivityRestrictedSpeedZones);
			}
			f.WriteLine("	)");
		}

		// Returns the EventID which allows the Event to be modified eg. the Triggering Action
		public int AddActivitySuccessEvent(int tileX, int tileZ, float x, float y, float size)
		{
			// The new event's ID is the current count, and ArrayList.Add returns the index of the
			// appended item. For example, with two events already present the new event gets ID 2
			// and name Location2, and the method returns 2.
			int eventID = Events.Count; // eventID starts at 0
			return Events.Add(new EventCategoryLocation(eventID, tileX, tileZ, x, y, size));
		}

		/// <summary>
		/// Removes every static consist and restores the first ID, so the next AddStaticConsist
		/// returns 32786 again; events are left untouched.
		/// </summary>
		public void ClearStaticConsists()
		{
			NextActivityObjectUID = 32786; // Reset to original first value
			ActivityObjects.Clear();
		}

		// Returns the ActivityObject.ID which allows the ActivityObject to be modified eg. the Triggering Event
		public int AddStaticConsist(int tileX, int tileZ, float x, float y, int direction, Trainset trainset, bool flip, string name)
		{
			// The counter becomes the object's ID before the increment. Two calls on a fresh file
			// return 32786 and then 32787, leaving NextActivityObjectUID at 32788.
			int activityObjectID = NextActivityObjectUID;
			ActivityObject ao = new ActivityObject(NextActivityObjectUID, tileX, tileZ, x, y, direction, trainset, flip);
			// Overwrites the default "Loose consist." name that TrainCfg starts with.
			ao.Train_Config.TrainCfg.Name = name;
			ActivityObjects.Add(ao);
			NextActivityObjectUID++;
			return activityObjectID;
		}

		// Accepts arrayList of trainsets - may be one or more Wagons or Engine&Wagon combinations
		// Returns the ActivityObject.ID which allows the ActivityObject to be modified eg. the Triggering Event
		public int AddStaticConsist(int tileX, int tileZ, float x, float y, int direction, ArrayList trainsetList, bool flip, string name)
		{
			// Builds one consist from the whole list. TrainCfg reverses the passed list in place,
			// so the caller sees its order changed after this call.
			int activityObjectID = NextActivityObjectUID;
			ActivityObject ao = new ActivityObject(NextActivityObjectUID, tileX, tileZ, x, y, direction, trainsetList, flip);
			ao.Train_Config.TrainCfg.Name = name;
			ActivityObjects.Add(ao);
			NextActivityObjectUID++;
			return activityObjectID;
		}
	}

	/// <summary>
	/// Event list holding EventCategoryLocation and EventCategoryAction objects in read or
	/// insertion order.
	/// </summary>
	public class Events : ArrayList
	{
		/// <summary>
		/// Only the two event categories are accepted, and each is appended in the order it
		/// appears.
		/// </summary>
		public Events(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "EventCategoryLocation", true) == 0) 
					Add(new EventCategoryLocation(f));
				else if (String.Compare(token, "EventCategoryAction", true) == 0) 
					Add(new EventCategoryAction(f));
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public Events() {}

		public void WriteItem(STFWriter f)
		{
			// An empty list writes nothing, so the Events block is absent from the output.
			if (this.Count > 0)
            {
				f.WriteLine("		Events (");
				foreach (Object e in this)
				{
					// Dispatch is on the exact runtime type, so any other object in the list,
					// including a subclass of either category, throws when writing.
					if (e.GetType() == typeof(EventCategoryLocation))
                    {
						((EventCategoryLocation)e).WriteItem(f);
					}
					else
					if (e.GetType() == typeof(EventCategoryAction))
					{
						((EventCategoryAction)e).WriteItem(f);
					}
					else throw new Exception("Unknown event category");
				}
				f.WriteLine("		)");
			}
		}
	}

	/// <summary>
	/// Location event: an ID, activation level, outcomes, name, optional completion text, a
	/// Location made of tile numbers plus X, Z and Size, and a TriggerOnStop flag.
	/// </summary>
	public class EventCategoryLocation {
		//ID ( 3 )
		public int ID;

		//Activation_Level ( 1 )
		public int Activation_Level;

		//Outcomes ( Outcomes_ActivitySuccess )
		public Outcomes Outcomes = new Outcomes();

		//TextToDisplayOnCompletionIfNotTriggered ("Train delay.") 
		public string TextToDisplayOnCompletionIfNotTriggered = null;

		//Name ( "170487_10361" )
		public string Name;

		//Location ( -7307 13604 17112592 -21361416 469 )
		public int TileX;
		public int TileZ;
		public double X;
		public double Z;
		public double Size;

		//TriggerOnStop ( 1 )
		public bool TriggerOnStop;


		/// <summary>
		/// Fields absent from the input keep their defaults: ints are zero, TriggerOnStop is false,
		/// Name is null and the outcome list is empty.
		/// </summary>
		public EventCategoryLocation(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "EventTypeLocation", true) == 0) 
				{ 
					// EventTypeLocation has no parameters so nothing saved
					f.MustMatch("(");
					f.MustMatch(")"); 
				}
				else if (String.Compare(token, "ID", true) == 0) 
					ID = f.ReadIntItem(); 
				else if (String.Compare(token, "Activation_Level", true) == 0) 
					Activation_Level = f.ReadIntItem(); 
				else if (String.Compare(token, "Outcomes", true) == 0) 
					Outcomes = new Outcomes(f);
				else if (String.Compare(token, "Name", true) == 0) 
					Name = f.ReadStringItem(); 
				else if (String.Compare(token, "TextToDisplayOnCompletionIfNotTriggered", true) == 0) 
					TextToDisplayOnCompletionIfNotTriggered = f.ReadStringItem(); 
				else if (String.Compare(token, "Location", true) == 0)
				{
					// Location holds two integer tile numbers followed by three decimals, read as
					// X, Z and Size in that order.
					f.MustMatch("("); 
					TileX = f.ReadInt();
					TileZ = f.ReadInt();
					X = f.ReadDouble();
					Z = f.ReadDouble();
					Size = f.ReadDouble();
					f.MustMatch(")");
				}
				else if (String.Compare(token, "TriggerOnStop", true) == 0)
					TriggerOnStop = f.ReadBoolItem(); 
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		/// <summary>
		/// The EventTypeLocation marker is always written because the reader only checks it and
		/// keeps nothing. The completion text is written only when it was read or set.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("			EventCategoryLocation (");
            f.WriteLine("				EventTypeLocation (  )");
			//ID ( 3 )
			f.WriteItem("				ID", ID);

			//Activation_Level ( 1 )
			f.WriteItem("				Activation_Level", Activation_Level);

			//Outcomes ( Outcomes_ActivitySuccess )
			Outcomes.WriteItem(f);

			//TextToDisplayOnCompletionIfNotTriggered ("Train delay.") 
			if (TextToDisplayOnCompletionIfNotTriggered != null)
				f.WriteItem("				TextToDisplayOnCompletionIfNotTriggered", TextToDisplayOnCompletionIfNotTriggered);


			//Name ( "170487_10361" )
			f.WriteItem("				Name", Name);

			//Location ( -7307 13604 17112592 -21361416 469 )
			f.WriteLine(String.Format("				Location ( {0} {1} {2} {3} {4} )", TileX, TileZ, X, Z, Size));

			//TriggerOnStop ( 1 )
			f.WriteItem("				TriggerOnStop", TriggerOnStop);

			f.WriteLine("			)");
		}

		/// <summary>
		/// Builds a location event with one ActivitySuccess outcome, activation level 1 and
		/// TriggerOnStop off; the float arguments widen to the double fields. Example: id 3 gives
		/// the name Location3.
		/// </summary>
		public EventCategoryLocation(int id, int tileX, int tileZ, float x, float z, float size)
		{
			TileX = tileX;
			TileZ = tileZ;
			X = x;
			Z = z;
			Size = size;

			ID = id;
			Activation_Level = 1;
			Name = String.Format("Location{0}", ID);
			TriggerOnStop = false;
			Outcomes.Add(new ActivitySuccess());
		}
	}

	/// <summary>
	/// Action event with the same ID, activation level, outcome and name items as the location
	/// event but no location; its type marker is EventTypeAllStops.
	/// </summary>
	public class EventCategoryAction
	{
		//ID ( 3 )
		public int ID;

		//Activation_Level ( 1 )
		public int Activation_Level;

		//Outcomes ( Outcomes_ActivitySuccess )
		public Outcomes Outcomes = new Outcomes();

		//Name ( "170487_10361" )
		public string Name;

		/// <summary>
		/// Example: id 5 gives the name Action5, with one ActivitySuccess outcome and activation
		/// level 1.
		/// </summary>
		public EventCategoryAction(int id)
		{
			ID = id;
			Activation_Level = 1;
			Outcomes.Add(new ActivitySuccess());
			Name = String.Format("Action{0}", ID);
		}

		/// <summary>
		/// The EventTypeAllStops marker carries no data and is only checked for its empty
		/// parentheses.
		/// </summary>
		public EventCategoryAction(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "EventTypeAllStops", true) == 0) 
				{
					// EventTypeAllStops has no parameters so nothing saved
					f.MustMatch("(");
					f.MustMatch(")");
				}
				else if (String.Compare(token, "ID", true) == 0) 
					ID = f.ReadIntItem();
				
				else if (String.Compare(token, "Activation_Level", true) == 0) 
					Activation_Level = f.ReadIntItem(); 
				
				else if (String.Compare(token, "Outcomes", true) == 0) 
					Outcomes = new Outcomes(f);
				
				else if (String.Compare(token, "Name", true) == 0) 
					Name = f.ReadStringItem(); 
				
				else f.ThrowUnknownToken(token);
				
				token = f.ReadToken();
			}
		}

		public void WriteItem(STFWriter f)
		{
			f.WriteLine("			EventCategoryAction (");
            f.WriteLine("				EventTypeAllStops (  )");
			//ID ( 3 )
			f.WriteItem("				ID", ID);

			//Activation_Level ( 1 )
			f.WriteItem("				Activation_Level", Activation_Level);

			//Outcomes ( Outcomes_ActivitySuccess )
			Outcomes.WriteItem(f);

			//Name ( "170487_10361" )
			f.WriteItem("				Name", Name);

			f.WriteLine("			)");
		}
	}

	/// <summary>
	/// Outcome list of an event; only ActivitySuccess entries are recognised when reading.
	/// </summary>
	public class Outcomes : ArrayList
	{

		public Outcomes(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "ActivitySuccess", true) == 0) 
					Add(new ActivitySuccess(f));
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public Outcomes() {}

		/// <summary>
		/// Unlike the other lists, the Outcomes block is written even when empty. Every element
		/// must be an ActivitySuccess, or the foreach cast throws.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("				Outcomes (");
			foreach (ActivitySuccess o in this)
				o.WriteItem(f);
			f.WriteLine("				)");
		}
	}

	/// <summary>
	/// Outcome with no data: its block is an empty pair of parentheses.
	/// </summary>
	public class ActivitySuccess
	{
		public ActivitySuccess(STFReader f)
		{
			f.MustMatch("(");
			f.MustMatch(")");
		}

		public ActivitySuccess() {}

		public void WriteItem(STFWriter f)
		{
			f.WriteLine("					ActivitySuccess ( )");
		}
	}

	/// <summary>
	/// Holds boxed int values, one per ActivityFailedSignal item, in read order.
	/// </summary>
	public class ActivityFailedSignals : ArrayList
	{
		public ActivityFailedSignals(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "ActivityFailedSignal", true) == 0) 
					Add(f.ReadIntItem());
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public ActivityFailedSignals() {}

		public void WriteItem(STFWriter f)
		{
			if (Count > 0)
			{
				f.WriteLine("		ActivityFailedSignals (");
				// Each element is unboxed as int, so an element of any other type would throw
				// here.
				foreach (int t in this)
				{
					f.WriteLine(String.Format("			ActivityFailedSignal ( {0} )", t));
				}
				f.WriteLine("		)");
			}
		}
	}

	/// <summary>
	/// Static objects placed in the activity, each an ActivityObject, kept in read or insertion
	/// order.
	/// </summary>
	public class ActivityObjects : ArrayList
	{
		public ActivityObjects(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "ActivityObject", true) == 0) 
					Add(new ActivityObject(f));
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public ActivityObjects() {}

		public void WriteItem(STFWriter f)
		{
			if (Count > 0)
			{
				f.WriteLine("		ActivityObjects (");
				foreach (ActivityObject ao in this)
				{
					ao.WriteItem(f);
				}
				f.WriteLine("		)");
			}
		}
	}

	/// <summary>
	/// A consist placed at a fixed tile position, with its direction, ID and train configuration;
	/// its object type is always WagonsList.
	/// </summary>
	public class ActivityObject
	{
		//ObjectType ( WagonsList )
		//Train_Config ( ... )
		public Train_Config Train_Config;

		public int Direction;
		//ID ( 32768 )
		public int ID;

		//Tile ( -10835 4811 -6108 25721 )
		public int TileX;
		public int TileZ;
		public double X;
		public double Z;

		/// <summary>
		/// ObjectType must be exactly ( WagonsList ). It is checked but not stored, because
		/// WriteItem always writes that value. Tile holds two integer tile numbers and two decimals
		/// for X and Z.
		/// </summary>
		public ActivityObject(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "ObjectType") == 0) 
				{ f.MustMatch("("); f.MustMatch("WagonsList"); f.MustMatch(")"); }
				else if (String.Compare(token, "Train_Config", true) == 0) 
					Train_Config = new Train_Config(f);
				else if (String.Compare(token, "Direction", true) == 0)
					Direction = f.ReadIntItem();
				else if (String.Compare(token, "ID", true) == 0) 
					ID = f.ReadIntItem(); 
				else if (String.Compare(token, "Tile", true) == 0) 
				{
					f.MustMatch("("); 
					TileX = f.ReadInt();
					TileZ = f.ReadInt();
					X = f.ReadDouble();
					Z = f.ReadDouble();
					f.MustMatch(")");
				}
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		/// <summary>
		/// Train_Config is dereferenced, so an object read without a Train_Config block cannot be
		/// written.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("			ActivityObject (");
			f.WriteLine("				ObjectType ( WagonsList )");
			Train_Config.WriteItem(f);
			f.WriteItem("				Direction", Direction);
			f.WriteItem("				ID", ID);
			f.WriteLine(String.Format("				Tile ( {0} {1} {2} {3} )", TileX, TileZ, X, Z));

			f.WriteLine("			)");
		}

		/// <summary>
		/// Builds the consist from a list of trainsets; TrainCfg sets the wagon order and assigns
		/// the UiDs.
		/// </summary>
		public ActivityObject(int id, int tileX, int tileZ, float x, float z, int direction, ArrayList trainsetList, bool flip)
		{
			TileX = tileX;
			TileZ = tileZ;
			X = x;
			Z = z;
			Direction = direction;
			ID = id;
			Train_Config = new Train_Config(trainsetList, flip);
		}

		// Accepts a Trainset of 1 wagon
		public ActivityObject(int id, int tileX, int tileZ, float x, float z, int direction, Trainset trainset, bool flip)
		{
			TileX = tileX;
			TileZ = tileZ;
			X = x;
			Z = z;
			Direction = direction;
			ID = id;
			Train_Config = new Train_Config(trainset, flip);
		}
	}

	/// <summary>
	/// Wrapper block around a single TrainCfg.
	/// </summary>
	public class Train_Config {
		
		public TrainCfg TrainCfg;

		public Train_Config(STFReader f)
		{
			f.MustMatch("(");
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "TrainCfg", true) == 0) 
					TrainCfg = new TrainCfg(f); 
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		public Train_Config(ArrayList trainsetList, bool flip)
		{
			TrainCfg = new TrainCfg(trainsetList, flip);
		}

		public Train_Config(Trainset trainset, bool flip)
		{
			TrainCfg = new TrainCfg(trainset, flip);
		}

		public void WriteItem(STFWriter f)
		{
			f.WriteLine("				Train_Config ( ");
			TrainCfg.WriteItem(f);
			f.WriteLine("				)");
		}
	}

	//MaxVelocity ( 40 0.001 ) 
	//first number is speed in m/s (40 m/s = 144 km/h or 90 mph)
	public class MaxVelocity
	{
		public float A = 0.0f;
		public float B = 0.001f;
        public MaxVelocity()
        {}

		public void WriteItem(STFWriter f)
        {
			f.WriteLine(String.Format("						MaxVelocity ( {0} {1} )", A, B));
        }

        /// <summary>
        /// Reads two decimals into A and B, narrowing each to float.
        /// </summary>
        public MaxVelocity(STFReader f)
        {
			f.MustMatch("(");
			A = (float) f.ReadDouble();
			B = (float) f.ReadDouble();
			f.MustMatch(")");
        }

    }


	/// <summary>
	/// Consist definition: name, serial, velocity limit, wagon UID counter, durability, and the
	/// wagons and engines in output order.
	/// </summary>
	public class TrainCfg
	{
		//Name ( "Loose consist." )
		public string Name = "Loose consist.";

		//Serial ( 1 )
		private int Serial = 1;

		//MaxVelocity ( 40 0.001 )
		private MaxVelocity MaxVelocity = new MaxVelocity();

		//NextWagonUID ( 1 )
		private int NextWagonUID = 0;

		private float Durability = 1;

		// one or more wagons
		public ArrayList Wagons = new ArrayList();


		/// <summary>
		/// The first token after the opening parenthesis is read and discarded; it matches the
		/// empty quoted string that WriteItem puts after TrainCfg (. Wagon and Engine blocks both
		/// become Wagon objects, which tell the two apart by their data token.
		/// </summary>
		public TrainCfg(STFReader f)
		{
			f.MustMatch("(");
			f.ReadToken();
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				if (String.Compare(token, "Name", true) == 0) 
					Name = f.ReadStringItem();
				else if (String.Compare(token, "Serial", true) == 0) 
					Serial = f.ReadIntItem();
				else if (String.Compare(token, "MaxVelocity", true) == 0) 
					MaxVelocity = new MaxVelocity(f);
				else if (String.Compare(token, "NextWagonUID", true) == 0) 
					NextWagonUID = f.ReadIntItem();
				else if (String.Compare(token, "Durability", true) == 0) 
					Durability = (float)f.ReadDoubleItem();
				else if (String.Compare(token, "Wagon", true) == 0)
					Wagons.Add(new Wagon(f));
				else if (String.Compare(token, "Engine", true) == 0)
					Wagons.Add(new Wagon(f));
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}
		}

		/// <summary>
		/// Scalar items come first, then the wagons in list order.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.WriteLine("					TrainCfg ( \"\"");	// seems to be a blank here
			f.WriteItem("						Name", Name);
			f.WriteItem("						Serial", Serial);
			MaxVelocity.WriteItem(f);
			f.WriteItem("						NextWagonUID", NextWagonUID);
			f.WriteItem("						Durability", Durability);

			// wagons
			foreach (Wagon w in Wagons)
            {
				w.WriteItem(f);
            }
			f.WriteLine("					)");
		}

		/// <summary>
		/// Reverses the caller's list in place before numbering, so UiDs count from 0 in reversed
		/// order. Example: trainsets A, B, C become wagons C, B, A with UiDs 0, 1, 2, NextWagonUID
		/// ends at 3, and the caller's list reads C, B, A. Each Trainset needs a WagFile, whose
		/// IsEngine chooses Engine or Wagon output.
		/// </summary>
		public TrainCfg(ArrayList trainsetList, bool flip)
        {
			trainsetList.Reverse();
			foreach (Trainset ts in trainsetList)
			{
				Wagons.Add(new Wagon(NextWagonUID, ts.Folder, ts.FileName, ts.WagFile.IsEngine, flip));
				NextWagonUID++;
			}
		}

		/// <summary>
		/// A single wagon gets UiD 0, and NextWagonUID becomes 1.
		/// </summary>
		public TrainCfg(Trainset trainset, bool flip)
		{
			Wagons.Add(new Wagon(NextWagonUID, trainset.Folder, trainset.FileName, trainset.WagFile.IsEngine, flip));
			NextWagonUID++;
		}
	}

	/// <summary>
	/// One car of a consist, written as an Engine block or a Wagon block depending on IsEngine.
	/// </summary>
	public class Wagon
	{
		public bool IsEngine = false;
		public string Folder;
		public string Name;
		public int UiD;
		public bool Flip = false;

		/// <summary>
		/// Flip is true only when an empty Flip ( ) block is present. The first token in WagonData
		/// or EngineData is stored as Name and the second as Folder, the order WriteItem writes
		/// them back; EngineData also sets IsEngine.
		/// </summary>
		public Wagon(STFReader f)
		{
			f.MustMatch("(");
			//	Engine ( 
			//		Flip ( )
			//		EngineData ( "Class43_HST" "MSTS Class 43 HST" )
			//		UiD ( 0 )
			//	)
			string token = f.ReadToken();
			while (token != ")")
			{
				if (token == "") throw new STFError(f, "Missing )");
				else if (String.Compare(token, "UiD", true) == 0) UiD = f.ReadIntItem();
				else if (String.Compare(token, "Flip", true) == 0) 
				{ 
					Flip = true;
					f.MustMatch("(");
					f.MustMatch(")"); 
				}
				else if ((String.Compare(token, "WagonData", true) ==  0)
					||(String.Compare(token, "EngineData", true) == 0))
				{
					if (String.Compare(token, "EngineData", true) == 0) IsEngine = true;
					f.MustMatch("(");
					Name = f.ReadToken();
					Folder = f.ReadToken();
					f.MustMatch(")"); 
				}
				else f.ThrowUnknownToken(token);
				token = f.ReadToken();
			}

		}

		public void WriteItem(STFWriter f)
		{
			// Engine blocks write UiD before EngineData, while Wagon blocks write WagonData before
			// UiD; the reader accepts either order.
			if (IsEngine)
			{
				//	Engine ( 
				//		Flip ( )
				//		EngineData ( "Class43_HST" "MSTS Class 43 HST" )
				//		UiD ( 0 )
				//	)
				f.WriteLine("						Engine (");
				if (Flip) f.WriteLine("							Flip ( )");
				f.WriteLine(String.Format("							UiD ( {0} )", UiD));
				f.WriteLine(String.Format("							EngineData ( \"{0}\" \"{1}\" )", Name, Folder));
				f.WriteLine("						)");
			}
			else
			{
				//	Wagon ( 
				//		Flip ( )
				//		WagonData ( "Hopper (PRV)" "PRV_MSTS_Files" )
				//		UiD ( 0 )
				//	)
				f.WriteLine("						Wagon (");
				if (Flip) f.WriteLine("							Flip ( )");
				f.WriteLine(String.Format("							WagonData ( \"{0}\" \"{1}\" )", Name, Folder));
				f.WriteLine(String.Format("							UiD ( {0} )", UiD));
				f.WriteLine("						)");
			}
		}
		/// <summary>
		/// Arguments come as uid, folder, name, the reverse of the name-then-folder order used in
		/// the file.
		/// </summary>
		public Wagon(int uiD, string folder, string name, bool isEngine, bool flip)
		{
			UiD = uiD; Folder = folder; Name = name; IsEngine = isEngine; Flip = flip;
		}
	}

	//Player_Service_Definition ( "L2ScotsSouth1" 
	//	Player_Traffic_Definition ( 24393 Player_Traffic_Definition ( 40582 
	//	UiD ( 0 )
	//) 
	//)
	public class Player_Service_Definition
	{
		public string Name; // Name of service .SRV
		public string UnparsedItems; // Everything else from the SRV file

		/// <summary>
		/// Reads the service name, then appends each token from ReadDelimitedToken until the
		/// reader's Tree equals the path Tr_Activity(Tr_Activity_File(Player_Service_Definition.
		/// The rest of the block is therefore kept as raw text rather than parsed, and the loop
		/// ends only when the reader reports that exact path.
		/// </summary>
		public Player_Service_Definition(STFReader f)
		{
			StringBuilder sb = new StringBuilder();

			f.MustMatch("(");
			Name = f.ReadToken();
			while (f.Tree != "Tr_Activity(Tr_Activity_File(Player_Service_Definition")
				sb.Append(f.ReadDelimitedToken());
			UnparsedItems = sb.ToString();
		}

		public Player_Service_Definition(string name)
		{
			Name = name;
			// Default body for a new activity: a player traffic definition, UiD 0 and the block's
			// closing parenthesis. The leading newline puts these items on lines below the name.
			UnparsedItems = "\n\t\t\tPlayer_Traffic_Definition ( 39600 )\n\t\t\tUiD ( 0 )\n\t\t)\n";

		}

		/// <summary>
		/// No closing parenthesis is added here; UnparsedItems must supply it, as the default body
		/// does.
		/// </summary>
		public void WriteItem(STFWriter f)
		{
			f.Write(String.Format("		Player_Service_Definition ( \"{0}\"", Name));	
			f.WriteLine(UnparsedItems);
		}
	}

}
