/*
 * Exercises STFReader and STFWriter directly on short texts written to temporary files. The cases
 * cover tokens and quoted strings, unit suffixes, the block path in Tree, delimited reads that
 * keep the original text, error messages, writer round trips and WagFile.
 */
using System;
using System.IO;
using OBNOREX;
using Xunit;

// The programs keep their state in statics and the working folder, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class STFTests
	{
		/// <summary>
		/// File.WriteAllText uses UTF-8 by default, and the other test classes reuse this helper.
		/// </summary>
		public static string Write(string text)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void BracketsTouchingTextAreTokens()
		{
			// In "2000kN)" the closing bracket touches the number yet still becomes its own token.
			// The value comes back as 2e6, 2000 scaled by a thousand.
			STFReader f = new STFReader(Write("SIMISA@@@@@@@@@@JINX0D0t______\r\n\r\nDerailBufferForce ( 2000kN)\nTripleValveRatio( 1.5 )"));
			Assert.Equal("DerailBufferForce", f.ReadToken());
			Assert.Equal(2e6, f.ReadDoubleItem());
			Assert.Equal("TripleValveRatio", f.ReadToken());
			Assert.Equal("(", f.ReadToken());
			Assert.Equal(1.5, f.ReadDouble());
			f.MustMatch(")");
			// End of input reads as an empty token, which is what the parsing loops test for.
			Assert.Equal("", f.ReadToken());
			Assert.True(f.Eof);
		}

		[Fact]
		public void StringsKeepEscapesAndJoinWithPlus()
		{
			STFReader f = new STFReader(Write("Briefing ( \"a\\nb \\\"c\\\" \\\\d\\t\" +\n \"(e)\" ) Next"));
			Assert.Equal("Briefing", f.ReadToken());
			// The escapes \n, \", \\ and \t become their characters, + joins the next quoted
			// string, and brackets inside quotes stay as text.
			Assert.Equal("a\nb \"c\" \\d\t(e)", f.ReadStringItem());
			Assert.Equal("Next", f.ReadToken());
		}

		[Fact]
		public void UnitsGiveBaseUnits()
		{
			STFReader f = new STFReader(Write("30cm 54t 2.5km 1in 1ft 2kg 1lb 5e4N/m 12.2m 7 0.5deg"));
			// Each suffix scales its number: 30cm gives 0.3, 54t gives 54e6, 1in gives 0.0254 and
			// 1lb gives 453.59237. A bare 7 and 0.5deg stay as written.
			double[] expected = { 0.3, 54e6, 2500, 0.0254, 0.3048, 2000, 453.59237, 5e4, 12.2, 7, 0.5 };
			foreach (double value in expected)
				Assert.Equal(value, f.ReadDouble(), 6);
		}

		[Fact]
		public void TreeFollowsBlocks()
		{
			STFReader f = new STFReader(Write("Wagon ( X Coupling ( Type ( Automatic ) Spring ( r0 ( 30cm ) ) ) )"));
			// Tree joins the open blocks with (. It ends with the latest name at the innermost
			// level, or with ( right after a bracket opens, and reading ) drops that level's last
			// name.
			while (f.Tree != "Wagon(Coupling(Type(Automatic")
				f.ReadToken();
			f.ReadToken();
			Assert.Equal("Wagon(Coupling(Type", f.Tree);
			while (f.Tree != "Wagon(Coupling(Spring(r0(")
				f.ReadToken();
			Assert.Equal(0.3, f.ReadDouble());
			f.ReadToken();
			Assert.Equal("Wagon(Coupling(Spring(r0", f.Tree);
		}

		[Fact]
		public void DelimitedTextGivesBackTheFile()
		{
			string text = "Lights ( 2\n\tLight ( \"x y\" ( 1 ) )\n) Sound ( \"s.sms\" )  ";
			STFReader f = new STFReader(Write(text));
			// Delimited reads return text with its original spacing, so joining them until Eof
			// rebuilds the file exactly, trailing spaces included.
			string read = f.ReadDelimitedToken() + f.ReadDelimitedItem();
			Assert.Equal("Lights ( 2\n\tLight ( \"x y\" ( 1 ) )\n)", read);
			while (!f.Eof)
				read += f.ReadDelimitedToken();
			Assert.Equal(text, read);
		}

		[Fact]
		public void ErrorsNameFileAndLine()
		{
			string path = Write("A ( 1 )\nB ( x )\n");
			STFReader f = new STFReader(path);
			f.ReadToken();
			f.SkipItem();
			f.ReadToken();
			STFError e = Assert.Throws<STFError>(() => f.ReadIntItem());
			Assert.Contains(path, e.Message);
			Assert.Contains("line 2", e.Message);
			Assert.Throws<STFError>(() => f.MustMatch("("));
		}

		[Fact]
		public void WriterReadsBack()
		{
			string path = Path.GetTempFileName();
			using (STFWriter w = new STFWriter(path))
			{
				// The writer must escape the quote, backslash and newline for this string to read
				// back unchanged.
				w.WriteItem("S", "q\"uo\\te\nline");
				w.WriteItem("I", -3);
				w.WriteItem("F", 1.5f);
				w.WriteItem("B", true);
				// WriteLine takes a format string, which here produces D ( 0.25 ).
				w.WriteLine("D ( {0} )", 0.25);
			}
			STFReader f = new STFReader(path);
			f.MustMatch("S");
			Assert.Equal("q\"uo\\te\nline", f.ReadStringItem());
			f.MustMatch("I");
			Assert.Equal(-3, f.ReadIntItem());
			f.MustMatch("F");
			Assert.Equal(1.5, f.ReadDoubleItem());
			f.MustMatch("B");
			Assert.True(f.ReadBoolItem());
			f.MustMatch("D");
			Assert.Equal(0.25, f.ReadDoubleItem());
		}

		[Fact]
		public void WagFileReadsWagonAndEngine()
		{
			WagFile wag = new WagFile(Write("comment ( \"x\" )\nWagon ( Box1 WagonShape ( box.s ) Size ( 3m 4m 40ft ) Name ( \"Box car\" ) Coupling ( r0 ( 1 ) ) Sound ( \"b.sms\" ) FreightAnim ( load.s 1 1 ) )\nEngine ( Box1 Type ( Steam ) )"));
			Assert.Equal("Box1", wag.Label);
			Assert.Equal("box.s", wag.WagonShape);
			// The third Size value is the length, and 40ft converts to 12.192.
			Assert.Equal(12.192, wag.Length, 6);
			Assert.Equal("Box car", wag.Name);
			Assert.Equal("b.sms", wag.SoundFile);
			Assert.Equal("load.s", wag.FreightAnim);
			// The Engine block that follows the Wagon block sets IsEngine.
			Assert.True(wag.IsEngine);
			// The missing closing bracket throws by default, while passing true as the second
			// argument lets the truncated file load.
			Assert.Throws<STFError>(() => new WagFile(Write("Wagon ( Box1 Size ( 1 2 3 )")));
			Assert.Equal(3, new WagFile(Write("Wagon ( Box1 Size ( 1 2 3 )"), true).Length);
		}
	}
}
