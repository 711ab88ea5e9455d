using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Windows.Forms;
using OBNOREX;

namespace GarraDor
{
    public class ActivityMaker
    {
        public static string RouteFolder = "SOLLENEX";

        public float    FillRate;       // Percentage to fill siding
        public bool     V2Compatible;   // Version 2.0 compatible?

        public DateTime ActivityStart;  // hour pick up tickin from calendar etc..
        public Difficulty Difficulty;

        public string Briefing
        {
            get { return actFile.Tr_Activity.Tr_Activity_Header.Briefing; }
        }

        public Facing   EngineFacing;   // direction engines should face in from start position
        public string   PlayerConsist;

        private SOLLENEXSidings              Siding;
        private CarList                 AvailableCars;
        private ActFile                 actFile;
        private WeatherHistory.DailyData weather;
        private Random                  Random = new Random();

        public static SeasonType SeasonFromMonth(int month)
        {
            // Shifts the month so March starts at 0, then groups by threes. March to May gives 0,
            // June to August 1, September to November 2, and December to February 3 (January: (1 +
            // 9) % 12 = 10, and 10 / 3 = 3). The result is cast straight to SeasonType.
            return  (SeasonType) (((month + 9) % 12) / 3);
        }

        public bool IsWinter()
        {
            return (SeasonType.Winter == ActivityMaker.SeasonFromMonth(ActivityStart.Month));
        }

        public void CreateSidingTest()
        {
            actFile = new ActFile("_Siding Test",RouteFolder,"L2ReadyTrack");

            Siding  = new SOLLENEXSidings(false);  // Set up the list of SOLLENEXSidings
            AvailableCars = new CarList();    // Build the list of available rolling stock

            AvailableCars.Read(ActivityStart,V2Compatible);

            // Uses the first car in the list for every spot. The list must not be empty.
            CarData car = (CarData)AvailableCars[0]; 

            Waybill waybill = new Waybill(car,null,null);

            ArrayList list = new ArrayList();

            list.Add(waybill);
            // The same Waybill object is added twice, so both cars share one ID, which ends with B
            // = 0 after AddConsist.
            list.Add(waybill);

            foreach (Spot spot in Siding.All)
            {
                // Zero-length spots cannot hold a consist, so they are skipped.
                if (spot.Length == 0)
                    continue;

                AddConsist(actFile,spot,list,EngineFacing);
            }

            string path = MSTSPath.Base() + @"\ROUTES\" + ActivityMaker.RouteFolder;

            string act = path + @"\ACTIVITIES\_SidingTest.act";

            actFile.Write(act);
        }

        public static void ClearGameSaves(string actName)
        {
            // Clear out the SAVES directory for this Activity

            string savesFolder = MSTSPath.Base() + @"\SAVES\" + ActivityMaker.RouteFolder;

            if (System.IO.Directory.Exists(savesFolder))
            {
                // The pattern is the activity name without extension plus "_*.sav". "X67.ACT"
                // removes every "X67_*.sav". A missing SAVES folder leaves nothing to do.
                string actSavesName = System.IO.Path.GetFileNameWithoutExtension(actName) + "_";

                foreach (string filename in System.IO.Directory.GetFiles(savesFolder,actSavesName + "*.sav"))
                {
                    System.IO.File.Delete(filename);
                }
            }
        }

        private void InitActivity()
        {
            Siding  = new SOLLENEXSidings(V2Compatible);  // Set up the list of SOLLENEXSidings

            AvailableCars = new CarList();     // Build the list of available rolling stock

            AvailableCars.Read(ActivityStart,V2Compatible);
            
            weather = WeatherHistory.DailyDataFor(ActivityStart);
            
            // Start time
            int hour = ActivityStart.Hour;
            
            // Season

            int month = ActivityStart.Month;
            
            actFile = new ActFile("Operate Train",RouteFolder,"L2ReadyTrack"); // This is the template if we need to create one

            // The start time keeps the hour only; minutes and seconds are zero.
            actFile.Tr_Activity.Tr_Activity_Header.StartTime = new StartTime(hour,0,0);

            actFile.Tr_Activity.Tr_Activity_Header.Animals = 100;

            actFile.Tr_Activity.Tr_Activity_Header.Difficulty = Difficulty;

            actFile.Tr_Activity.Tr_Activity_Header.Season = SeasonFromMonth(month);
            actFile.Tr_Activity.Tr_Activity_Header.Animals = 100;

            // Snow above 0.1 cm wins over rain. Both at or below 0.1 gives clear weather.
            if (weather.Snowcm >  0.1) 
                actFile.Tr_Activity.Tr_Activity_Header.Weather = WeatherType.Snow;
            else if (weather.Rainmm > 0.1)
                actFile.Tr_Activity.Tr_Activity_Header.Weather = WeatherType.Rain;
            else
                actFile.Tr_Activity.Tr_Activity_Header.Weather = WeatherType.Clear;

            return;
        }

        private void WriteActivity()
        {
            WriteActivity("_DispatcherTest.act");
        }

        private void WriteActivity(string actfilename)
        {
            string path = MSTSPath.Base() + @"\ROUTES\" + ActivityMaker.RouteFolder;

            string act = path + @"\ACTIVITIES\" + actfilename;

            actFile.Write(act);

            return;
        }

        public string CarID(Waybill waybill)
        {
            string aar = waybill.Car.CarID.AAR;
            string rr  = waybill.Car.CarID.RR;

            return string.Format("{0} {1} {2}",waybill.ID.ToString(),aar,rr);
        }

        public bool Southbound(Waybill waybill)
        {
            // True only when the destination is the same Spot as Siding.MCR.
            if (waybill.Destination == Siding.MCR)
                return true;
            else
                return false;
        }

        // For sorting a switchlist so it doesn't appear in source siding order

        public class waybillRandomizer : IComparer 
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                Waybill xx = (Waybill) x;
                Waybill yy = (Waybill) y;

                int xxr = Randomize(xx.Car.CarID.ToString(),xx.ID.A,xx.ID.B);
                int yyr = Randomize(yy.Car.CarID.ToString(),yy.ID.A,yy.ID.B);

                if (xxr == yyr)
                    return 0;
                else
                    return xxr > yyr ? 1 : -1;
            }
           
            #endregion

            public int Randomize(string s, int a, int b)
            {
                int sChecksum = 0;

                // make a checksum of the characters.
                // this is not meant to be particularly
                // random.

                foreach (char c in s)
                    sChecksum += c;
                
                // Scrambles the consist number with shifts and XORs and folds in the car-ID
                // checksum. With a = 5 and checksum 0: (5 << 2) & 63 is 20, 5 >> 3 is 0, and 5 ^
                // 20 is 17. That gives a key of 17 * 50 + b. The key depends only on the waybill,
                // so the same switch list always sorts into the same order.
                a = a ^ ((a << 2) & 63) ^ (a >> 3) ^ sChecksum;

                return a * 50 + b;
            }
        }

        public void RandomizeSwitchList(ArrayList switchList)
        {
            switchList.Sort(new waybillRandomizer());
        }

        #region Randomizers

        // Swap two elements of the list 

        public void Swap(ArrayList list,int i, int j)
        {
            object temp = list[i];

            list[i] = list[j];

            list[j] = temp;
        }

        // Shuffle a list

        public void Shuffle(ArrayList list)
        {
            int size = list.Count;

            // Each index is swapped with any index, including itself. An empty list is left
            // unchanged.
            for (int i = 0;i < size;i++)
            {
                int j = Random.Next(size);

                Swap(list,i,j);
            }

            return;
        }

        #endregion

        public void FillCNInterchangeTrack()
        {
            // Track can't accomodate full length trains in most cases, so we fill it in 1/2 to 90% (avg 72%) of its length
            Spot cnInterchange  = Siding.CNInterchange;
            Spot cnTrack        = Siding.CN;       

            ArrayList waybills  = new ArrayList();

            float length = cnInterchange.Length;

            // Keeps 50% of the length plus up to 40% scaled by FillRate. With 1000 ft, FillRate 1
            // and a draw of 0.5, the target is 1000 * 0.7 = 700 ft.
            length *= (0.50f + (0.40f * (float)Random.NextDouble() * FillRate));                

            // In a do-while, continue jumps to the length test. A skipped pick therefore draws
            // again for as long as room remains.
            do 
            {
                // Pick a random CN spot and see if it has shipments

                Shipment shipment = (Shipment) cnTrack.Shipments[Random.Next(cnTrack.Shipments.Count)];

                // In intermediate, we only want shipments off of CN

                // don't box cars staying at CN on easiest
                if (Difficulty != Difficulty.Hard && shipment.Destination.Facing == Facing.North) 
                    continue;
           

                // See if we have any rolling stock available for the shipment

                CarData car = AvailableCars.RandomCar(shipment.CarClass,cnTrack,shipment.Destination);

                if (car == null)
                    continue;

                // Upper bound is exclusive, so each pick is 1 to 4 cars.
                int max = Random.Next(1,5);

                // Only let engines carry 1 car

                if (max > 1 && !this.AvailableCars.Contains(car))
                    max = 1;

                float carLength = max * car.Length;

                // A group that overruns is cut to the whole cars that fit, and setting length to
                // -1 ends the loop. Example: 100 ft left, 40 ft cars, 4 wanted gives 2 cars. Fewer
                // than one car's length left gives none.
                if (length < carLength)
                {
                    max = (int) (length / car.Length);
                    length = -1;
                }
                else
                    length -= carLength;

                for (int i = 0;i < max;i++)         
                    waybills.Add(new Waybill(car,cnInterchange,shipment.Destination));
 
            }  while (length > 0);

            AddConsist(actFile,Siding.CNInterchange,waybills,EngineFacing);

            return;
        }

        public bool ContainsSpot(Spot targetSpot, Spot[] spotList)
        {
            foreach (Spot spot in spotList)
            {
                if (spot == targetSpot)
                    return true;
            }

            return false;
        }


        public ArrayList PortTurnWaybills(float trainLength)
        {
            // Ok, pick waybills and see if the destinations match the PortTurnSidingArray

            float length = trainLength;

            ArrayList waybills  = new ArrayList();

            // Add the cabooses first since that's where we'll be moved.

            CarData caboose = AvailableCars.RandomCar("NE SOLLENEX"); // We use London for the northbound run

            // Without a caboose the consist cannot be built, so this throws rather than returning
            // a train without one.
            if (caboose == null)
                throw new Exception("No caboose available");

            // Taken out of AvailableCars so no later fill places the same caboose.
            AvailableCars.Remove(caboose);

            // If trainLength is shorter than the caboose, length is already at or below zero. The
            // loop body still runs once, but a negative car count adds nothing.
            length -= caboose.Length;

            // The caboose is always element 0. When the departure track is split, it therefore
            // heads the north-track cut.
            waybills.Add(new Waybill(caboose,Siding.LTrack4,Siding.CabooseTrack));
           
            // Get the cars
            
            do  
            {
                // pick a random spot then a waybill

                Spot spot = Siding.All[Random.Next(Siding.All.Length)];

                // if no incoming, move along

                if (spot.Shipments.Count == 0)
                    continue;

                Shipment shipment = (Shipment) spot.Shipments[Random.Next(spot.Shipments.Count)];

                // if this destination spot doesn't match, move along

                if (!ContainsSpot(shipment.Destination,Siding.PortTurnServiceArea))
                    continue;
  
                // If we don't have any rolling stock to deliver to that destination move along

                CarData car = AvailableCars.RandomCar(shipment.CarClass,spot,shipment.Destination);

                if (car == null)
                    continue;
                
                // Capacity in cars, less the number of waybills already at the spot. Zero or less
                // means the spot is full, and the pick is skipped.
                int max = (int) (spot.Length / car.Length);

                max -= spot.Waybills.Count; // can't be more than space left

                if (max <= 0)
                    continue;

                if (max > 4)
                    max = 4; // randomize up to 4 car moves

                // Next(max) returns 0 to max - 1. With the cap of 4, a pick adds at most 3 cars,
                // and a draw of 0 adds none.
                int i = Random.Next(max);

                if (i == 0 )
                    continue;

                // Only let engines carry 1 car

                if (i >  1  && !this.AvailableCars.Contains(car))
                    i = 1;

                float carLength = i * car.Length;

                if (length < carLength)
                {
                    i = (int) (length / car.Length);
                    length = -1;
                }
                else
                    length -= carLength;

                for (int j = 0;j < i;j++)         
                    waybills.Add(new Waybill(car,Siding.LTrack4,shipment.Destination));


            } while (length > 0);

            return waybills;
        }

        public void FillStThomasSiding()
        {
            Spot stationEE  = Siding.STStationTrackEE; // We finish up here

            // Set up HM MT to go to MB during the day

            if (this.EngineFacing == Facing.South)
            {
                // put some MT outgoing to MB
                stationEE.CreateOutgoing(new Spot[] {Siding.MB},new string [] {"HM MT"});

                // put some PS outgoing to PM
                stationEE.CreateOutgoing(new Spot[] {Siding.PM},CarList.AllCarTypes);

                // Pick up from the PS stuff at end of day outgoing to St. Thomas
                stationEE.CreateOutgoing(
                    new Spot[] { Siding.PStillMfgW, Siding.PStillMfgE, 
                                 Siding.PSFertilizer,
                                 Siding.PSCustomsWHW, Siding.PSCustomsWHE, Siding.PSLumber, Siding.PSGrain, 
                                 Siding.PSCBDock1, Siding.PSCBDock2, Siding.PSCBDock3,
                                 Siding.PSStationE, Siding.PSStationW,
                                 Siding.STEdisonPhonographE,Siding.STEdisonPhonographW},
                    new string [] {"XM"} );
            }
            else
            {
                // put some intermodal and west MT to Windsor
                stationEE.CreateOutgoing(new Spot[] {Siding.GTeam, Siding.WMTeam, Siding.LRichardsS},new string [] {"XM","FM"});
            
                // put some Windsor coal to Howard
                stationEE.CreateOutgoing(new Spot[] {Siding.WMHWest,Siding.WMHEast},new string[] {"HM COAL"} );

                // put some intermediate length stuff outside the yard to CN
                stationEE.CreateOutgoing(new Spot[] { Siding.CN }, CarList.AllCarTypes);
            }
            // Try and make this track 40% full... 

            float length = stationEE.Length;

            // No base share here, so the target is 0 to 40% of the track. A draw of 0 leaves the
            // track empty, since the while test fails at once.
            length *= (0.4f * (float)Random.NextDouble() * FillRate); 

            ArrayList waybills = new ArrayList();

            while (length > 0)
            {                
                // Relies on the CreateOutgoing calls above having given Station Track EE at least
                // one shipment.
                Shipment shipment = (Shipment) stationEE.Shipments[Random.Next(stationEE.Shipments.Count)];

                // See if we can get some rolling stock for the delivery

                CarData car = AvailableCars.RandomCar(shipment.CarClass,Siding.MCR,shipment.Destination);

                if (car == null)
                    continue;

           
                // see how many we can have
                int max = (int) (length / car.Length);

                // Stops once less than one car length remains.
                if (max == 0)
                    break;

                if (max > 5) 
                    max = 5;

                int i;
                
                // Next(1, max) excludes max. With max 5 this gives 1 to 4; with max 1 or 2, that
                // count is used as is.
                if (max > 2) 
                    i = Random.Next(1,max);
                else
                    i = max;

                // Only let engines carry 1 car
                if (i > 1 && !this.AvailableCars.Contains(car))
                    i = 1;

                for (int j = 0; j < i; j++)
                {
                    waybills.Add(new Waybill(car,stationEE,shipment.Destination));
                    // Length is charged per car placed, so the while test sees the true remainder.
                    length -= car.Length;
                }

            }

            AddConsist(actFile,stationEE,waybills,EngineFacing);
        }

        public void FillPortTurnDepartureTrack()
        {
            Spot north = Siding.LTrack4N;
            Spot south = Siding.LTrack4;
            
            // Try and make this track 50% full... 

            float length = north.Length + south.Length;

            length *= (0.5f + (0.40f * (float)Random.NextDouble() * FillRate)); 

            ArrayList waybills = PortTurnWaybills(length);

            // Now split the cars between the two tracks.  Algorithm won't let us overfill the north track.

            length = north.Length;

            int i = 0;

            // i ends at the first car that overflows the north track, or at Count when every car
            // fits. Example: north 100 ft with 40 ft cars gives -20 on the third car, so cars 0
            // and 1 go north.
            for (; i < waybills.Count; i++)
            {
                Waybill waybill = (Waybill) waybills[i];
                CarData car = waybill.Car;

                length -= car.Length;

                if (length < 0)
                    break;
            }

            if (i > 0)
                AddConsist(actFile,north,waybills.GetRange(0, i),EngineFacing);

            // n is 0 when all cars fit on the north track, and the south call is skipped.
            int n = waybills.Count - i;

            if (n > 0)
                AddConsist(actFile,south,waybills.GetRange(i,n),EngineFacing);

            return;
        }

        public void FillPortTurnNBDepartureTrack()
        {
            // Try and make this track 40% full... start with the LPortTurnDep sidings and then add Port Stanley service cars

            float length = Siding.LTrack4.Length + Siding.LTrack4N.Length;

            length *= (0.5f + (0.4f * (float)Random.NextDouble() * FillRate)); 

            ArrayList waybills = this.PortTurnWaybills(length);

            // Add in the service area cars

            foreach (Spot spot in Siding.PortTurnServiceAreaSouthbound)
            {
                foreach (Waybill waybill in spot.Waybills)
                {
                    // Re-uses waybills already sitting at service-area spots. The same Waybill
                    // objects stay in their original spot's Waybills list as well as joining this
                    // consist.
                    if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                        waybills.Add(waybill);
                }
   
            }

            // Don't assign any waybill destinations as being the actual destination of another waybill in the same
            // consist, randomization will result in cars deposited short of their destination because two waybills
            // want to line up for the served spot!

            foreach (Spot destination in Siding.PortTurnServiceAreaSouthbound)
            {
                // Iterates over a copy because removing from an ArrayList inside its own foreach
                // throws InvalidOperationException.
                foreach (Waybill waybill in new ArrayList(waybills))
                {
                    if (waybill.Destination == destination)
                        waybills.Remove(waybill);                    
                }
            }

            // Tweak the waybills to have the right source, spot is Station E/W, but on the day of the pick up
            // order is track 6.

            foreach (Waybill waybill in waybills)
            {
                // Every waybill here, including the caboose waybill from PortTurnWaybills, now
                // reports Track 6 as its source. The briefing's "from" column reads this value.
                waybill.Source = Siding.PSTrack6;
            }

            // AddConsist overwrites ID.A and ID.B, so re-used waybills lose the consist position
            // they had at their original spot.
            AddConsist(actFile,Siding.PSTrack6,waybills,EngineFacing);
            
            return;
        }

        public void FillArrivalTrack()
        {
            Spot north      = Siding.LTrack4N;
            Spot south      = Siding.LTrack4;
            ArrayList waybills = new ArrayList();

            float length = north.Length + south.Length;

            length *= (0.5f + (0.40f * (float)Random.NextDouble() * FillRate)); 

            do
            {
                // pick a random spot then a random waybill that has at least one waybill in the siding

                Spot spot = Siding.PortTurnServiceArea[Random.Next(Siding.PortTurnServiceArea.Length)];

                if (spot.Shipments.Count == 0)
                    continue;

                Shipment shipment = (Shipment) spot.Shipments[Random.Next(spot.Shipments.Count)];

                // In all but intermediate, we only want shipments off of CN

                // don't box cars staying at CN on easiest
                if (Difficulty != Difficulty.Hard && shipment.Destination.Facing == Facing.North) 
                    continue;
            
                // On easiest we only want cars to London industry for the day

                if (Difficulty == Difficulty.Easy && !this.Siding.Contains(Siding.LondonIndustryTracks,shipment.Destination))
                    continue;

                // See if we have any rolling stock available for the shipment and return if not

                CarData car = AvailableCars.RandomCar(shipment.CarClass,spot,shipment.Destination);

                if (car == null)
                    continue;

                // We want to pick an integer between one and 5, so how many will fit?

                int max = Random.Next(1, 5);

                // Only let engines carry 1 car

                if (max > 1 && !this.AvailableCars.Contains(car))
                    max = 1;

                float carLength = max * car.Length;

                if (length < carLength)
                {
                    max = (int) (length / car.Length);
                    length = -1;
                }
                else
                    length -= carLength;

                for (int i = 0;i < max;i++)         
                    waybills.Add(new Waybill(car,south,shipment.Destination));

                                   
            }  while (length > 0);

            // Now split the cars between the two tracks.  Algorithm won't let us overfill the north track.

            length = north.Length;

            int j = 0;

            // Same split rule as FillPortTurnDepartureTrack: cars fill the north track until one
            // would overrun it.
            for (; j < waybills.Count; j++)
            {
                Waybill waybill = (Waybill) waybills[j];
                CarData car = waybill.Car;

                length -= car.Length;

                // if length less than zero then we've found our spot

                if (length < 0)
                    break;
            }

            if (j > 0)
                AddConsist(actFile,north,waybills.GetRange(0, j),EngineFacing);

            int m = waybills.Count - j;

            if (m > 0)
                AddConsist(actFile,south,waybills.GetRange(j,m),EngineFacing);

            return;
        }

        public void FillYardTrack(Spot north, Spot south, string [] carClasses, Spot destination)
        {
            // Check for existing waybills...

            if ((north.Waybills.Count + south.Waybills.Count) > 0)
                return; 

            ArrayList waybills = new ArrayList();

            float length = north.Length + south.Length;

            length *=  (0.50f + (0.40f * (float)Random.NextDouble() * FillRate));                

            do
            {
                // Every car is drawn with CN as its source and the given destination. Running out
                // of stock ends the fill early, possibly with no cars at all.
                CarData car = AvailableCars.RandomCar(carClasses,Siding.CN, destination);

                // Return if no rolling stock available
                if (car == null) 
                    break;

                // We want to pick an integer between one and 5, so how many will fit?

                int max = Random.Next(1, 5);

                // Only let engines carry 1 car

                if (max > 1 && !this.AvailableCars.Contains(car))
                    max = 1;

                float carLength = max * car.Length;

                if (length < carLength)
                {
                    max = (int) (length / car.Length);
                    length = -1;
                }
                else
                    length -= carLength;

                for (int i = 0;i < max;i++)         
                    waybills.Add(new Waybill(car,south,destination));

            } while (length > 0);

            // Now split the cars between the two tracks.  Algorithm won't let us overfill the north track.

            length = north.Length;

            int j = 0;

            for (; j < waybills.Count; j++)
            {
                Waybill waybill = (Waybill) waybills[j];
                CarData car = waybill.Car;

                length -= car.Length;

                // if length less than zero then we've found our spot

                if (length < 0)
                    break;
            }

            if (j > 0)
                AddConsist(actFile,north,waybills.GetRange(0, j),EngineFacing);

            int m = waybills.Count - j;

            if (m > 0)
                AddConsist(actFile,south,waybills.GetRange(j,m),EngineFacing);

            return;
        }

        public void FillYardTracks()
        {
            Spot[] tracks = new Spot[]    {Siding.LTrack1,Siding.LTrack2,Siding.LTrack3};

            FillTracks(tracks);
        }

        public void FillPinaforeYard()
        {
            Spot[] tracks = new Spot[] {Siding.PTrack1,Siding.PTrack2,Siding.PTrack3,Siding.PTrack4};

            FillTracks(tracks);
        }

        public void FillPSTrack(Spot track, string[] carClass)
        {
            if (track.Waybills.Count > 0)
                return;

            // Fills only up to 70% of the track length.
            float length = track.Length * 0.70f;

            // Randomize a string of units, so the next 600' of track is 20-49 then
            // a cut of 8-14 then 20-49 then cut of 8-14.

            float used = 0;

            while (length > 0)
            {
                float carLength;

                // Gap of 0 to 49 ft before each cut, since Next excludes 50.
                float space = Random.Next(0,50);

                length -= space;

                if (length < 0) // not enough room left
                    return;

                used += space;

                CarData car = this.AvailableCars.RandomCar(carClass,Siding.MB, Siding.MB);

                int i;

                // Track 4 gets cuts of 1 to 3 cars, and other tracks 8 to 14.
                if (track == Siding.PSTrack4)
                    i = Random.Next(1,4);
                else
                    i = Random.Next(8, 15);

                // Only let engines carry 1 car
                if (i > 1 && !this.AvailableCars.Contains(car))
                    i = 1;

                carLength = i * car.Length;

                length -= carLength;

                if (length < 0) // not enough room left
                    return;

                ArrayList waybills = new ArrayList();
                for (int j = 0;j < i;j++)         
                    waybills.Add(new Waybill(car,track,Siding.MB));

                // Each cut becomes its own consist, offset along the track by the running total in
                // used.
                AddConsist(actFile,track,used,waybills,EngineFacing);

                used += carLength;
            }

            return;
        }

        public void FillPinaforeTrack(Spot track,string carClass)
        {
            if (track.Waybills.Count > 0)
                return;

            float length = track.Length;

            // Randomize a string of units, so the next 600' of track is 20-49 then
            // a cut of 8-14 then 20-49 then cut of 8-14.

            float used = 0;

            while (length > 0)
            {
                float carLength;

                // Gaps here are 0 to 199 ft and cuts are 8 to 24 cars, over the full track length.
                float space = Random.Next(0,200);

                length -= space;

                if (length < 0) // not enough room left
                    return;

                used += space;

                CarData car = this.AvailableCars.RandomCar(carClass,Siding.MB, Siding.MB);

                int i = Random.Next(8,25);

                // Only let engines carry 1 car
                if (i > 1 && !this.AvailableCars.Contains(car))
                    i = 1;

                carLength = i * car.Length;

                length -= carLength;

                if (length < 0) // not enough room left
                    return;

                ArrayList waybills = new ArrayList();
                for (int j = 0;j < i;j++)         
                    waybills.Add(new Waybill(car,track,Siding.MB));

                AddConsist(actFile,track,used,waybills,EngineFacing);

                used += carLength;
            }

            return;

        }

        public class FillRecord
        {
            // Keep roster record of each spot in case we need a report

            public float LengthUsed = 0;
            public ArrayList Waybills = new ArrayList();
        }

        public void FillBurwellAreaTrack()
        {
            // Pick from a small set of LondonIndustryTracks and a couple of others so we can do something 

            Spot[] spots = new Spot[] {Siding.BurwellFurniture,Siding.StirlingFuels,
                                       Siding.LFreightShed1,Siding.LFreightShed2};

            FillRecord[] records = new FillRecord[spots.Length];

            for (int i = 0; i < records.Length; i++)
                records[i] = new FillRecord();

            float spaces = FillRate;

            // Number of successful placements across the four spots, truncated. FillRate 0.8 gives
            // (int)3.2 = 3.
            int n = (int) (spaces * spots.Length); // determine a max run across all tracks 

            while (n > 0)
            {
                // Pick a spot

                int j = Random.Next(spots.Length);

                Spot spot = spots[j];
                FillRecord record = records[j];

                // See if it has any shipments

                Shipment shipment = (Shipment) spot.Shipments[Random.Next(spot.Shipments.Count)];

                CarData car = this.AvailableCars.RandomCar(shipment.CarClass,spot,shipment.Destination);

                if (car == null) // couldn't find suitable car
                    continue;

                float length = spot.Length - record.LengthUsed;
 
                // Each placement takes a random share of the spot's remaining room.
                length *= (float) Random.NextDouble();

                int carCount = (int) (length / car.Length);

                // An empty spot always gets at least one car, even if that car is longer than the
                // remaining room.
                if (carCount == 0 && record.Waybills.Count == 0)
                    carCount = 1;

                // Only let engines carry 1 car

                if (carCount > 1 && !this.AvailableCars.Contains(car))
                    carCount = 1;

                if (carCount > 0)
                {
                    for (int i = 0;i < carCount;i++)
                        record.Waybills.Add(new Waybill(car,spot,shipment.Destination));

                    record.LengthUsed += car.Length * carCount;
                    // n drops only when cars are placed, so the loop runs until that many
                    // placements succeed.
                    n--;
                }

            }

            // Each spot's cars go in as one consist, after all placements are chosen. A spot with
            // none is skipped by AddConsist.
            for (int i = 0;i < records.Length;i++)
            {
                Spot spot = spots[i];
                FillRecord record = records[i];

                AddConsist(actFile,spot,record.Waybills,EngineFacing);
            }

            return;
        }

        public void FillIndustryTracks()
        {
           FillIndustryTracks(Siding.LondonIndustryTracks);
        }

        public void FillIndustryTracks(Spot[] industryTracks)
        {
            // Set up to keep track of each spot

            FillRecord[] records = new FillRecord[industryTracks.Length];

            for (int i = 0; i < records.Length; i++)
                records[i] = new FillRecord();


            // better index into an array using a random n, s.t. 0 <= n < length

            // How much track are we trying to fill?

            float length = 0;

            foreach (Spot spot in industryTracks)
                length += spot.Length;

            // The target is half the combined length of all given tracks, times FillRate.
            length *= this.FillRate * 0.5f;

            while (length > 0)
            {
                // Pick a random Cat Des spot and see if it has shipments

                int k = Random.Next(industryTracks.Length);

                Spot spot = industryTracks[k];
               
                FillRecord record = records[k];

 
                ArrayList shipments = new ArrayList();
               
                // Since we want to add more originals we're going to add all outgoing and all outgoing a second time
                // then shuffle and use the first one found that has an available waybill with a satsifiable destination

                shipments.AddRange(spot.Shipments);

                // Inbound shipments are added twice, so they outweigh outbound ones. With 2
                // outbound and 3 inbound, the list holds 8 entries, and an inbound one is drawn 6
                // times in 8.
                foreach (Spot other in this.Siding.All)
                {
                    foreach (Shipment shipment in other.Shipments)
                    {
                        if (shipment.Destination == spot)
                        {
                            shipments.Add(shipment);
                            shipments.Add(shipment);
                        }
                    }
                }

                if (shipments.Count == 0)
                    continue;

                // Yes, so pick one of the shipments randomly

                Shipment randomShipment = (Shipment) shipments[Random.Next(shipments.Count)];

                // See if we can by a car for it

                CarData car = AvailableCars.RandomCar(randomShipment.CarClass,spot, randomShipment.Destination);

                if (car == null)
                    continue;

                // Room left in cars. This goes negative once the spot is overfilled, and then
                // nothing is placed.
                int maxCars = (int) ((spot.Length - record.LengthUsed) / car.Length);

                // An empty spot still gets one car even when none fits.
                if (maxCars == 0 && record.Waybills.Count == 0)
                    maxCars = 1;

                if (maxCars > 5)
                    maxCars = 5;

                int n = maxCars;
                
                // With a cap of 5, Next(1, maxCars) gives 1 to 4. Counts of 1 or 2 are used as is.
                if (maxCars > 2)
                    n = Random.Next(1,maxCars);

                // Only let engines carry 1 car

                if (n > 1 && !this.AvailableCars.Contains(car))
                    n = 1;

                if (n > 0)
                {
                    for (int i = 0;i < n;i++)
                        record.Waybills.Add(new Waybill(car,spot,randomShipment.Destination));

                    float carsLength = car.Length * n;

                    record.LengthUsed += carsLength;
                    
                    // The shared target drops only when cars are placed, so skipped picks do not
                    // shorten the fill.
                    length -= carsLength;
                } 

            }

            for (int i = 0;i < records.Length;i++)
            {
                Spot spot = industryTracks[i];
                FillRecord record = records[i];

                AddConsist(actFile,spot,record.Waybills,EngineFacing);
            }

            return;
        }
        // Leave a flat in the MOW arrow track, and give the maintainer the MOW spur

        public void FillMOWTrack()
        {
            // The flat is removed from AvailableCars after it is placed, so no other fill reuses
            // it.
            CarData flat = AvailableCars.RandomCar("MWX WEED SOLLENEX");
            
            if (flat != null)
            {
                AddConsist(actFile,Siding.MOWTrack,new Waybill(flat,Siding.MOWTrack,null),EngineFacing);

                AvailableCars.Remove(flat);
            }

            return;
        }

        // Cabooses for St. Thomas Assembly Track

        public void FillCabooseTrack()
        {
            if (Siding.CabooseTrack.Waybills.Count > 0)
                return;

            // All cabooses start from the same point on the track. pos is advanced after each one
            // so the next is placed behind it.
            SpotLocation pos = Siding.CabooseTrack.GetLocation(8);

            if (!V2Compatible) // No MWK caboose in SOLLENEX 1.9
            {
                // Need four suitable cabooses during the winter, so pull some MWK's out
                // random up to four 

                if (actFile.Tr_Activity.Tr_Activity_Header.Season == SeasonType.Winter && Random.Next(10) > 7)
                {
                    this.AvailableCars.Remove("MWK SOLLENEX");

                    // Randomize having an orange MKT caboose on the mail train every once in a while

                    CarData car = AvailableCars.RandomCar("EF EXTRA SOLLENEX");

                    // if there aren't enought cars, don't sweat it
                    if (car != null)
                        AvailableCars.Remove(car);
                }

                CarData mwkCaboose = this.AvailableCars.RandomCar("MWK SOLLENEX");

                if (mwkCaboose != null)
                {
                    AddConsist(actFile,Siding.CabooseTrack,new Waybill(mwkCaboose,Siding.CabooseTrack,null),pos,EngineFacing);

                    // Moves the next caboose back by this car's length plus 5, so the two do not
                    // overlap.
                    pos.Z += mwkCaboose.Length + 5;

                    AvailableCars.Remove(mwkCaboose);
                }

            }
            
            // 50/50 chance of a Nickel Plate caboose

            if (Random.Next(10) > 5)
            {
                CarData ne = AvailableCars.RandomCar("NE SOLLENEX");

                if (ne != null)
                {
                    AddConsist(actFile,Siding.CabooseTrack,new Waybill(ne,Siding.CabooseTrack,null),pos,EngineFacing);
                    AvailableCars.Remove(ne);
                }

            }
        

            return;
        }

        public void FillCoachStorageTrack()
        {
            
            if (Siding.Carshop5.Waybills.Count > 0)
                return;

            Spot spot = Siding.Carshop5;

            string[] names = new string[] { "PA SOLLENEX"};

            Spot destination = spot;

            ArrayList waybills = new ArrayList();

            // The target is the track length scaled directly by FillRate.
            float length = destination.Length * this.FillRate;

            do 
            {
                // pick the cars

                CarData car = this.AvailableCars.RandomCar(names);

                if (car == null) // out so we're done
                    break;

                length -= car.Length;

                // A car is kept only if it fits in full. A car that would overrun stays in
                // AvailableCars, and the loop then ends.
                if (length > 0)
                {
                    waybills.Add(new Waybill(car,destination,null));
                    AvailableCars.Remove(car);
                }

            } while (length > 0);

            if (waybills.Count > 0)
                AddConsist(actFile,destination,waybills,EngineFacing);
        }


        public void FillShopTracks()
        {
            Spot[] tracks = new Spot[]  {Siding.Carshop2,Siding.Carshop3};

            FillTracks(tracks);
        }

        // Shop Tracks

        public void FillShopTrack(Spot spot)
        {
            
            if (spot.Waybills.Count > 0)
                return;

            string[] names = new string[] { "EE SOLLENEX", "EF SOLLENEX", "PM SOLLENEX"};

            ArrayList waybills = new ArrayList();

            float length = spot.Length ;
            
            // Fills a random share of the track, from none up to its full length.
            length *= (float) Random.NextDouble();

            do 
            {
                // pick the cars

                CarData car = this.AvailableCars.RandomCar(names);

                if (car == null) // out so we're done
                    break;

                length -= car.Length;

                if (length > 0)
                {
                    waybills.Add(new Waybill(car,spot,null));
                    AvailableCars.Remove(car);
                }

            } while (length > 0);

            if (waybills.Count > 0)
                AddConsist(actFile,spot,waybills,EngineFacing);
        }

        private void AddConsist(ActFile actFile,Spot spot,Waybill waybill,SpotLocation p, Facing engineFacing)
        {
            spot.Waybills.Add(waybill);

            // Record it for the roster

            RosterRecord(spot,waybill);

            // The bool tells the activity file whether engines face north. A single car always
            // gets position 0.
            int conid = actFile.Tr_Activity.Tr_Activity_File.AddStaticConsist(p.TileX,
                 p.TileZ,p.X,p.Z,spot.Direction,
                 waybill.Car.Trainset,
                 engineFacing == Facing.North, spot.Description);

            waybill.ID.A = conid;
            waybill.ID.B = 0;

            return;
        }

        private void AddConsist(ActFile actFile,Spot spot,Waybill waybill,Facing engineFacing)
        {
            spot.Waybills.Add(waybill);

            SpotLocation p = spot.GetConsistLocation(waybill.Car.Trainset);
            
            // Record it for the roster

            RosterRecord(spot,waybill);

            int conid = actFile.Tr_Activity.Tr_Activity_File.AddStaticConsist(p.TileX,
                p.TileZ,p.X,p.Z,spot.Direction,
                 waybill.Car.Trainset,
                 engineFacing == Facing.North, spot.Description);

            waybill.ID.A = conid;
            waybill.ID.B = 0;

            return;
        }

        private void AddConsist(ActFile actFile,Spot spot,ArrayList waybills,Facing engineFacing)
        {
            if (waybills.Count == 0)
                return;

            spot.Waybills.AddRange(waybills);

            // Record it for the roster

            RosterRecord(spot,waybills);

            ArrayList trainsets = new ArrayList();

            foreach (Waybill waybill in waybills)
                trainsets.Add(waybill.Car.Trainset);

            SpotLocation p = spot.GetConsistLocation(trainsets);

            int conid = actFile.Tr_Activity.Tr_Activity_File.AddStaticConsist(p.TileX,
                 p.TileZ,p.X,p.Z,spot.Direction,
                 trainsets,
                 engineFacing == Facing.North, spot.Description);

            int count = waybills.Count;

            foreach (Waybill waybill in waybills)
            {             
                // Mark the waybill location in the consist

                waybill.ID.A = conid;
                // Positions count down from the head. With three waybills, B becomes 2, 1, 0, so
                // the first waybill in the list gets the highest index. X67 and X66 print this
                // pair as the switch list ID, and the CSV report writes it as "A-B".
                waybill.ID.B = --count;
            }

            return;
        }

        private void AddConsist(ActFile actFile,Spot spot,float z,ArrayList waybills,Facing engineFacing)
        {
            if (waybills.Count == 0)
                return;

            spot.Waybills.AddRange(waybills);

            // Record it for the roster

            RosterRecord(spot,waybills);

            ArrayList trainsets = new ArrayList();

            foreach (Waybill waybill in waybills)
                trainsets.Add(waybill.Car.Trainset);

            SpotLocation p = spot.GetConsistLocation(trainsets);

            // Adds z to the spot's base position, so cuts from FillPSTrack and FillPinaforeTrack
            // sit along the track instead of on top of each other.
            int conid = actFile.Tr_Activity.Tr_Activity_File.AddStaticConsist(p.TileX,
                p.TileZ,p.X,p.Z+z,spot.Direction,
                trainsets,
                engineFacing == Facing.North, spot.Description);

            int count = waybills.Count;

            foreach (Waybill waybill in waybills)
            {             
                // Mark the waybill location in the consist

                waybill.ID.A = conid;
                waybill.ID.B = --count;
            }

            return;
        }

        public class FlagStop
        {
            public int      SignalIndex;
            public int      TileX;
            public int      TileZ;
            public float    X;
            public float    Z;
            public string   Name;

            public FlagStop(int index, string name, int tileX, int tileZ, float x, float z)
            {
                SignalIndex = index;
                TileX = tileX;
                TileZ = tileZ;
                X = x;
                Z = z;
                Name = name;
            }
        }

        // Where train 9 may be flagged. The signal indexes and places are placeholders for the
        // route's own.
        public FlagStop[] FlagStops = new FlagStop[]
        {
            new FlagStop(1, "Westminster", -11282, 14476, 120.0f, 310.0f),
            new FlagStop(2, "Glanworth", -11282, 14475, 120.0f, -420.0f),
            new FlagStop(3, "Yarmouth", -11282, 14474, 120.0f, 260.0f),
            new FlagStop(4, "Whites", -11282, 14473, 120.0f, -510.0f),
            new FlagStop(5, "St. Thomas", -11282, 14472, 120.0f, 150.0f),
            new FlagStop(6, "Port Stanley", -11282, 14470, 120.0f, -300.0f)
        };

        private void PlaceFlagStops(int noStops)
        {
            // Clean out any existing failed signals

            actFile.Tr_Activity.Tr_Activity_File.ActivityFailedSignals.Clear();

            actFile.Tr_Activity.Tr_Activity_File.Events.Clear();

            // pick randomly from the FlagStops array

            ArrayList stops = new ArrayList(FlagStops);

            Shuffle(stops);

            // Add the chosen signals

        
            for (int i = 0;i < noStops;i++)
            {
                // Indexes the first noStops entries of the shuffled copy. noStops must not exceed
                // FlagStops.Length.
                FlagStop signal = (FlagStop) stops[i];

                actFile.Tr_Activity.Tr_Activity_File.ActivityFailedSignals.Add(signal.SignalIndex);
            }

            // Put a stop at the left switch to Carlos, since departing anywhere else in the yard 
            // resets to the switch stand

            int id = 0;

            EventCategoryLocation leftSwitch = new EventCategoryLocation(id,-11282,14471,125.305f,816.281f,99);

            leftSwitch.Outcomes.Clear();

            leftSwitch.TriggerOnStop = true;

            leftSwitch.Name = "Location" + id;

            leftSwitch.TextToDisplayOnCompletionIfNotTriggered = "Failed to stop at MCR Diamond";

            actFile.Tr_Activity.Tr_Activity_File.Events.Add(leftSwitch);

            id++;
            
            EventCategoryAction action = new EventCategoryAction(id);

            actFile.Tr_Activity.Tr_Activity_File.Events.Add(action);

            id++;

            // Generate the particular flag stop events

            for (int i = 0;i < noStops;i++)
            {
                FlagStop signal = (FlagStop) stops[i];

                // Make a new stop event

                EventCategoryLocation stop = new EventCategoryLocation(id,signal.TileX,signal.TileZ,signal.X,signal.Z,99);

                // Neither activate outcomes or an action event will get triggered

                stop.Outcomes.Clear();

                stop.TriggerOnStop = true;

                stop.Name = string.Format("Location{0}",id);

                stop.TextToDisplayOnCompletionIfNotTriggered = "Failed to stop at " + signal.Name;

                actFile.Tr_Activity.Tr_Activity_File.Events.Add(stop);

                id++;
            }

        }

        public void MakeConsist(string conFile,ArrayList cars)
        {
            // Remove the path from the name and use the consist name as targetted

            string consistName = System.IO.Path.GetFileNameWithoutExtension(conFile);

            // Overwrites any existing file of that name, written as UTF-16 text.
            using (StreamWriter sw = new StreamWriter(MSTSPath.ConsistFolder() + @"\" + conFile,false,System.Text.Encoding.Unicode))
            {
                sw.WriteLine("SIMISA@@@@@@@@@@JINX0D0t______");
                sw.WriteLine("");
                sw.WriteLine("Train (");
                sw.WriteLine("\tTrainCfg ( {0}",consistName);
                // UiDs below run from 0 to Count - 1, so the next free UID equals the car count.
                sw.WriteLine("\t\tName ( \"{0}\" )",consistName);
                sw.WriteLine("\t\tSerial ( 7 )");
                sw.WriteLine("\t\tMaxVelocity ( 35.76320 0.67608 )");
                sw.WriteLine("\t\tNextWagonUID ( {0} )",cars.Count);
                sw.WriteLine("\t\tDurability ( 1.00000 )");

                int uid = 0;

                foreach (CarData carData in cars)
                {
                    if (carData.Trainset.WagFile.IsEngine)
                    {
                        sw.WriteLine("\t\tEngine (");
                        sw.WriteLine("\t\t\tUiD ( {0} )",uid++);
                        sw.WriteLine("\t\t\tEngineData ( {0} {1} )", carData.Trainset.WagFile.Label, carData.Trainset.Folder);
                        sw.WriteLine("\t\t)");
                    }
                    else
                    {
                        sw.WriteLine("\t\tWagon (");
                        sw.WriteLine("\t\t\tUiD ( {0} )",uid++);
                        sw.WriteLine("\t\t\tWagonData  ( {0} {1} )",carData.Trainset.WagFile.Label,carData.Trainset.Folder);
                        sw.WriteLine("\t\t)");
                    }
                }

                sw.WriteLine("\t)");
                sw.WriteLine(")");

            }

        }

        public void MakePlayerConsist(string[] carClasses)
        {
            ArrayList cars = new ArrayList();

            // Can't do anything without this engine, so bail if you can't get one...

            CarData locomotive = AvailableCars.RandomCar(carClasses);

            if (locomotive == null)
            {
                // The message reads carClasses[0], so the array must not be empty.
                throw new Exception("Couldn't find the required locomotive: " + carClasses[0]);
            }

            cars.Add(locomotive);

            MakeConsist(PlayerConsist + ".con",cars);
            return;
        }

        public void MakePassengerConsist(string conFile,DateTime date, Facing facing)
        {
            // Next(4) gives 0 to 3, and 3 is folded into 2. Two motor cars therefore occur half
            // the time, and 0 or 1 a quarter each.
            int motorCars = Random.Next(4);

            if (motorCars > 2)
                motorCars = 2;

            int trailers = Random.Next(3);

            ArrayList cars = new ArrayList();

            bool first = true;

            // Driver trailers configuration

            if (motorCars == 0 || motorCars == 2)
            {
                CarData motorCarData = AvailableCars.RandomCar( new string[] {"PM DRIVER SOLLENEX"});

                if (motorCarData == null)
                    throw new Exception("Not enough motor cars");

                cars.Add(motorCarData);
                first = false;
            }

            for (int i = 0;i < trailers;i++)
            {
                CarData trailerData;

                // Bland PA CC trailers
 
                if (first)
                    trailerData = AvailableCars.RandomCar( new string[] {"PA DRIVER SOLLENEX"});
                else
                    trailerData = AvailableCars.RandomCar( new string[] {"PA SOLLENEX"});
                
                if (trailerData == null)
                    throw new Exception("Not enough trailers");

                cars.Add(trailerData);
                first = false;
            }

            // Not-Driver trailers configuration

            if (motorCars == 1 || motorCars == 2)
            {
                CarData motorCarData;

                // With 1 motor car and no trailers, the motor car is the only car, so it must be a
                // driving car.
                if (first)
                    motorCarData = AvailableCars.RandomCar( new string[] {"PM DRIVER SOLLENEX"});
                else
                    motorCarData = AvailableCars.RandomCar( new string[] {"PM SOLLENEX"});

                if (motorCarData == null)
                    throw new Exception("Not enough motor cars");
      
                cars.Add(motorCarData);

                first = false;
            }


            MakeConsist(conFile,cars);

            return;
        }


        // MCR consist for port turn trains

        private void SetPlayerConsist()
        {
            // Get the service name

            // Need to drop SOLLENEX and add RouteFolder to get name of .srv file
      
            string name = actFile.Tr_Activity.Tr_Activity_File.Player_Service_Definition.Name;

            string path = MSTSPath.GetSrvPath(name,MSTSPath.RouteFolder(ActivityMaker.RouteFolder));

            SRVFile srv = new SRVFile(path);

            srv.Train_Config = PlayerConsist;

            srv.Write(path);
        }

       
        private void MarkRollingStockInUse(string conName)
        {
            // Get the consist path

            string path = MSTSPath.GetConPath(conName);

            CONFile conFile = new CONFile(path);

            // Mark the corresponding trainsets as NOT available

            foreach (ConsistTrainset trainset in conFile)
            {
                // Matches on folder and file of each trainset in the consist just written.
                AvailableCars.Remove(trainset.Folder,trainset.File);    
            }

            return;
        }
        private string PlaceRandomExtra(Spot[] spots,Facing facing)
        {
            // One siding is chosen for whichever case runs, and the returned text names it for the
            // briefing.
            Spot siding = spots[Random.Next(spots.Length)];

            // Next(5) gives 0 to 4, so the default branch is never reached.
            switch (Random.Next(5))
            {
                case 0 : // Light mixed
                    ArrayList cars = new ArrayList();

                    CarData engine = AvailableCars.RandomCar("EF EXTRA");

                    // Cases 3 and 4 fall back here, so running out of EF EXTRA engines throws even
                    // from those cases.
                    if (engine == null)
                        throw new Exception("No Locomotive for Random Extra");

                    AvailableCars.Remove(engine);

                    cars.Add(new Waybill(engine,siding,null));                                      

                    int count = Random.Next(5, 10);

                    for (int i = 0; i < count; i++)
                    {
                        CarData car = AvailableCars.RandomCar(CarList.AllCarTypes);

                        if (car == null)
                            continue;

                        cars.Add(new Waybill(car,siding,null));
                    }

                    CarData caboose = AvailableCars.RandomCar("NE SOLLENEX");  

                    if (caboose != null)
                    {
                        AvailableCars.Remove(caboose);
                        cars.Add(new Waybill(caboose,siding,null));
                    }

                    this.AddConsist(actFile,siding,cars,Facing.South);

                    return "Extra 72 at " + siding.Description;
               
                case 1 : // All box cars
                    ArrayList boxcars = new ArrayList();
                
                    CarData boxEngine = AvailableCars.RandomCar("EF EXTRA");

                    if (boxEngine == null)
                        throw new Exception("No Locomotive for Random Extra");

                    AvailableCars.Remove(boxEngine);

                    boxcars.Add(new Waybill(boxEngine,siding,null));                                      

                    int boxCount = Random.Next(5, 10);

                    for (int i = 0; i < boxCount; i++)
                    {
                        CarData car = AvailableCars.RandomCar("HM MT");

                        if (car == null)
                            continue;

                        boxcars.Add(new Waybill(car,siding,null));
                    }

                    CarData boxCaboose = AvailableCars.RandomCar("NE SOLLENEX");  

                    if (boxCaboose != null)
                    {
                        AvailableCars.Remove(boxCaboose);
                        boxcars.Add(new Waybill(boxCaboose,siding,null));
                    }

                    this.AddConsist(actFile,siding,boxcars,Facing.South);


                    return "Extra 78 at " + siding.Description;

                case 2 : // Local Way Freight
                    goto case 0;

                case 3 : // M or EE or Passenger driver trailer
                {
                    CarData car = AvailableCars.RandomCar(new string[] {"MM","EE","PM DRIVER"} );

                    if (car == null)
                        goto case 0;

                    AvailableCars.Remove(car);
                    AddConsist(actFile,siding,new Waybill(car,siding,null),Facing.South);
                    return "Extra " + car.CarID + " at " + siding.Description;
                }

                case 4 :
                {
                    ArrayList speedBums = new ArrayList();
                
                    CarData speedyEngine = AvailableCars.RandomCar("EF EXTRA");

                    if (speedyEngine == null)
                        goto case 0;

                    AvailableCars.Remove(speedyEngine);

                    speedBums.Add(new Waybill(speedyEngine,siding,null));                                      

                    CarData speedyCar = AvailableCars.RandomCar(IsWinter() ?  "MWK SOLLENEX" : "MWX WEED SOLLENEX");  

                    if (speedyCar == null)
                        goto case 0;

                    AvailableCars.Remove(speedyCar);

                    speedBums.Add(new Waybill(speedyCar,siding,null));

                    CarData lastCaboose = AvailableCars.RandomCar("NE SOLLENEX");  

                    if (lastCaboose == null)
                        goto case 0;

                    AvailableCars.Remove(lastCaboose);
                    speedBums.Add(new Waybill(lastCaboose,siding,null));

                    this.AddConsist(actFile,siding,speedBums,Facing.South);


                    // The label follows the season or snow, while the car chosen above follows
                    // IsWinter alone.
                    return (IsWinter() || weather.Snowcm > 0.1 ? "Snowplow" : "Weedsprayer") + " Extra at " + siding.Description;
                }

                default :
                    return "";
            }

        }
        
        private void AddExtraMeetToBriefing(string extraMeet)
        {
            // Replace with what we find here

            int index = actFile.Tr_Activity.Tr_Activity_Header.Briefing.IndexOf("SPECIAL INSTRUCTIONS");

            // Everything before "SPECIAL INSTRUCTIONS" in the template briefing is replaced. If
            // the marker is missing, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException, so every template fed through here must contain that
            // text.
            string updated = "MEETS:\n\n11:05am  Train 10 at St. Thomas\n         " + extraMeet + "\n\n" +
                actFile.Tr_Activity.Tr_Activity_Header.Briefing.Substring(index);

            actFile.Tr_Activity.Tr_Activity_Header.Briefing = updated;
        }

        public void DumpCarLocations(string filename)
        {
            using(StreamWriter sw = new StreamWriter(filename))
            {
                foreach (Spot spot in this.Siding.All)
                {
                    if (spot.Waybills.Count == 0)
                        sw.WriteLine("{0} - vacant",spot.Description);

                    // Other loop, is cars outbound

                    foreach (Waybill waybill in spot.Waybills)
                    {
                        // A car whose destination is its own spot is being loaded there. A null
                        // destination prints the car alone.
                        if (waybill.Destination == spot) // car belongs here and is loading
                            sw.WriteLine("{0} - {1} loading",spot.Description,waybill.Car.CarID);
                        else
                        if (waybill.Destination != null) // outbound but not currently loading
                            sw.WriteLine("{0} - {1} to {2}",spot.Description,waybill.Car.CarID,waybill.Destination.Description);
                        else
                            sw.WriteLine("{0} - {1}",spot.Description,waybill.Car.CarID);
                    }
                }
            }
        }

        public void FillTracks(Spot[] sidings)
        {
            ArrayList industries = new ArrayList();

            foreach (Spot spot in sidings)
            {
                // Specific tracks are matched first. Any other industry spot not in
                // CausesYarmouthRedLight is collected, and spots matching nothing are left empty.
                if (Siding.Contains(new Spot[] {Siding.Carshop2,Siding.Carshop3,Siding.Carshop4},spot))
                    this.FillShopTrack(spot);
                else
                if (spot == Siding.Carshop5)
                    this.FillCoachStorageTrack();
                else
                if (spot == Siding.CabooseTrack)
                    this.FillCabooseTrack();
                else
                if (spot == Siding.LTrack1)
                    FillYardTrack(Siding.LTrack1N,Siding.LTrack1,new string [] {"HM MT"},Siding.MB);
                else
                if (spot == Siding.LTrack2)
                    FillYardTrack(Siding.LTrack2N,Siding.LTrack2,CarList.AllCarTypes,Siding.CN);
                else
                if (spot == Siding.LTrack3)
                    FillYardTrack(Siding.LTrack3N,Siding.LTrack3,CarList.AllCarTypes,Siding.MCR);
                else
                if (spot == Siding.PTrack1)
                    FillPinaforeTrack(Siding.PTrack1,"HM MT");
                else
                if (spot == Siding.PTrack2)
                    FillPinaforeTrack(Siding.PTrack2,"HM MT");
                else
                if (spot == Siding.PTrack3)
                    FillPinaforeTrack(Siding.PTrack3,"HM COAL");
                else
                if (spot == Siding.PTrack4)
                    FillPinaforeTrack(Siding.PTrack4,"HM COAL");
                else
                if (spot == Siding.PSTrack4)
                    FillPSTrack(Siding.PSTrack4, new string[] { "XM","XM","XM","XM","FM","GA","GB","RS" });
                else
                if (spot == Siding.PSTrack5)
                    FillPSTrack(Siding.PSTrack5, new string[] { "HM MT"});  
                else
                if (spot == Siding.STStationTrackEE)
                    FillStThomasSiding();
                else
                if (Siding.Contains(Siding.AllIndustries,spot) && !Siding.Contains(Siding.CausesYarmouthRedLight,spot))
                    industries.Add(spot);
                 
            }

            if (industries.Count > 0)
            {
                Spot[] ind = new Spot[industries.Count];    

                industries.CopyTo(ind);

                // All collected industries are filled in one call, so the length target is shared
                // across them all.
                FillIndustryTracks(ind);
            }
        }

       #region Roster Reports

        public Hashtable RosterRecords = new Hashtable();

        private void RosterRecord(Spot spot, ArrayList newWaybills)
        {
            // Entries are keyed by Spot instance.
            ArrayList spotWaybills = (ArrayList) RosterRecords[spot];

            if (spotWaybills == null)
            {
                spotWaybills = new ArrayList();
                RosterRecords[spot] = spotWaybills;
            }

            foreach (Waybill wb in newWaybills)

                spotWaybills.Add(wb);

        }
    
        private void RosterRecord(Spot spot, Waybill newWaybill)
        {
            ArrayList spotWaybills = (ArrayList) RosterRecords[spot];

            if (spotWaybills == null)
            {
                spotWaybills = new ArrayList();
                RosterRecords[spot] = spotWaybills;
            }

            spotWaybills.Add(newWaybill);
        }

        // Make a roster report

        public void GenerateRosterReport()
        {
            // Both reports are written to the current working directory, replacing earlier copies.
            // Hashtable order decides the spot order.
            using (StreamWriter sw = new StreamWriter("RosterReport.txt"))
            {
                // We need to report by spot

                foreach (DictionaryEntry de in RosterRecords)
                {
                    Spot spot = (Spot) de.Key;

                    ArrayList waybills = (ArrayList) de.Value;

                    sw.Write(spot.Description);

                    sw.Write(" -- ");

                    foreach (Waybill wb in waybills)
                        sw.Write("{0}, ",wb.Car.CarID.ToString());

                    sw.WriteLine();
                }
            }

            using (StreamWriter sw = new StreamWriter("WaybillReport.csv"))
            {
                   sw.WriteLine("WAYBILL, CAR, LOCATION, DESTINATION");

                // We need to report by spot

                foreach (DictionaryEntry de in RosterRecords)
                {
                    Spot spot = (Spot) de.Key;

                    ArrayList waybills = (ArrayList) de.Value;

                    foreach (Waybill wb in waybills)
                        sw.WriteLine("{0}-{1}, {2}, {3}, {4}",wb.ID.A,wb.ID.B,wb.Car.CarID.ToString(),spot.Description,wb.Destination == null ? "": wb.Destination.Description);
                }
            }
        }
        #endregion

        #region X67

        public void X67()
        {
            
            string activityName = "X67";

            EngineFacing = Facing.North;

            // Set up the list of SOLLENEXSidings

            Siding  = new SOLLENEXSidings(V2Compatible);

            // Build the list of available rolling stock

            AvailableCars = new CarList();

            AvailableCars.Read(ActivityStart,V2Compatible);     
            
            // Read in a template activity

            actFile = new ActFile(MSTSPath.GetActivityFolder(RouteFolder) + @"\" + activityName + ".ACT");

            weather = WeatherHistory.DailyDataFor(ActivityStart);

            actFile.Tr_Activity.Tr_Activity_Header.Weather = weather.WeatherType;

            actFile.Tr_Activity.Tr_Activity_Header.Difficulty = Difficulty;

            actFile.Tr_Activity.Tr_Activity_Header.Season = SeasonFromMonth(ActivityStart.Month);

            actFile.Tr_Activity.Tr_Activity_Header.StartTime = new StartTime(ActivityStart.Hour,ActivityStart.Minute,0);

            // Make up a Title...

            actFile.Tr_Activity.Tr_Activity_Header.Description = string.Format("{0:ddd, MMM d}   ", ActivityStart) +
                "Operate the Port Turn way freight from Port Stanley to London.";

            if (PlayerConsist == null)
            {
                PlayerConsist = activityName;

                // Make sure we can get an engine near PS later...

                MakePlayerConsist(new string[] {"EF EXTRA SOLLENEX"});
            }

            // Points the player service at PlayerConsist, so that consist file must exist before
            // this call.
            SetPlayerConsist();

            // Removes the player consist's stock from AvailableCars before any static fill, so the
            // same trainset is not also placed in a siding.
            MarkRollingStockInUse(PlayerConsist);

            // Now get the actfile ready to add static consists

            actFile.Tr_Activity.Tr_Activity_File.ClearStaticConsists();

            // MCR has a set up in the startup file so this template will leave MCR blank

            // Fill in the MCR and Port Turn Departure track for easy

            FillTracks(Siding.Subtract(Siding.All,new Spot[] {Siding.STStationTrackEE,Siding.PSTrack6,Siding.LTrack4,Siding.LTrack4N,Siding.Carshop4}));

            // Must run after the first FillTracks. It gathers waybills that the industry fill has
            // already placed at the southbound service-area spots.
            FillPortTurnNBDepartureTrack();

            FillTracks(new Spot[] {Siding.STStationTrackEE});

            // Spice 1/2 of the days that up with a random extra with coal for Yarmouth, so
            // the rookies will get stopped at the red light and have to make a decent attempt 
            // to move them out of the way.

            string meet = null;

            if (Random.Next(2) > 0) 
                meet = PlaceRandomExtra(new Spot[] {Siding.YarmouthSiding},Facing.South);

            ArrayList mbWaybills    = new ArrayList();
            ArrayList bulkyWaybills = new ArrayList();
            ArrayList passengerOffPortTurnWaybills    = new ArrayList();

            switch (Difficulty)
            {
                case Difficulty.Easy :
                    // Make up some destinations at MB only
                    foreach (Waybill waybill in Siding.PSTrack6.Waybills)
                        mbWaybills.Add(waybill);

                    break;

                case Difficulty.Medium :

                    ArrayList middle3 = new ArrayList();

                    // anything leaving these areas is bulky upon departure (which is late for the northbound)

                    Spot[][] bulkySidings = new Spot[9][] 
                    {
                        // Station E and Track 6
                        new Spot[] {Siding.PSTrack6,Siding.MB,Siding.PSFertilizer,
                            Siding.PSCustomsWHW,Siding.PSCustomsWHE,Siding.PSLumber,Siding.PSCoal,Siding.PSOil,Siding.PSGrain,
                            Siding.PSCBDock1, Siding.PSCBDock2,Siding.PSCBDock3,Siding.PSStationE, Siding.PSStationW},
                   
                                              
                        new Spot[] { Siding.PSMcCollFrontenac},
                        new Spot[] { Siding.WStockpens},
                        new Spot[] { Siding.STEdisonPhonographE,Siding.STEdisonPhonographW},
                         new Spot[] { Siding.MCR,  Siding.STMCRInterchangeE, Siding.STMCRInterchangeW, 
                                        Siding.CampbellMill,Siding.STBinghamBean,Siding.STMcManusCoal,
                                        Siding.STStation,Siding.STElginHandlesS, Siding.STFreightShed, 
                                        Siding.Wabash, Siding.STWInterchange, Siding.STImperialOil, Siding.STStationTrackEE},
                        new Spot[] { Siding.GTeam},
                        new Spot[] { Siding.WMTeam},
                        new Spot[] { Siding.WMHWest, Siding.WMHEast},
                        new Spot[] { Siding.LRichardsS},
                    };

                    foreach (Spot[] yardZone in bulkySidings)
                    {
                        foreach (Spot spot in yardZone)
                        {
                            // Everything but the MCRPort turn outbounds
                            foreach (Waybill waybill in spot.Waybills)
                            {
                                if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                {
                                    mbWaybills.Add(waybill);
                                    // middle3 is declared outside the zone loop, so an unmatched
                                    // waybill from an earlier zone can still be matched against a
                                    // later zone's spots.
                                    middle3.Add(waybill);
                                }
                            }
                        }

                        // Add any cars delivered to MB to the cars going to PS
                        // These cars are ahead of the rest of the Southbound bulky cars since
                        // they get picked up at the same time as the Northbound cars.

                        foreach (Spot spot in yardZone)
                        {
                            // Only on Station Track EE are cars bound south of Barwick moved to
                            // the shorts list. On every other spot, a waybill whose destination is
                            // that spot becomes a drop.
                            if (spot == Siding.STStationTrackEE) // Bulky goin north goes to PS
                            {
                                foreach (Waybill waybill in new ArrayList(middle3))
                                {
                                    if (Siding.Contains(Siding.SouthOfBarwick,waybill.Destination))
                                    {
                                        passengerOffPortTurnWaybills.Add(waybill);
                                        middle3.Remove(waybill);
                                    }

                                }
                            }
                            else
                            {
                                // Keep these in the middle three, the destination is here anyway
                                foreach (Waybill waybill in new ArrayList(middle3))
                                {
                                    if (waybill.Destination == spot)
                                    {
                                        bulkyWaybills.Add(waybill);
                                        middle3.Remove(waybill);
                                    }
                                }
                            }
                        }

                    }
                    break;

                // hard we want all the PS waybills that we have...

                case Difficulty.Hard :

                    foreach (Spot spot in Siding.PortTurnServiceAreaNorthbound)
                    {
                        // Everything but the MCRPort turn outbounds
                        foreach (Waybill waybill in spot.Waybills)
                        {
                            if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                mbWaybills.Add(waybill);
                        }
   
                    }

                    foreach (Spot destination in Siding.PortTurnServiceAreaNorthbound)
                    {
                        // Waybills matched here remain in mbWaybills, so on Hard a car can appear
                        // under both PICKUPS and DROPS.
                        foreach (Waybill waybill in mbWaybills)
                        {
                            if (waybill.Destination == destination)
                                bulkyWaybills.Add(waybill);                    
                        }
                    }

                    break;
            }

            // Now build a briefing that describes each destination saida from the PS track

            StringBuilder briefing = new StringBuilder();

            briefing.Append(string.Format("{0:ddd, MMM d,yyyy}  \nTemperature = {1:F0}F\n",ActivityStart,weather.CurrentTempF));
            briefing.Append("You have been called for the Port Turn.\n");

            switch (Difficulty)
            {
                case Difficulty.Easy :
                    
                    briefing.Append("\nMove the caboose to track 6 and couple your train onto it.  There is no other switching required on the northbound run today.\n");

                    break;

                case Difficulty.Medium :                   
                    break;

                case Difficulty.Hard :
                    briefing.Append("\nHere are the activities for the rest of the day.  You decide what gets done on this leg and what to hold off for the return trip tomorrow.\n");
                    briefing.Append("NOTE:  If you are carrying express fruit for Samsone, you must set it out there before finishing for the day.\n");
                    break;
            }

            if (meet != null)
                briefing.Append("Meet " + meet + "\n");

            briefing.Append("\nPICKUPS\n");

            // Source and Destination are both read here, so every pickup waybill needs a
            // destination.
            foreach (Waybill waybill in mbWaybills)
                briefing.Append(string.Format("{0} from {1}  ( to {2} )\n",CarID(waybill),waybill.Source.Description,waybill.Destination.Description));

            if (passengerOffPortTurnWaybills.Count > 0)
            {
                briefing.Append("\nSHORTS (Leave in St. Thomas on Station Track EE, we'll pick them up tomorrow on the southbound trip )\n");

                foreach (Waybill waybill in passengerOffPortTurnWaybills)
                    briefing.Append(string.Format("{0} from {1}  ( to {2} )\n",CarID(waybill),waybill.Source.Description,waybill.Destination.Description));
            }

            briefing.Append("\nDROPS\n");

            foreach (Waybill waybill in bulkyWaybills)
                briefing.Append(string.Format("{0} to {1} ( from {2} )\n",CarID(waybill),waybill.Destination.Description,waybill.Source.Description));

            briefing.Append("\nArrive London on Track 4.  Cutoff caboose at South St. Move caboose to Shop track 5 to end the activity.\n");

            actFile.Tr_Activity.Tr_Activity_Header.Briefing = briefing.ToString();

            WriteActivity(activityName + ".ACT");

            return;
        }
        #endregion

        #region X66

        public void X66()
        {
            string activityName = "X66";

            EngineFacing = Facing.South;

            // Set up the list of SOLLENEXSidings

            Siding  = new SOLLENEXSidings(V2Compatible);

            // Build the list of available rolling stock

            AvailableCars = new CarList();

            AvailableCars.Read(ActivityStart,V2Compatible);     
            
            // Read in a template activity

            actFile = new ActFile(MSTSPath.GetActivityFolder(RouteFolder) + @"\" + activityName + ".ACT");

            weather = WeatherHistory.DailyDataFor(ActivityStart);

            actFile.Tr_Activity.Tr_Activity_Header.Weather = weather.WeatherType;

            actFile.Tr_Activity.Tr_Activity_Header.Difficulty = Difficulty;

            actFile.Tr_Activity.Tr_Activity_Header.Season = SeasonFromMonth(ActivityStart.Month);

            actFile.Tr_Activity.Tr_Activity_Header.StartTime = new StartTime(ActivityStart.Hour,ActivityStart.Minute,0);

            // Make up a Title...

            actFile.Tr_Activity.Tr_Activity_Header.Description = string.Format("{0:ddd, MMM d}   ", ActivityStart) +
                "Operate the Port Turn way freight from London to Port Stanley.";

            if (PlayerConsist == null)
            {
                PlayerConsist = activityName;

                // Make sure we can get an engine near MCR later...

                MakePlayerConsist( new string[] {"EF EXTRA SOLLENEX"});
            }

            SetPlayerConsist();

            MarkRollingStockInUse(PlayerConsist);

            // Now get the actfile ready to add static consists

            actFile.Tr_Activity.Tr_Activity_File.ClearStaticConsists();

            // MCR has a set up in the startup file so this template will leave MCR blank

            // Fill in the MCR and Port Turn Departure track for easy

            FillPortTurnDepartureTrack();

            // The departure track is filled first. FillTracks then skips LTrack4 through
            // FillYardTrack's existing-waybill check only if it reaches that path, so the order
            // stays as is.
            FillTracks(Siding.Subtract(Siding.All,new Spot[] {Siding.PSTrack6,Siding.Carshop4}));

            // Spice 1/2 of the days that up with a random extra with grain, so
            // the rookies will get stopped at the red light and have to make a decent attempt 
            // to move them out of the way.

            string meet = null;

            if (Random.Next(2) > 0) 
                meet = PlaceRandomExtra(new Spot[] {Siding.WestminsterSiding,Siding.GlanworthSiding,Siding.YarmouthSiding,Siding.WhitesSiding},Facing.North);

            ArrayList lptdWaybills = new ArrayList();
            ArrayList bulkyWaybills = new ArrayList();
            ArrayList oneDayWaybills    = new ArrayList();

            switch (Difficulty)
            {
                case Difficulty.Easy :

                    // Make up some destinations at MB only
                    foreach (Spot spot in new Spot[] {Siding.LTrack4N,Siding.LTrack4})
                    {
                        foreach (Waybill waybill in spot.Waybills)
                            lptdWaybills.Add(waybill);
                    }

                    break;

                case Difficulty.Medium :

                    ArrayList middle3 = new ArrayList();

                    Spot[][] bulkySidings = new Spot[5][] 
                    {
                        new Spot[] { Siding.LTrack4N,Siding.LTrack4},
                        new Spot[] { Siding.LRichardsN, Siding.LBeattyN, Siding.LBeattyS},
                        new Spot[] { Siding.BuchananSubStation, Siding.BuchananCableYard},             
                        new Spot[] { Siding.STElginHandlesN, Siding.SutherlandPress, Siding.STTurnvilleCoal,
                                    Siding.STStationTrackEE},
                        new Spot[] { Siding.PStillMfgW, Siding.PStillMfgE, 
                                    Siding.PPMInterchange,Siding.PM}
                    };

                    
                    foreach (Spot[] yardZone in bulkySidings)
                    {
                        if (yardZone.Length == 0)
                            continue;
                        
                        foreach (Spot spot in yardZone)
                        {
                            // Everything but the MCRPort turn outbounds
                            foreach (Waybill waybill in spot.Waybills)
                            {
                                if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                {
                                    lptdWaybills.Add(waybill);
                                    middle3.Add(waybill);
                                }
                            }
                        }

                        // Add any cars delivered to MB to the cars going to PS
                        // These cars are ahead of the rest of the Southbound bulky cars since
                        // they get picked up at the same time as the Northbound cars.

                        foreach (Spot spot in yardZone)
                        {
                            if (spot == Siding.STStationTrackEE) // Bulky goin north goes to PS
                            {
                                foreach (Waybill waybill in new ArrayList(middle3))
                                {
                                    // Mirrors the X67 split: cars in middle3 bound north of Mill
                                    // Creek become shorts left on Station Track EE.
                                    if (Siding.Contains(Siding.NorthOfMillCreek,waybill.Destination))
                                    {
                                        oneDayWaybills.Add(waybill);
                                        middle3.Remove(waybill);
                                    }

                                }
                            }
                            else
                            {
                                // Keep these in the middle three, the destination is here anyway
                                foreach (Waybill waybill in new ArrayList(middle3))
                                {
                                    if (waybill.Destination == spot)
                                    {
                                        bulkyWaybills.Add(waybill);
                                        middle3.Remove(waybill);
                                    }
                                }
                            }
                        }

                    }

                    break;

                // hard we want all the PS waybills that we have...

                case Difficulty.Hard :

                    foreach (Spot spot in Siding.PortTurnServiceArea)
                    {
                        // Everything but the MCRPort turn outbounds
                        foreach (Waybill waybill in spot.Waybills)
                        {
                            if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                lptdWaybills.Add(waybill);
                        }
   
                    }

                    foreach (Spot destination in Siding.PortTurnServiceArea)
                    {
                        foreach (Waybill waybill in lptdWaybills)
                        {
                            if (waybill.Destination == destination)
                                bulkyWaybills.Add(waybill);                    
                        }
                    }

                    break;
            }

            // Now build a briefing that describes each destination saida from the PS track

            StringBuilder briefing = new StringBuilder();

            briefing.Append(string.Format("{0:ddd, MMM d,yyyy}  \nTemperature = {1:F0}F\n",ActivityStart,weather.CurrentTempF));
            briefing.Append("You have been called for the Port Turn.\n");

            switch (Difficulty)
            {
                case Difficulty.Easy :
                    
                    briefing.Append("\nThere is no switching required on the southbound run today.\n");

                    break;

                case Difficulty.Medium :                   
                    break;

                case Difficulty.Hard :
                    briefing.Append("\nHere is the entire days activities.  You decide what gets done on the southbound leg and what to hold off for the return trip.\n");
                    break;
            }

            if (meet != null)
                briefing.Append("Meet " + meet + "\n");

            briefing.Append("\nPICKUPS\n");

            foreach (Waybill waybill in lptdWaybills)
                briefing.Append(string.Format("{0} from {1}  ( to {2} )\n",CarID(waybill),waybill.Source.Description,waybill.Destination.Description));

            if (oneDayWaybills.Count > 0)
            {
                briefing.Append("\nSHORTS (Leave in St. Thomas on Station Track EE, we'll pick them up on the return trip )\n");

                foreach (Waybill waybill in oneDayWaybills)
                    briefing.Append(string.Format("{0} from {1}  ( to {2} )\n",CarID(waybill),waybill.Source.Description,waybill.Destination.Description));
            }

            briefing.Append("\nDROPS\n");

            foreach (Waybill waybill in bulkyWaybills)
                briefing.Append(string.Format("{0} to {1} ( from {2} )\n",CarID(waybill),waybill.Destination.Description,waybill.Source.Description));

            briefing.Append("\nArrive in Port Stanley on Track 6, run around on Track 7 and\n");
            briefing.Append("end the activity in the Port Stanley switcher pocket.");

            actFile.Tr_Activity.Tr_Activity_Header.Briefing = briefing.ToString();

            WriteActivity(activityName + ".ACT");

            return;
        }                        
        #endregion

        #region T09
        public void T09()
        {
            string activityName = "T09";

            EngineFacing = Facing.North;

            // Set up the list of SOLLENEXSidings

            Siding  = new SOLLENEXSidings(V2Compatible);

            // Build the list of available rolling stock

            AvailableCars = new CarList();

            AvailableCars.Read(ActivityStart,V2Compatible);     
            
            // Read in a template activity

            actFile = new ActFile(MSTSPath.GetActivityFolder(RouteFolder) + @"\" + activityName + ".ACT");

            weather = WeatherHistory.DailyDataFor(ActivityStart);

            actFile.Tr_Activity.Tr_Activity_Header.Weather = weather.WeatherType;

            // Unlike the other activities, T09 keeps the template's start time.
            actFile.Tr_Activity.Tr_Activity_Header.Difficulty = Difficulty;

            actFile.Tr_Activity.Tr_Activity_Header.Season = SeasonFromMonth(ActivityStart.Month);

            // Make up a Title...

            actFile.Tr_Activity.Tr_Activity_Header.Description = string.Format("{0:ddd, MMM d}   ", ActivityStart) +
                "Operate Train 9, Port Stanley Beach to London.";

            if (PlayerConsist == null)
            {
                PlayerConsist = activityName;

                // Make sure we can get an engine near MCR later...

                MakePassengerConsist("T09.CON",ActivityStart,Facing.North);
            }

            SetPlayerConsist();

            MarkRollingStockInUse(PlayerConsist);

            // Make a consist in case we want to make this activity longer later
            MakePassengerConsist("T09A.CON",ActivityStart,Facing.South);
            // Marks the spare passenger consist's cars as used, so they are not placed in sidings.
            MarkRollingStockInUse("T09A");

            // Now get the actfile ready to add static consists

            actFile.Tr_Activity.Tr_Activity_File.ClearStaticConsists();

            // Put train 10 somewhere the next day

            string meet = PlaceRandomExtra(new Spot[] {Siding.WestminsterSiding,Siding.GlanworthSiding,Siding.YarmouthSiding,
                                                          Siding.WhitesSiding},Facing.South); 

            AddExtraMeetToBriefing(meet);

            FillTracks(Siding.All);

            // Add a few random stops for hard...

            int noStops = 0;

            // Easy gets no flag stops, Medium gets 2 or 3, and Hard gets 3 to 5.
            if (Difficulty == Difficulty.Medium)
                noStops = Random.Next(2,4);
            else
            if (Difficulty == Difficulty.Hard)
                noStops = Random.Next(3,6);

            PlaceFlagStops(noStops);

            WriteActivity(activityName + ".act");
     
            return;

        }   
        #endregion

        #region LS1

        public void LS1()
        {

            string activityName = "LS1";

            EngineFacing = Facing.South;

            // Set up the list of SOLLENEXSidings

            Siding  = new SOLLENEXSidings(V2Compatible);

            // Build the list of available rolling stock

            AvailableCars = new CarList();

            AvailableCars.Read(ActivityStart,V2Compatible);     
            
            // Read in a template activity

            actFile = new ActFile(MSTSPath.GetActivityFolder(RouteFolder) + @"\" + activityName + ".ACT");

            weather = WeatherHistory.DailyDataFor(ActivityStart);

            actFile.Tr_Activity.Tr_Activity_Header.Weather = weather.WeatherType;

            actFile.Tr_Activity.Tr_Activity_Header.Difficulty = Difficulty;

            actFile.Tr_Activity.Tr_Activity_Header.Season = SeasonFromMonth(ActivityStart.Month);

            actFile.Tr_Activity.Tr_Activity_Header.StartTime = new StartTime(ActivityStart.Hour,ActivityStart.Minute,0);

            // Make up a Title...

            actFile.Tr_Activity.Tr_Activity_Header.Description = string.Format("{0:ddd, MMM d}   ", ActivityStart) +
                "Operate the London Switch.";

            if (PlayerConsist == null)
            {
                PlayerConsist = activityName;

                // Make sure we can get an engine near LTrack4...

                MakePlayerConsist(new string[] { "EF SOLLENEX" });
            }

            SetPlayerConsist();

            MarkRollingStockInUse(PlayerConsist);

            // Now get the actfile ready to add static consists

            actFile.Tr_Activity.Tr_Activity_File.ClearStaticConsists();

            // The CN interchange holds cars on Medium and Hard only.
            if (Difficulty != Difficulty.Easy)
                FillCNInterchangeTrack();

            FillArrivalTrack();

            // LTrack3 and CNInterchange are excluded here because their contents are set above or
            // left empty.
            FillTracks(Siding.Subtract(Siding.All,new Spot[] {Siding.CNInterchange,Siding.Carshop4,Siding.LTrack3,Siding.LTrack3N}));

            // Stick a MOW WEED flat in the MOW arrow track except on Hard

            if (Difficulty != Difficulty.Hard)
                FillMOWTrack();

                      
            ArrayList arrivalWaybills = new ArrayList();

            ArrayList otherWaybills = new ArrayList();

            switch (Difficulty)
            {
                case Difficulty.Easy :

                    foreach (Spot spot in new Spot[] {Siding.LTrack4N,Siding.LTrack4})
                    {
                        foreach (Waybill waybill in spot.Waybills)
                        {
                            arrivalWaybills.Add(waybill);

                            // Add a car for each waybill actually waiting

                            foreach (Waybill extra in new ArrayList(waybill.Destination.Waybills))
                            {
                                if (extra.Destination != waybill.Destination)
                                {
                                    arrivalWaybills.Add(extra);
                                    waybill.Destination.Waybills.Remove(extra);
                                }
                             }

                            
                        }
                    }
                    break;

                case Difficulty.Medium :

                    foreach (Spot spot in Siding.Add(Siding.LondonIndustryTracksFar,new Spot[] {Siding.LTrack4N,Siding.LTrack4,Siding.LTrack2N,Siding.LTrack2,Siding.CNInterchange}))
                    {
                        // On Medium, north-facing spots are left off the switch list.
                        if (spot.Facing == Facing.North) // on the easiest settings starting empty cars should go 
                            continue;                    // through CN not to CN

                        foreach (Waybill waybill in spot.Waybills)
                        {
                            if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                arrivalWaybills.Add(waybill);
                        }
                    }
                    break;

                case Difficulty.Hard :

                    foreach (Spot spot in Siding.Add(Siding.LondonIndustryTracksFar,new Spot[] {Siding.LTrack4N,Siding.LTrack4,Siding.LTrack2N,Siding.LTrack2,Siding.CNInterchange}))
                    {
                        foreach (Waybill waybill in spot.Waybills)
                        {
                            if (waybill.Destination != spot) // Make sure it's not a delivery for the service area
                                arrivalWaybills.Add(waybill);
                        }
                    }
                    break;
            }

            // Now build a briefing that describes each destination saida from the PS track

            StringBuilder briefing = new StringBuilder();

            briefing.Append(string.Format("{0:ddd, MMM d,yyyy}  \nTemperature = {1:F0}F\n",ActivityStart,weather.CurrentTempF));
            briefing.Append("You have been called for the London Switch.\n");
            briefing.Append("\nSWITCHLIST\n");

            foreach (Waybill waybill in arrivalWaybills)
                briefing.Append(string.Format("{0} from {1}  ( to {2} )\n",CarID(waybill),waybill.Source.Description,waybill.Destination.Description));

            briefing.Append("\nReturn to shop track 4 to end the activity.\n");

            actFile.Tr_Activity.Tr_Activity_Header.Briefing = briefing.ToString();

            WriteActivity(activityName + ".ACT");

            return;
        }
        #endregion
    }
}
