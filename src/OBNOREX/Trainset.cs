/*
 * Builds a path to a rolling-stock file under the TRAINS\TRAINSET folder of MSTSPath.Base() and
 * loads it through WagFile, keeping the folder and name it was given.
 */
using System.IO;

namespace OBNOREX {
	public class Trainset {
		public WagFile WagFile;
		public string Folder;
		public string FileName;

		public Trainset(string folder, string filename) {
			TrainsetInit(folder, filename, false);
		}

		public Trainset(string folder, string filename, bool ignoreErrors) {
			TrainsetInit(folder, filename, ignoreErrors);
		}

		public void TrainsetInit(string folder, string filename, bool ignoreErrors) {
			Folder = folder;
			FileName = filename;
			string path = MSTSPath.Base() + @"\TRAINS\TRAINSET\" + folder + @"\" + filename + ".wag";
			// Falls back to .eng without checking that that file exists.
			if(!File.Exists(path)) path = Path.ChangeExtension(path, ".eng");
			WagFile = new WagFile(path, ignoreErrors);
		}
	}
}
