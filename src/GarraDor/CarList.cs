/*
 * Loads the wagons and engines of the MSTS trainset folders into an ArrayList of CarData and hands
 * out random cars of the requested AAR classes. Matching is by prefix of the CarID text, and each
 * class asked for is logged to AARClasses.txt. Picks made through the array and Spot overloads
 * remove the chosen car, but Remove only takes out SOLLENEX, HPRL and CWM cars, so cars of other
 * roads stay available for repeat picks. Read must run before any pick, or every request returns
 * null.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using OBNOREX;

namespace GarraDor
{

    public class CarList : ArrayList
    {
        public void Read() { Read(DateTime.MinValue, false); }
        public void Read(DateTime targetDate, bool V2StockOnly)
        {
            string path = MSTSPath.Base() + @"\TRAINS\TRAINSET";
            foreach (string fullnamepath in Directory.GetDirectories(path))
            {
                string folderName = Path.GetFileName(fullnamepath);
                // With V2StockOnly set, any folder not on the IsAddon list is skipped. The DEFAULT
                // folder is skipped in every case.
                if (V2StockOnly && IsAddon(folderName))
                    continue;
                if (folderName.ToUpper() == "DEFAULT") continue;
                ArrayList cars = new ArrayList();
                cars.AddRange(Directory.GetFiles(fullnamepath, "*.wag"));
                cars.AddRange(Directory.GetFiles(fullnamepath, "*.eng"));
                // A car that fails to load is reported in a message box and skipped, so one bad
                // file does not stop the scan.
                foreach (string fullWagFilename in cars)
                {
                    try
                    {
                        string wagShortName = Path.GetFileNameWithoutExtension(fullWagFilename);
                        CarData carData = new CarData(folderName, wagShortName);
                        Add(carData);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }
        }

        bool Contains(string[] list, string target)
        {
            foreach (string listItem in list)
                if (string.Compare(listItem, target, true) == 0)
                    return true;
            return false;
        }

        bool IsAddon(string folderName)
        {
            // Names are compared case-insensitively through Contains, and a folder counts as an
            // addon when it is not in this list.
            string[] baseGameDirectories = new string[] {
                "BLE-Hoppers",
                "SOLLENEX_Weedsprayer",
                "LPSBOXCAR3",
                "SOLLENEX-C1",
                "SOLLENEX-Cx",
                "SOLLENEX-E1",
                "LPSFLATCAR202",
                "SOLLENEX-InclinedRR",
                "SOLLENEX-L1",
                "SOLLENEX-L4",
                "SOLLENEX-L5",
                "SOLLENEXNo1",
                "SOLLENEXNo13",
                "SOLLENEXNo2",
                "SOLLENEXNo7" };
            return !Contains(baseGameDirectories, folderName);
        }

        /// <summary>
        /// Only SOLLENEX, HPRL and CWM cars leave the pool, so a car of any other road can be picked
        /// again. Every entry sharing the AAR, road and number is removed, not just this instance.
        /// </summary>
        public void Remove(CarData targetcar)
        {
            if (targetcar.CarID.RR == "SOLLENEX" || targetcar.CarID.RR == "HPRL" || targetcar.CarID.RR == "CWM")
            {
                ArrayList temp = new ArrayList();
                foreach (CarData car in this)
                    if (car.CarID.AAR == targetcar.CarID.AAR &&
                        car.CarID.RR == targetcar.CarID.RR &&
                        car.CarID.NO == targetcar.CarID.NO)
                        temp.Add(car);
                foreach (CarData car in temp)
                    base.Remove(car);
            }
            // for now ignore other RRs
        }

        /// <summary>
        /// XM fills four of the eleven entries, so a uniform pick by index gives XM 4 times in 11.
        /// </summary>
        public static string[] AllCarTypes = {
            "XM", "XM", "XM", "XM", "FM", "GA", "GB", "TM", "HM", "RS", "SM"
        };

        /// <summary>
        /// Every car whose CarID starts with the given text is passed to Remove(CarData). Matches
        /// are gathered first because removing from this list while enumerating it would throw.
        /// </summary>
        public void Remove(string name)
        {
            ArrayList temp = new ArrayList();
            foreach (CarData car in this)
                if (IsAARClass(car, name))
                    temp.Add(car);
            foreach (CarData car in temp)
                Remove(car);
        }

        public void Remove(string folder, string file)
        {
            foreach (CarData car in this)
                if (string.Compare(car.Trainset.Folder + car.Trainset.FileName, folder + file, true) == 0)
                {
                    // The break ends the loop right after a possible removal, which would
                    // otherwise break the enumerator. Only the first match is handled.
                    Remove(car);
                    break;
                }
        }

        static Random Random = new Random();

        public CarData RandomCar(string[] AARClasses)
        {
            // One candidate is drawn per class, then one class is chosen uniformly. A class with
            // one car is therefore as likely as a class with ten: with XM at 10 cars and FM at 1,
            // FM comes out half the time.
            ArrayList choices = new ArrayList();
            foreach (string AARClass in AARClasses)
            {
                CarData randomCar = RandomCar(AARClass);
                if (randomCar != null)
                    choices.Add(randomCar);
            }
            if (choices.Count == 0) return null;
            CarData chosenCar = (CarData)choices[Random.Next(choices.Count)];
            Remove(chosenCar);
            return chosenCar;
        }

        /// <summary>
        /// Draws without removing, unlike the array overloads, which call Remove on their pick.
        /// </summary>
        public CarData RandomCar(string AARClass)
        {
            ArrayList choices = new ArrayList();
            foreach (CarData car in this)
                if (IsAARClass(car, AARClass))
                    choices.Add(car);
            if (choices.Count == 0) return null;
            return (CarData)choices[Random.Next(choices.Count)];
        }

        public CarData RandomCar(string AARClass, Spot source, Spot destination)
        {
            return RandomCar(new string[] { AARClass }, source, destination);
        }

        /// <summary>
        /// A move touching an interchange on either end takes only non-SOLLENEX cars. Otherwise it
        /// prefers SOLLENEX cars and falls back to any car of the classes.
        /// </summary>
        public CarData RandomCar(string[] AARClasses, Spot source, Spot destination)
        {
            if (source.IsInterchange || destination.IsInterchange)
            {
                ArrayList icChoices = new ArrayList();
                foreach (string AARClass in AARClasses)
                {
                    CarData randomCar = RandomInterchangeCar(AARClass);
                    if (randomCar != null)
                        icChoices.Add(randomCar);
                }
                if (icChoices.Count == 0) return null;
                CarData chosenCar = (CarData)icChoices[Random.Next(icChoices.Count)];
                Remove(chosenCar);
                return chosenCar;
            }
            else
            {
                ArrayList nonIcChoices = new ArrayList();
                foreach (string AARClass in AARClasses)
                {
                    CarData car = RandomNonInterchangeCar(AARClass);
                    if (car != null)
                        nonIcChoices.Add(car);
                }
                // No SOLLENEX car matched any class, so the fallback draws from all matching cars,
                // which here are all non-SOLLENEX.
                if (nonIcChoices.Count == 0)
                    return RandomCar(AARClasses); // getting a foreign (non-SOLLENEX) car
                CarData chosenCar = (CarData)nonIcChoices[Random.Next(nonIcChoices.Count)];
                Remove(chosenCar);
                return chosenCar;
            }
        }

        /// <summary>
        /// Same draw as RandomCar(string) but limited to non-SOLLENEX roads.
        /// RandomNonInterchangeCar below is its complement, so each matching car falls in exactly
        /// one of the two.
        /// </summary>
        public CarData RandomInterchangeCar(string AARClass)
        {
            ArrayList icChoices = new ArrayList();
            foreach (CarData car in this)
                if (car.IsOKForInterchange() && IsAARClass(car, AARClass))
                    icChoices.Add(car);
            if (icChoices.Count == 0) return null;
            return (CarData)icChoices[Random.Next(icChoices.Count)];
        }

        public CarData RandomNonInterchangeCar(string AARClass)
        {
            ArrayList nonIcChoices = new ArrayList();
            foreach (CarData car in this)
                if (!car.IsOKForInterchange() && IsAARClass(car, AARClass))
                    nonIcChoices.Add(car);
            if (nonIcChoices.Count == 0) return null;
            return (CarData)nonIcChoices[Random.Next(nonIcChoices.Count)];
        }

        Hashtable requests = null;

        void LogRequest(string requestedAARClass)
        {
            // The file is read only once per CarList. The whole file is rewritten each time a new
            // class string appears, and its line order follows Hashtable enumeration, not request
            // order.
            if (requests == null)
            {
                requests = new Hashtable();
                if (File.Exists("AARClasses.txt"))
                {
                    using (StreamReader streamReader = new StreamReader("AARClasses.txt"))
                    {
                        string line;
                        while ((line = streamReader.ReadLine()) != null)
                            requests[line] = null;
                    }
                }
            }
            if (!requests.ContainsKey(requestedAARClass))
            {
                requests[requestedAARClass] = null;
                using (StreamWriter streamWriter = new StreamWriter("AARClasses.txt"))
                {
                    foreach (string AARClass in requests.Keys)
                        streamWriter.WriteLine(AARClass);
                }
            }
        }

        bool IsAARClass(CarData car, string AARClass)
        {
            // Logging happens before the case check, so a lower-case request is recorded even
            // though it then throws.
            LogRequest(AARClass);
            foreach (char c in AARClass)
                if (c >= 'a' && c <= 'z')
                    throw new Exception("Car ID in lower case: " + AARClass);
            // This is a prefix match on the cached text: "XM" matches "XM SOLLENEX 12", and so
            // does the shorter request "X". A car whose CarID fields are all empty never matches.
            string testCarID = car.CarID.ToString();
            if (testCarID == "")
                return false;
            if (testCarID.StartsWith(AARClass))
            return true;
            return false;
        }


    }
}
