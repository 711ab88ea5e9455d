/*
 * Looks up one day's weather in a CSV file read from the working directory and returns it as a
 * DailyData record, which converts its metric readings to imperial units and classifies the day as
 * snow, rain or clear. Each lookup reopens the file and scans it from the start.
 */
using System;
using System.Globalization;
using System.IO;
using OBNOREX;

namespace GarraDor {
	public class WeatherHistory {
		public class DailyData {
			// temps in Celcius, rain in mm, snow in cm
			public DateTime Date;
			public float MaxTempC, MinTempC, CurrentTempC, Rainmm, Snowcm;

			public float MaxTempF { get { return MaxTempC*1.8f+32; } }
			public float MinTempF { get { return MinTempC*1.8f+32; } }
			public float CurrentTempF { get { return CurrentTempC*1.8f+32; } }
			public float RainIn { get { return Rainmm/25.4f; } }
			public float SnowIn { get { return Snowcm/2.54f; } }

			public WeatherType WeatherType {
				get {
					// Snow is tested first, so a day with both snow and rain above 0.1 counts as
					// Snow.
					if(Snowcm>0.1) return WeatherType.Snow;
					else if(Rainmm>0.1) return WeatherType.Rain;
					else return WeatherType.Clear;
				}
			}
		}
		
		public static DailyData DailyDataFor(DateTime date) {
			if(date.Year!=1927) throw new Exception("Data only available for 1927");
			using(StreamReader reader = new StreamReader("dly4792_19270101_19271231_eng.csv")) {
				string ymd = date.ToString("yyyy-MM-dd");
				string line;
				while((line = reader.ReadLine())!=null) {
					string[] parts = line.Split(',');
					// Only the first column is compared, as yyyy-MM-dd; the first matching line
					// wins.
					if(parts[0]==ymd) {
						DailyData data = new DailyData();
						data.Date = date;
						data.MaxTempC = float.Parse(parts[5], CultureInfo.InvariantCulture);
						data.MinTempC = float.Parse(parts[7], CultureInfo.InvariantCulture);
						data.Rainmm = float.Parse(parts[15], CultureInfo.InvariantCulture);
						data.Snowcm = float.Parse(parts[17], CultureInfo.InvariantCulture);
						// Interpolates by hour: hour 12 gives the maximum and hour 0 the minimum;
						// with max 20, min 10 at hour 6, 20-10*6/12 = 15.
						data.CurrentTempC = data.MaxTempC-(data.MaxTempC-data.MinTempC)*Math.Abs(date.Hour-12)/12;
						return data;
					}
				}
			}
			// Reached when no line matches the date.
			throw new Exception("Data not available for that date");
		}
	}
}
