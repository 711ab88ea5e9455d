/*
 * Maps a trainset folder and file to its CarID, kept in a static Hashtable that is loaded lazily
 * from a binary file in the working directory. Get and Set load the table on first use. Write
 * saves every entry and then drops the table, so the next Get or Set reads the file again.
 */
using System;
using System.Collections;
using System.IO;

namespace GarraDor
{
    /// <summary>
    /// Contains the AAR and AARRR data for a car (LCBID.DAT).
    /// </summary>
    public class CarIDs
    {
        static string LCBIDFilename = "LCBID.dat";
        static Hashtable dataTable = null;

        /// <summary>
        /// Both parts are upper-cased and one leading underscore on the folder is dropped, so
        /// folder "_Abc" or "abc" with file "x" both give the key "ABC\X".
        /// </summary>
        static string Key(string foldername, string filename)
        { if( foldername[0] == '_' ) return foldername.Substring(1).ToUpper() + @"\" + filename.ToUpper(); 
            else return foldername.ToUpper() + @"\" + filename.ToUpper();
        }

        public static CarID Get( string foldername, string filename )
        {
            if (dataTable == null)
                Read();
            CarID carID = (CarID)dataTable[Key(foldername, filename)];
            // An unknown car gets an empty CarID that is stored in the table, so later edits to it
            // reach the table and Write saves it.
            if (carID == null)
            {
				carID = new CarID();
                dataTable[Key(foldername, filename)] = carID;
            }
            return carID;
        }

        public static void Set( string foldername, string filename, CarID newValue )
        {
            if (dataTable == null)
                Read();
            dataTable[Key(foldername, filename)] = newValue;
        }

        /// <summary>
        /// Reads LCBID data file, building internal data structure.
        /// </summary>
        public static void Read()
        {
            dataTable = new Hashtable();
            if (File.Exists(LCBIDFilename))
            {
                using (BinaryReader sr = new BinaryReader(
                       new FileStream(LCBIDFilename, FileMode.Open)))
                {
					int version = sr.ReadInt32();
                    // A version above 10 throws. Version 2 is read. Any other version leaves the
                    // table empty.
                    if (version > 10)
                        throw new Exception("OLD FORMAT LCBID FILE");
					if (version == 2)
					{
						int numDicItems = sr.ReadInt32();
						while (numDicItems-- > 0)
                		{
							string key = sr.ReadString();
							CarID newItem = new CarID();
		                    newItem.AAR = sr.ReadString();
						    newItem.Config = sr.ReadString();
						    newItem.RR = sr.ReadString();
						    newItem.NO = sr.ReadString();
                    		dataTable.Add(key, newItem);
						}
					}
				}
            }
        }

        public static void Write()
        {
            using (BinaryWriter writer = new BinaryWriter(
                   new FileStream(LCBIDFilename, FileMode.Create)))
            {
                // The layout mirrors Read: the version 2, then the entry count, then for each
                // entry the key and AAR, Config, RR and NO as length-prefixed strings.
                int fileID = 2;
                writer.Write(fileID);
                writer.Write(dataTable.Count);
                foreach (DictionaryEntry de in dataTable)
                {
                    writer.Write((string)de.Key);
                    CarID car = (CarID)de.Value;
                    writer.Write( car.AAR );
                    writer.Write( car.Config );
                    writer.Write( car.RR );
                    writer.Write( car.NO );
                }
                dataTable = null;
            }
        }
    }
}
