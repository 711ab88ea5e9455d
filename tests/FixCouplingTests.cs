/*
 * Drives the CouplerFixer console program on a fresh copy of sample trainset files and captures
 * what it prints. A run given only a folder lists the files it finds wrong. A run with /fix
 * rewrites the files it can and leaves .OKwag and .OKsd copies beside them. A check run after that
 * no longer lists the fixed file.
 */
using System;
using System.IO;
using FixCoupling;
using Xunit;

namespace Tests
{
	public class FixCouplingTests
	{
		public static string Stubs
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				// Walks up from the folder the tests run in until a folder holding stubs is found.
				// At the root, GetDirectoryName returns null and Path.Combine throws, so the walk
				// cannot loop forever.
				while (!Directory.Exists(Path.Combine(dir, "stubs")))
					dir = Path.GetDirectoryName(dir);
				return Path.Combine(dir, "stubs", "MSTS");
			}
		}

		/// <summary>
		/// A copy of the stand-in trainset folder inside a new MSTS folder, with its SOUND folder.
		/// </summary>
		static string CopySamples()
		{
			string msts = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string folder = Path.Combine(msts, "TRAINS", "TRAINSET", "CouplerSamples");
			Directory.CreateDirectory(folder);
			Directory.CreateDirectory(Path.Combine(msts, "SOUND"));
			File.Copy(Path.Combine(Stubs, "SOUND", "genfreightwag1.sms"), Path.Combine(msts, "SOUND", "genfreightwag1.sms"));
			foreach (string file in Directory.GetFiles(Path.Combine(Stubs, "TRAINS", "TRAINSET", "CouplerSamples")))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			// Each call uses a new random folder so no test sees another's edits, and the working
			// folder is moved there for the program.
			Environment.CurrentDirectory = msts;
			return folder;
		}

		static string Run(params string[] args)
		{
			// Console output is captured in a StringWriter, and finally restores the real console
			// even if Main throws.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { CouplerFixer.Main(args); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}

		[Fact]
		public void CheckListsTheFilesThatAreNotRight()
		{
			string folder = CopySamples();
			string output = Run(folder);
			Assert.Contains("CouplerSamples\\Flatcar.wag", output);
			Assert.Contains("CouplerSamples\\Switcher.eng", output);
			Assert.DoesNotContain("OKBoxcar", output);
			// With no arguments, the program prints its usage text.
			Assert.StartsWith("Usage", Run());
		}

		[Fact]
		public void FixRewritesWhatItCanAndKeepsBackups()
		{
			string folder = CopySamples();
			string okBoxcar = Path.Combine(folder, "OKBoxcar.wag");
			// Removing the Sound line from a file that passed the check shows that /fix still
			// reports it OK and does not add a Sound entry.
			File.WriteAllText(okBoxcar, File.ReadAllText(okBoxcar).Replace("Sound ( \"genfreightwag1.sms\" )", ""));
			string output = Run("/fix", folder);
			Assert.Contains("OKBoxcar.wag\t OK", output);
			Assert.Null(new CouplerFixer.Wagon(okBoxcar).Sound);
			Assert.Contains("Flatcar.wag\t OK", output);
			Assert.Contains("Switcher.eng\t Can't fix!", output);
			Assert.True(File.Exists(Path.Combine(folder, "Flatcar.OKwag")) && File.Exists(Path.Combine(folder, "Flatcar.OKsd")));
			CouplerFixer.Wagon fixedWag = new CouplerFixer.Wagon(Path.Combine(folder, "Flatcar.wag"));
			// The precision argument makes Assert.Equal round both values to six decimal places
			// before comparing.
			Assert.Equal(12.5, fixedWag.SizeZ, 6);
			Assert.Equal(-6.05, fixedWag.BBZ1, 6);
			Assert.Equal("genfreightwag1.sms", fixedWag.Sound);
			Assert.Equal("Flat car", fixedWag.Name);
			output = Run(folder);
			Assert.DoesNotContain("Flatcar", output);
			Assert.Contains("Switcher.eng", output);
		}
	}
}
