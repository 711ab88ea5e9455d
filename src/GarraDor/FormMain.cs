/*
 * Main window of a helper that builds activities for the SOLLENEX route of a train simulator. Main
 * checks the folder layout and stores the simulator and route paths in static fields before the
 * form runs. On load, the form fills the service list from the route's activity files and the
 * power list from consist files. Create Activity passes the chosen date, hour, difficulty, add-on
 * setting and consist to an ActivityMaker, runs the builder for the chosen template, then writes
 * the briefing to briefing.txt and opens it in Notepad. Other buttons show the roster and sidings,
 * start the simulator or open help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using OBNOREX;

namespace GarraDor
{
	public partial class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Main sets this when the simulator folder is named "Train Sim-SOLLENEX", compared without
		/// regard to case. It hides the two siding buttons and chooses which help page opens.
		/// </summary>
		public static bool IsReleased = false; 

		/// <summary>
		/// Power list entry: ConsistName goes to ActivityMaker, and ToString makes the combo box
		/// show the description instead.
		/// </summary>
		private class PowerListItem
		{
			public string ConsistName;
			public string ConsistDescription;
			public PowerListItem( string consistName, string consistDescription )
			{
				ConsistName = consistName;
				ConsistDescription = consistDescription;
			}
			public override string ToString()
			{
				return ConsistDescription;
			}
		}

		#region Form Stuff
		private System.Windows.Forms.Button buttonRoster;
		private System.Windows.Forms.Button buttonCheck;
		private System.Windows.Forms.Button buttonSidings;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.DateTimePicker dateTimePickerStart;
		private System.Windows.Forms.NumericUpDown numericUpDownHour;
		private System.Windows.Forms.Button buttonRandomize;
		private System.Windows.Forms.TextBox textBoxWeather;
		private System.Windows.Forms.TextBox textBoxSeason;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxMinF;
		private System.Windows.Forms.TextBox textBoxMaxF;
		private System.Windows.Forms.TextBox textBoxWeekday;
		private System.Windows.Forms.CheckBox checkBoxV2Compatible;
		private System.Windows.Forms.ComboBox comboBoxService;
		private System.Windows.Forms.Label label7;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox comboBoxPower;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.RadioButton radioButtonEasy;
		private System.Windows.Forms.RadioButton radioButtonMedium;
		private System.Windows.Forms.RadioButton radioButtonHard;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button buttonBriefing;
		#endregion

		/// <summary>
		/// Folder holding train.exe, set by Main; UpdatePowerList reads consists under its
		/// TRAINS\CONSISTS folder.
		/// </summary>
		public static string MSTSPath;
		private System.Windows.Forms.Button buttonMSTS;
		private System.Windows.Forms.Button buttonOnlineHelp;

		/// <summary>
		/// Route folder, the parent of the working directory; UpdateActivitySelector reads its
		/// ACTIVITIES subfolder.
		/// </summary>
		public static string SOLLENEXFolder;

		[STAThread]
		static void Main() 
		{
			try
			{
				// The helper must be started from its own folder, which sits inside the SOLLENEX route
				// folder. Any failed layout check skips Application.Run and only shows the
				// message.
				string thisdir = Environment.CurrentDirectory;
				// The check is made against the working directory, not the folder the executable
				// was loaded from.
				if(!File.Exists(thisdir+@"\garrador.exe"))
					throw new Exception("Can't find garrador.exe at " + thisdir );

				string uproute = Path.GetDirectoryName(thisdir);
				// The comparison ignores case, so a folder named "sollenex" also passes.
				if(string.Compare(Path.GetFileName(uproute),"SOLLENEX",true)!=0)
					throw new Exception("Can't find sollenex route at " + uproute );
				ActivityMaker.RouteFolder = "SOLLENEX";

				// Two levels above the route folder must hold train.exe. For example, from
				// ...\Train Sim-SOLLENEX\ROUTES\SOLLENEX this gives ...\Train Sim-SOLLENEX.
				string uptrain = Path.GetDirectoryName(Path.GetDirectoryName(uproute));
				if(!File.Exists(uptrain+@"\train.exe"))
					throw new Exception("Can't find train.exe at " + uptrain );
				OBNOREX.MSTSPath.DefaultLocation = uptrain;

				MSTSPath=uptrain;

				SOLLENEXFolder = uproute;
				if(string.Compare(Path.GetFileName(uptrain), "Train Sim-SOLLENEX", true)==0)
					IsReleased = true;
				
				// The static paths are all set by this point, which the constructor and the Load
				// handler need.
				Application.Run(new FormMain());
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message,"GarraDor Error");
			}
		}

		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Setting Easy here keeps one difficulty button checked, which matches the Easy
			// fallback in buttonCreate_Click.
			radioButtonEasy.Checked = true;

			if( IsReleased )
			{
				buttonCheck.Visible=false;
				buttonSidings.Visible=false;
			}
			this.Text = this.Text + " " + Application.ProductVersion;

			// Setting the picker's value raises ValueChanged, which calls UpdateFields, but not when
			// the random date equals the preset one, so UpdateFields is called here as well to
			// replace the "textBox1" placeholders in the read-only boxes.
			Randomize();
			UpdateFields();
		}
		private void FormMain_Load(object sender, System.EventArgs e)
		{
			UpdateActivitySelector();
			UpdatePowerList();
		}

		/// <summary>
		/// Lists every .con file as an entry after "- Default -". A file that CONFile cannot read
		/// shows its error and is skipped, so the rest still load.
		/// </summary>
		public void UpdatePowerList()
		{
			// Clearing also removes the placeholder entries that InitializeComponent added.
			comboBoxPower.Items.Clear();
			comboBoxPower.Items.Add("- Default -");
			CONFile consist;
			foreach(string file in Directory.GetFiles(MSTSPath + "\\TRAINS\\CONSISTS", "*.con"))
			{
				try
				{
					consist = new CONFile(file);
					comboBoxPower.Items.Add( new PowerListItem(
												consist.FileName, consist.Description) );
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
			comboBoxPower.SelectedIndex=0;
		}

		/// <summary>
		/// Lists only activity files whose names appear in activityTemplates, each titled by its
		/// activity header name. At least one must exist, or selecting index 0 throws.
		/// </summary>
		private void UpdateActivitySelector()
		{
			comboBoxService.Items.Clear();

			string actPath = SOLLENEXFolder+"\\ACTIVITIES";
			string template;
			SelectorClass selectorClass;
			ActFile actFile;
			foreach(string activity in Directory.GetFiles(actPath, "*.act") )
			{
				// Upper-casing lets "t09.act" match the upper-case template names.
				template = Path.GetFileName(activity).ToUpper();
				if( activityTemplateContains( template ) )
				{
					selectorClass = new SelectorClass();
					selectorClass.ActivityTemplate = template;
					actFile = new ActFile(activity);
					selectorClass.Name = actFile.Tr_Activity.Tr_Activity_Header.Name;
					comboBoxService.Items.Add( selectorClass );
				}
			}
			comboBoxService.SelectedIndex=0;
		}

		/// <summary>
		/// Each name here also needs a case in the switch in buttonCreate_Click, or Create builds
		/// nothing for it.
		/// </summary>
		string[] activityTemplates = {
										 "T09.ACT",
										 "X66.ACT",
										 "X67.ACT",
										 "LS1.ACT"};

		/// <summary>
		/// One generator serves the whole form, so repeated Random Day clicks keep drawing from the
		/// same sequence.
		/// </summary>
		private System.Random Random = new System.Random();

		/// <summary>
		/// The match is exact and case-sensitive, which is why callers upper-case the name first.
		/// </summary>
		private bool activityTemplateContains(string target)
		{
			foreach(string activityTemplate in activityTemplates)
				if(activityTemplate == target)
					return true;
			return false;
		}

		/// <summary>
		/// Quotes the path so folders with spaces survive, then starts Notepad from the system
		/// directory without waiting for it to close.
		/// </summary>
		public void Notepad( string filePath )
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.Arguments = " " + '"' + filePath + '"';
			processStartInfo.FileName = System.Environment.SystemDirectory + "\\notepad.exe";
			processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
			if(!File.Exists(processStartInfo.FileName))
				MessageBox.Show( "Can't find NOTEPAD.EXE at " + processStartInfo.FileName, "Error");
			else
			{
				Process.Start(processStartInfo);
			}
		}

		/// <summary>
		/// Reads the briefing from the activity in the route's activity folder. It turns LF into
		/// CRLF so Notepad breaks the lines, overwrites briefing.txt in the working directory as
		/// ASCII, then opens it.
		/// </summary>
		public void ShowBriefing( string actFileName )
		{
			string briefingFilePath = Directory.GetCurrentDirectory()+"\\briefing.txt";
			string actFilePath = OBNOREX.MSTSPath.GetActivityFolder(ActivityMaker.RouteFolder) +"\\" + actFileName;
			ActFile actFile = new ActFile(actFilePath);
			string briefing = actFile.Tr_Activity.Tr_Activity_Header.Briefing.Replace("\n","\r\n");
			using(StreamWriter sw = new StreamWriter(briefingFilePath, false, Encoding.ASCII ))
			{
				sw.Write(briefing);
			}
			Notepad( briefingFilePath );
		}

		/// <summary>
		/// An existing briefing.txt is shown unchanged, even if it came from another service. Only
		/// when the file is missing is it rebuilt from the selected template.
		/// </summary>
		private void buttonBriefing_Click(object sender, System.EventArgs e)
		{
			string briefingFilePath = Directory.GetCurrentDirectory()+"\\briefing.txt";
			if(!File.Exists(briefingFilePath))
			{
				SelectorClass selector = (SelectorClass)comboBoxService.SelectedItem;
				ShowBriefing(selector.ActivityTemplate);
			}
			else
				Notepad( briefingFilePath );
		}

		/// <summary>
		/// Reads the form settings into a new ActivityMaker and builds the chosen service. Any
		/// exception from the build, report or briefing goes to the message box, and the steps
		/// after it are skipped.
		/// </summary>
		private void buttonCreate_Click(object sender, System.EventArgs e)
		{
			SelectorClass selector = (SelectorClass)comboBoxService.SelectedItem;
			ActivityMaker activityMaker = new ActivityMaker();
			DateTime date = dateTimePickerStart.Value;
			if(radioButtonHard.Checked)
				activityMaker.Difficulty = Difficulty.Hard;
			else if(radioButtonMedium.Checked)
				activityMaker.Difficulty = Difficulty.Medium;
			else
				activityMaker.Difficulty = Difficulty.Easy;
			activityMaker.V2Compatible = checkBoxV2Compatible.Checked;
			// "- Default -" is a plain string: no consist, so the maker builds its own.
			PowerListItem power = comboBoxPower.SelectedItem as PowerListItem;
			activityMaker.PlayerConsist = power == null ? null : power.ConsistName;
			activityMaker.FillRate = 1;
			try
			{
				// Only the picker's date is kept, plus the whole hour from the spinner, with
				// minutes set to zero. The spinner allows 24, which DateTime rejects, so that
				// value ends in the error box.
				activityMaker.ActivityStart = new DateTime(date.Year,date.Month,date.Day,(int)numericUpDownHour.Value,0,0);
				// Saved games for this template are cleared before the new activity is written.
				ActivityMaker.ClearGameSaves(selector.ActivityTemplate);
				switch(selector.ActivityTemplate)
				{
					case "X67.ACT":
						activityMaker.X67();
						break;
					case "X66.ACT":
						activityMaker.X66();
						break;
					case "T09.ACT":
						activityMaker.T09();
						break;
					case "LS1.ACT":
						activityMaker.LS1();
						break;
				}
				// The roster report and briefing run only after the builder returns without
				// throwing.
				activityMaker.GenerateRosterReport();
				ShowBriefing(selector.ActivityTemplate);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message,"GarraDor Error");
			}
		}

		private void buttonRoster_Click(object sender, System.EventArgs e)
		{
			// ShowDialog blocks until the roster closes. The explicit Dispose is needed because a
			// modal form is not disposed when it closes.
			FormRoster formRoster = new FormRoster();
			formRoster.ShowDialog();
			formRoster.Dispose();
	}

		private void buttonSidings_Click(object sender, System.EventArgs e)
		{
			FormResult formResult = new FormResult();
			// The No Addons box decides which siding set is listed. The file keeps the returned
			// order, while the dialog sorts its copy.
			string[] siding = new SOLLENEXSidings(checkBoxV2Compatible.Checked).GetSidingNames();
			formResult.AddRange(siding);
			formResult.Sorted=true;
			using(StreamWriter streamWriter = new StreamWriter("sidings.txt"))
			{
				foreach(string s in siding)
					streamWriter.WriteLine(s);
			}
			formResult.ShowDialog(this);
			formResult.Dispose();
		}

		private void buttonCheck_Click(object sender, System.EventArgs e)
		{
			// Builds the siding test activity with default settings, ignoring the form's choices.
			ActivityMaker activityMaker = new ActivityMaker();
			activityMaker.CreateSidingTest();
			MessageBox.Show("_SidingTest Activity Done");
		}

		/// <summary>
		/// Snow above 0.1 cm takes priority over rain above 0.1 mm; otherwise the weather is Clear.
		/// For example, 0.5 cm of snow with 3 mm of rain shows "Snow". Temperatures are rounded to
		/// whole degrees by "F0".
		/// </summary>
		public void UpdateFields()
		{
			WeatherHistory.DailyData dailyData = WeatherHistory.DailyDataFor(dateTimePickerStart.Value);
			textBoxWeekday.Text = dateTimePickerStart.Value.DayOfWeek.ToString();
			if(dailyData.Snowcm > 0.1 )
				textBoxWeather.Text= "Snow";
			else if(dailyData.Rainmm>0.1)
				textBoxWeather.Text= "Rain";
			else
				textBoxWeather.Text= "Clear";
			int month = dateTimePickerStart.Value.Month;
			// The season comes from ActivityMaker so the form agrees with the generated activity;
			// a value outside the four cases leaves the old text.
			switch(ActivityMaker.SeasonFromMonth(month))
			{
				case SeasonType.Spring:
					textBoxSeason.Text= "Spring";
					break;
				case SeasonType.Summer:
					textBoxSeason.Text= "Summer";
					break;
				case SeasonType.Autumn:
					textBoxSeason.Text= "Autumn";
					break;
				case SeasonType.Winter:
					textBoxSeason.Text= "Winter";
					break;
			}
			textBoxMaxF.Text=dailyData.MaxTempF.ToString("F0");
			textBoxMinF.Text=dailyData.MinTempF.ToString("F0");
		}

		private void dateTimePickerStart_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateFields();
		}

		/// <summary>
		/// The year is fixed at 1927 to match the picker's range. The month is 1 to 12, and the day
		/// runs from 1 to that month's length, so the date is always valid.
		/// </summary>
		public void Randomize()
		{
			int year=1927;
			int month=Random.Next(12)+1;
			int day=Random.Next(DateTime.DaysInMonth(year,month))+1;

			// Averaging three draws of 0 to 23, truncated, gives 0 to 23 and favours midday. For
			// example, 5+20+23=48 gives 16, while both 0 and 23 need three extreme draws.
			int hour=(Random.Next(24) + Random.Next(24) + Random.Next(24)) /3; //abnormal distribution :)
			DateTime start = new DateTime(year,month,day,0,0,0);
			// This raises ValueChanged, and so UpdateFields, only when the date actually changes.
			dateTimePickerStart.Value = start;
			numericUpDownHour.Value = hour;
		}

		private void buttonRandomize_Click(object sender, System.EventArgs e)
		{
			Randomize();
		}

		/// <summary>
		/// Starts train.exe with the simulator folder as its working directory and reports if the
		/// executable is missing.
		/// </summary>
		private void buttonMSTS_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.Arguments =
				"/vm:w"
				+ " /timeacceleration /fsaa /anisotropic"
				;
			processStartInfo.FileName = OBNOREX.MSTSPath.Base() + "\\train.exe";
			processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
			processStartInfo.WorkingDirectory = OBNOREX.MSTSPath.Base();
			if(!File.Exists(processStartInfo.FileName))
				MessageBox.Show( "Can't find TRAIN.EXE at " + processStartInfo.FileName, "Error");
			else
			{
				Process.Start(processStartInfo);
			}
		}

		/// <summary>
		/// Service list entry: ActivityTemplate selects the builder and the briefing source, and
		/// ToString displays Name.
		/// </summary>
		public class SelectorClass
		{
			public string ActivityTemplate;
			public string Name;
			public override string ToString()
			{
				return this.Name;
			}
		}

		/// <summary>
		/// IsReleased chooses between a local page and the web page; both open in the browser at a
		/// fixed path, with a message if it is absent.
		/// </summary>
		private void buttonOnlineHelp_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			if(!IsReleased)
				processStartInfo.Arguments = @"c:\personal\programming\garrador\website\index.htm";
			else
				processStartInfo.Arguments = @"http://www.routehelp.example/garrador/index.htm";
			processStartInfo.FileName = @"c:\program files\internet explorer\iexplore.exe";
			processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
			if(!File.Exists(processStartInfo.FileName))
				MessageBox.Show( "Can't find IEXPLORE.EXE at " + processStartInfo.FileName, "Error");
			else
			{
				Process.Start(processStartInfo);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonRoster = new System.Windows.Forms.Button();
			this.buttonCheck = new System.Windows.Forms.Button();
			this.buttonSidings = new System.Windows.Forms.Button();
			this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
			this.numericUpDownHour = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonRandomize = new System.Windows.Forms.Button();
			this.textBoxWeather = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxSeason = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxMinF = new System.Windows.Forms.TextBox();
			this.textBoxMaxF = new System.Windows.Forms.TextBox();
			this.textBoxWeekday = new System.Windows.Forms.TextBox();
			this.checkBoxV2Compatible = new System.Windows.Forms.CheckBox();
			this.comboBoxService = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.comboBoxPower = new System.Windows.Forms.ComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.radioButtonEasy = new System.Windows.Forms.RadioButton();
			this.radioButtonMedium = new System.Windows.Forms.RadioButton();
			this.radioButtonHard = new System.Windows.Forms.RadioButton();
			this.buttonBriefing = new System.Windows.Forms.Button();
			this.buttonMSTS = new System.Windows.Forms.Button();
			this.buttonOnlineHelp = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCreate
			// 
			this.buttonCreate.Location = new System.Drawing.Point(336, 8);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(88, 23);
			this.buttonCreate.TabIndex = 0;
			this.buttonCreate.Text = "Create Activity";
			this.toolTip1.SetToolTip(this.buttonCreate, "Create the specified activity.");
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonRoster
			// 
			this.buttonRoster.Location = new System.Drawing.Point(336, 152);
			this.buttonRoster.Name = "buttonRoster";
			this.buttonRoster.Size = new System.Drawing.Size(88, 23);
			this.buttonRoster.TabIndex = 1;
			this.buttonRoster.Text = "Show Roster";
			this.toolTip1.SetToolTip(this.buttonRoster, "Display a full roster.");
			this.buttonRoster.Click += new System.EventHandler(this.buttonRoster_Click);
			// 
			// buttonCheck
			// 
			this.buttonCheck.Location = new System.Drawing.Point(248, 184);
			this.buttonCheck.Name = "buttonCheck";
			this.buttonCheck.TabIndex = 3;
			this.buttonCheck.Text = "Chk Sidings";
			this.toolTip1.SetToolTip(this.buttonCheck, "Generate an _SidingTest activity to verify placement of cars.");
			this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
			// 
			// buttonSidings
			// 
			this.buttonSidings.Location = new System.Drawing.Point(336, 184);
			this.buttonSidings.Name = "buttonSidings";
			this.buttonSidings.Size = new System.Drawing.Size(88, 23);
			this.buttonSidings.TabIndex = 4;
			this.buttonSidings.Text = "Show Sidings";
			this.toolTip1.SetToolTip(this.buttonSidings, "List all sidings on the route.");
			this.buttonSidings.Click += new System.EventHandler(this.buttonSidings_Click);
			// 
			// dateTimePickerStart
			// 
			this.dateTimePickerStart.Location = new System.Drawing.Point(64, 32);
			this.dateTimePickerStart.MaxDate = new System.DateTime(1927, 12, 31, 0, 0, 0, 0);
			this.dateTimePickerStart.MinDate = new System.DateTime(1927, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerStart.Name = "dateTimePickerStart";
			this.dateTimePickerStart.Size = new System.Drawing.Size(128, 20);
			this.dateTimePickerStart.TabIndex = 5;
			this.toolTip1.SetToolTip(this.dateTimePickerStart, "Simulate this date.");
			this.dateTimePickerStart.Value = new System.DateTime(1927, 12, 31, 0, 0, 0, 0);
			this.dateTimePickerStart.ValueChanged += new System.EventHandler(this.dateTimePickerStart_ValueChanged);
			// 
			// numericUpDownHour
			// 
			this.numericUpDownHour.Location = new System.Drawing.Point(264, 32);
			this.numericUpDownHour.Maximum = new System.Decimal(new int[] {
																			  24,
																			  0,
																			  0,
																			  0});
			this.numericUpDownHour.Name = "numericUpDownHour";
			this.numericUpDownHour.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownHour.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "Start";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Hour";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.label2, "Activity start time ( 24hr clock ), not applicable to scheduled trains.");
			// 
			// buttonRandomize
			// 
			this.buttonRandomize.Location = new System.Drawing.Point(336, 104);
			this.buttonRandomize.Name = "buttonRandomize";
			this.buttonRandomize.Size = new System.Drawing.Size(88, 23);
			this.buttonRandomize.TabIndex = 4;
			this.buttonRandomize.Text = "Random Day";
			this.toolTip1.SetToolTip(this.buttonRandomize, "Choose another date at random.");
			this.buttonRandomize.Click += new System.EventHandler(this.buttonRandomize_Click);
			// 
			// textBoxWeather
			// 
			this.textBoxWeather.Location = new System.Drawing.Point(64, 80);
			this.textBoxWeather.Name = "textBoxWeather";
			this.textBoxWeather.ReadOnly = true;
			this.textBoxWeather.Size = new System.Drawing.Size(128, 20);
			this.textBoxWeather.TabIndex = 8;
			this.textBoxWeather.Text = "textBox1";
			this.toolTip1.SetToolTip(this.textBoxWeather, "Weather based on the specified date.");
			// 
			// label3
			// 
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "Weather";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label4.Location = new System.Drawing.Point(0, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Season";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxSeason
			// 
			this.textBoxSeason.Location = new System.Drawing.Point(64, 104);
			this.textBoxSeason.Name = "textBoxSeason";
			this.textBoxSeason.ReadOnly = true;
			this.textBoxSeason.Size = new System.Drawing.Size(128, 20);
			this.textBoxSeason.TabIndex = 8;
			this.textBoxSeason.Text = "textBox1";
			this.toolTip1.SetToolTip(this.textBoxSeason, "Activity will be set in this season.");
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(216, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "MinF";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(216, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 16);
			this.label6.TabIndex = 7;
			this.label6.Text = "MaxF";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxMinF
			// 
			this.textBoxMinF.Location = new System.Drawing.Point(264, 80);
			this.textBoxMinF.Name = "textBoxMinF";
			this.textBoxMinF.ReadOnly = true;
			this.textBoxMinF.Size = new System.Drawing.Size(56, 20);
			this.textBoxMinF.TabIndex = 8;
			this.textBoxMinF.Text = "textBox1";
			this.toolTip1.SetToolTip(this.textBoxMinF, "Low temperature for this date.");
			// 
			// textBoxMaxF
			// 
			this.textBoxMaxF.Location = new System.Drawing.Point(264, 104);
			this.textBoxMaxF.Name = "textBoxMaxF";
			this.textBoxMaxF.ReadOnly = true;
			this.textBoxMaxF.Size = new System.Drawing.Size(56, 20);
			this.textBoxMaxF.TabIndex = 8;
			this.textBoxMaxF.Text = "textBox1";
			this.toolTip1.SetToolTip(this.textBoxMaxF, "High temperature for this date.");
			// 
			// textBoxWeekday
			// 
			this.textBoxWeekday.Location = new System.Drawing.Point(64, 56);
			this.textBoxWeekday.Name = "textBoxWeekday";
			this.textBoxWeekday.ReadOnly = true;
			this.textBoxWeekday.Size = new System.Drawing.Size(128, 20);
			this.textBoxWeekday.TabIndex = 8;
			this.textBoxWeekday.Text = "textBox1";
			this.toolTip1.SetToolTip(this.textBoxWeekday, "The day of the week.");
			// 
			// checkBoxV2Compatible
			// 
			this.checkBoxV2Compatible.Location = new System.Drawing.Point(64, 184);
			this.checkBoxV2Compatible.Name = "checkBoxV2Compatible";
			this.checkBoxV2Compatible.Size = new System.Drawing.Size(88, 16);
			this.checkBoxV2Compatible.TabIndex = 11;
			this.checkBoxV2Compatible.Text = "No Addons";
			this.toolTip1.SetToolTip(this.checkBoxV2Compatible, "Use only the stock provided with the L&PS route.");
			// 
			// comboBoxService
			// 
			this.comboBoxService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxService.Items.AddRange(new object[] {
																 "London Switch - assemble Port Turn",
																 "London Switch - break down PortTurn",
																 "London Switch - North Pickups",
																 "London Switch - South Pickups",
																 "London Switch - CN Transfer",
																 "London Switch - Bucket Run Southbound",
																 "London Switch - Bucket Run Northbound",
																 "X66 Port Turn - southbound",
																 "X67 Port Turn - northbound",
																 "Populate the route - southbound",
																 "Populate the route - northbound",
																 "T09 - Port Stanley to London"});
			this.comboBoxService.Location = new System.Drawing.Point(64, 8);
			this.comboBoxService.Name = "comboBoxService";
			this.comboBoxService.Size = new System.Drawing.Size(256, 21);
			this.comboBoxService.TabIndex = 12;
			this.toolTip1.SetToolTip(this.comboBoxService, "I will create an activity of the specified type.");
			// 
			// label7
			// 
			this.label7.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label7.Location = new System.Drawing.Point(8, 8);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(48, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "Service";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label8.Location = new System.Drawing.Point(-8, 152);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(64, 16);
			this.label8.TabIndex = 7;
			this.label8.Text = "Power";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxPower
			// 
			this.comboBoxPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPower.Items.AddRange(new object[] {
																 "London Switch - assemble Port Turn",
																 "London Switch - break down PortTurn",
																 "London Switch - North Pickups",
																 "London Switch - South Pickups",
																 "London Switch - CN Transfer",
																 "London Switch - Bucket Run Southbound",
																 "London Switch - Bucket Run Northbound",
																 "X66 Port Turn - southbound",
																 "X67 Port Turn - northbound",
																 "Populate the route - southbound",
																 "Populate the route - northbound",
																 "T09 - Port Stanley to London"});
			this.comboBoxPower.Location = new System.Drawing.Point(64, 152);
			this.comboBoxPower.Name = "comboBoxPower";
			this.comboBoxPower.Size = new System.Drawing.Size(256, 21);
			this.comboBoxPower.TabIndex = 12;
			this.toolTip1.SetToolTip(this.comboBoxPower, "Override my -default- engine or motorcar selection with one of these specified co" +
				"nsists..");
			// 
			// radioButtonEasy
			// 
			this.radioButtonEasy.Location = new System.Drawing.Point(72, 128);
			this.radioButtonEasy.Name = "radioButtonEasy";
			this.radioButtonEasy.Size = new System.Drawing.Size(48, 24);
			this.radioButtonEasy.TabIndex = 0;
			this.radioButtonEasy.Text = "Easy";
			this.toolTip1.SetToolTip(this.radioButtonEasy, "Usually a straight through run.");
			// 
			// radioButtonMedium
			// 
			this.radioButtonMedium.Location = new System.Drawing.Point(136, 128);
			this.radioButtonMedium.Name = "radioButtonMedium";
			this.radioButtonMedium.Size = new System.Drawing.Size(64, 24);
			this.radioButtonMedium.TabIndex = 0;
			this.radioButtonMedium.Text = "Medium";
			this.toolTip1.SetToolTip(this.radioButtonMedium, "Provides a fair amount of work to do.");
			// 
			// radioButtonHard
			// 
			this.radioButtonHard.Location = new System.Drawing.Point(208, 128);
			this.radioButtonHard.Name = "radioButtonHard";
			this.radioButtonHard.Size = new System.Drawing.Size(64, 24);
			this.radioButtonHard.TabIndex = 0;
			this.radioButtonHard.Text = "Hard";
			this.toolTip1.SetToolTip(this.radioButtonHard, "Passenger activities have the most stops and switching activities may involve usi" +
				"ng the front coupler.");
			// 
			// buttonBriefing
			// 
			this.buttonBriefing.Location = new System.Drawing.Point(336, 32);
			this.buttonBriefing.Name = "buttonBriefing";
			this.buttonBriefing.Size = new System.Drawing.Size(88, 23);
			this.buttonBriefing.TabIndex = 0;
			this.buttonBriefing.Text = "Show Briefing";
			this.toolTip1.SetToolTip(this.buttonBriefing, "Redisplay the last briefing created.");
			this.buttonBriefing.Click += new System.EventHandler(this.buttonBriefing_Click);
			// 
			// buttonMSTS
			// 
			this.buttonMSTS.Location = new System.Drawing.Point(336, 56);
			this.buttonMSTS.Name = "buttonMSTS";
			this.buttonMSTS.Size = new System.Drawing.Size(88, 23);
			this.buttonMSTS.TabIndex = 0;
			this.buttonMSTS.Text = "Run MSTS";
			this.toolTip1.SetToolTip(this.buttonMSTS, "Redisplay the last briefing for this activity.");
			this.buttonMSTS.Click += new System.EventHandler(this.buttonMSTS_Click);
			// 
			// buttonOnlineHelp
			// 
			this.buttonOnlineHelp.Location = new System.Drawing.Point(336, 80);
			this.buttonOnlineHelp.Name = "buttonOnlineHelp";
			this.buttonOnlineHelp.Size = new System.Drawing.Size(88, 23);
			this.buttonOnlineHelp.TabIndex = 0;
			this.buttonOnlineHelp.Text = "Online Help";
			this.toolTip1.SetToolTip(this.buttonOnlineHelp, "Redisplay the last briefing for this activity.");
			this.buttonOnlineHelp.Click += new System.EventHandler(this.buttonOnlineHelp_Click);
			// 
			// label9
			// 
			this.label9.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label9.Location = new System.Drawing.Point(8, 128);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 16);
			this.label9.TabIndex = 7;
			this.label9.Text = "Difficulty";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// FormMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 221);
			this.Controls.Add(this.comboBoxService);
			this.Controls.Add(this.checkBoxV2Compatible);
			this.Controls.Add(this.textBoxWeather);
			this.Controls.Add(this.textBoxSeason);
			this.Controls.Add(this.textBoxMinF);
			this.Controls.Add(this.textBoxMaxF);
			this.Controls.Add(this.textBoxWeekday);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericUpDownHour);
			this.Controls.Add(this.dateTimePickerStart);
			this.Controls.Add(this.buttonSidings);
			this.Controls.Add(this.buttonCheck);
			this.Controls.Add(this.buttonRoster);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonRandomize);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.comboBoxPower);
			this.Controls.Add(this.radioButtonHard);
			this.Controls.Add(this.radioButtonMedium);
			this.Controls.Add(this.radioButtonEasy);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.buttonBriefing);
			this.Controls.Add(this.buttonMSTS);
			this.Controls.Add(this.buttonOnlineHelp);
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.Text = "L&PS Call Board";
			this.toolTip1.SetToolTip(this, "Activities will start at this time, except for scheduled trains.");
			this.Load += new System.EventHandler(this.FormMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
