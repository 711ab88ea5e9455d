/*
 * Builds paths inside an MSTS install by joining strings with backslashes, all starting from
 * DefaultLocation. That field must be set before any call, and nothing here checks that a folder
 * or file exists.
 */
namespace OBNOREX {
	/// <summary>
	/// Paths inside the MSTS install, built with backslashes like the rest of the code.
	/// </summary>
	public static class MSTSPath {
		/// <summary>
		/// If this is null, string concatenation treats it as empty, so RouteFolder("X") would
		/// return \ROUTES\X.
		/// </summary>
		public static string DefaultLocation;

		public static string Base() {
			return DefaultLocation;
		}

		public static string RouteFolder(string route) {
			return Base() + @"\ROUTES\" + route;
		}

		public static string GetActivityFolder(string route) {
			return RouteFolder(route) + @"\ACTIVITIES";
		}

		public static string ConsistFolder() {
			return Base() + @"\TRAINS\CONSISTS";
		}

		public static string GetConPath(string name) {
			return ConsistFolder() + @"\" + name + ".con";
		}

		/// <summary>
		/// Unlike the other methods, this one takes the route folder path itself rather than a
		/// route name.
		/// </summary>
		public static string GetSrvPath(string name, string routeFolder) {
			return routeFolder + @"\SERVICES\" + name + ".srv";
		}

		public static string TITFilePath(string route) {
			return RouteFolder(route) + @"\" + route + ".tit";
		}
	}
}
