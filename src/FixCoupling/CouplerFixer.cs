/*
 * Checks or rewrites the wagon and engine definition files in one train folder so that their
 * couplings, length and shape bounding box follow one fixed physics setup. Main picks check or fix
 * mode from the arguments and sets MSTSPath.DefaultLocation to the folder three levels above the
 * given one. Each .wag or .eng file is then loaded into a Wagon, whose constructor reads the wag
 * file and then the matching .sd file. Checking prints the file's name when WagOK or SDOK reports
 * a mismatch. Fixing, when CanFix allows it, rewrites the wag file with a fixed block of values
 * and the .sd file with a bounding box derived from the coupled length, keeping a backup of each
 * replaced file.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using OBNOREX;

namespace FixCoupling
{
    public class CouplerFixer
    {
        /// <summary>
        /// Written as a Comment into every rewritten wag file; WagOK compares the version parsed
        /// from a file's comments against this exactly, so changing it makes every file written
        /// with the older text report as outdated.
        /// </summary>
        public const string CurrentPhysicsVersion = "SOLLENEX PHYSICS 1.0";
        
        #region Static methods

        /// <summary>
        /// FixCoupling.exe [/fix] FOLDER, where FOLDER is TRAINS\TRAINSET\name inside an MSTS folder.
        /// </summary>
        public static void Main(string[] args)
        {
            // "/fix" is matched case-insensitively and only as the first of exactly two arguments;
            // any other count, or two arguments without /fix, prints the usage line.
            bool fix = args.Length == 2 && string.Compare(args[0], "/fix", true) == 0;
            if (args.Length != (fix ? 2 : 1))
            {
                Console.WriteLine("Usage: FixCoupling.exe [/fix] FOLDER");
                return;
            }
            // Trailing slashes are trimmed so that each of the three GetDirectoryName calls below
            // climbs one real folder: for C:\Root\TRAINS\TRAINSET\Box the location becomes
            // C:\Root.
            string folder = Path.GetFullPath(args[args.Length - 1]).TrimEnd('\\', '/');
            MSTSPath.DefaultLocation = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(folder)));
            if (fix) FixDirectory(folder);
            else CheckDirectory(folder);
        }

        public static void CheckDirectory(string path)
        {
            // Only the top level of the folder is scanned, and the extension test ignores case
            // because the extension is upper-cased before comparing.
            foreach (string filepath in Directory.GetFiles(path))
                if (Path.GetExtension(filepath).ToUpper()==".WAG"  || 
                    Path.GetExtension(filepath).ToUpper()==".ENG")
                    CheckCoupling(filepath);
        }
        public static void FixDirectory(string path)
        {
            foreach (string filepath in Directory.GetFiles(path))
                if (Path.GetExtension(filepath).ToUpper()==".WAG"  || 
                    Path.GetExtension(filepath).ToUpper()==".ENG")
                    FixCoupling(filepath);
        }
        /// <summary>
        /// Builds a Wagon, which reads both the wag and the .sd file; an STFError from an
        /// unexpected token propagates out and stops the directory loop.
        /// </summary>
        public static void CheckCoupling(string filename) 
        {
            // Check Coupling is OK

            Wagon wag = new Wagon(filename);
            // CouplingOK runs WagOK first, and WagOK writes its reason words to the console
            // itself, so on a failing file the reasons appear before the folder\file name printed
            // below. A file failing only SDOK prints just the name.
            if (!wag.CouplingOK()) 
            {
                Console.Write(Path.GetFileName(Path.GetDirectoryName(filename)));
                Console.Write("\\");
                Console.Write(Path.GetFileName(filename));
                Console.Write("\t");

                Console.WriteLine();
            }
        }
        public static void FixCoupling(string filename) 
        {
            Wagon wag = new Wagon(filename);
            wag.FixCoupling();
        }
        
        #endregion

        /// <summary>
        /// Holds the fields read from one wag or eng file plus the two Z bounds of its shape's
        /// bounding box, and checks them against the fixed setup and writes both files back.
        /// </summary>
        public class Wagon
        {
            public string Directory;
            public string WagFilepath;
            /// <summary>
            /// Counts the Coupling blocks read so far and indexes into Couplings; a third Coupling
            /// block in one file would index past the two-element array and throw.
            /// </summary>
            public int CouplingCount = 0;
            public Coupling[] Couplings = new Coupling[2];
            public struct Coupling
            {
                /// <summary>
                /// Only the first value of the r0 pair is stored; Couplings[0].r0 feeds
                /// CoupledLength.
                /// </summary>
                public double r0;
                public bool CouplingHasRigidConnection;
				public bool IsAutomatic;
            }
            /// <summary>
            /// Stays null unless a comment inside the Wagon block contains the marker text, and a
            /// null value makes WagOK report the file as outdated.
            /// </summary>
            public string SOLLENEXPhysicsVersion = null;
    
            public double DerailBufferForce;
    
            public string WagonShape;
            public string WagonLabel;
    
            public double SizeZ;
            /// <summary>
            /// BBZ1 and BBZ2 are the third and sixth numbers of the .sd bounding box; they stay 0
            /// when the .sd file can't be read.
            /// </summary>
            public double BBZ1;
            public double BBZ2;
    
            public string Name = null;
            public string FreightAnim = null;
            public string Lights = null;
            public string CarType = null;
            public string Sound = null;
            public string Inside = null;
    
            public double PassengerCapacity=0;
            public string Engine = null;
            /// <summary>
            /// RewriteWag divides this by 1e6 and writes the result in tonnes, so it treats the
            /// value as grams.
            /// </summary>
            public double MassGrams = 0;
            public double WheelRadiusM = 0;
            public bool AntiSlip=false;
            public ArrayList IntakePoints = new ArrayList();
            public string SKN = null;
			
			public Random Random = new Random();

            /// <summary>
            /// ReadSD must follow ReadWag, since the .sd file name comes from the WagonShape that
            /// ReadWag sets.
            /// </summary>
            public Wagon(string filename)
            {
                this.WagFilepath = filename;
                this.Directory = Path.GetDirectoryName(filename);
    
                ReadWag();
    
                ReadSD();
            }
            public void ReadWag()
            {
				this.CouplingCount = 0;
                STFReader stf = new STFReader(this.WagFilepath);
				try
				{
                while(stf.Peek() > -1)
				{	
					// Only Wagon, Engine and comment blocks may appear at top level; any other
					// token throws, and the finally block closes the reader either way.
					string token = stf.ReadToken();
					switch(token)
					{
						case "": break;
						case "Wagon": ReadWagon(stf); break;
						// The Engine block is kept as raw delimited text and appended unchanged
						// after the rewritten Wagon block.
						case "Engine":	Engine = stf.ReadDelimitedItem(); break;
						case "COMMENT": case "Comment": case "comment": stf.ReadDelimitedItem(); break;
						default: throw new STFError(stf, "Unexpected " + token);
					}
				}
				}
				finally
				{
				stf.Close();
				}
            }
            
            public void ReadWagon(STFReader inf)
            {
                // The first token after the opening bracket is the wagon's label, which is written
                // back right after "Wagon (".
                inf.MustMatch("(");
                this.WagonLabel = inf.ReadToken();
                while (!inf.Eof)
                {
					string token = inf.ReadToken();
					switch (token)
					{
						// The closing bracket of the Wagon block ends parsing; reaching end of
						// file just leaves the loop.
						case ")": 
							return;
						case "Type":
							this.CarType = inf.ReadStringItem();
							break;
						case "WagonShape":
							this.WagonShape = inf.ReadStringItem();
							break;
						case "Name":
							this.Name = inf.ReadStringItem();
							break;
						case "Inside":
                            Inside = inf.ReadDelimitedItem();
							break;
						case "Lights":
                            Lights = inf.ReadDelimitedItem();
							break;
						case "Sound":
							Sound = inf.ReadStringItem();
							break;
						case "DerailBufferForce":
							DerailBufferForce = inf.ReadDoubleItem();
							break;
						case "PassengerCapacity":
							PassengerCapacity = inf.ReadDoubleItem();
							break;
						case "Mass":
							MassGrams = inf.ReadDoubleItem();
							break;
						case "WheelRadius":
							WheelRadiusM = inf.ReadDoubleItem();
							break;
						case "AntiSlip":
							AntiSlip = inf.ReadBoolItem();
							break;
						case "SKN":
							SKN = inf.ReadDelimitedItem();
							break;
						case "IntakePoint":
                            IntakePoints.Add(inf.ReadDelimitedItem());
							break;
						case "Size":
                            //Wagon ( 
                            //  Size ( 2.5160m 4.16463m 18.200m )

							inf.MustMatch("(");
							// Of the three Size values only the third, the length along Z, is
							// kept; width and height are replaced by fixed values when the file is
							// rewritten.
							inf.ReadDouble();
							inf.ReadDouble();
							SizeZ = inf.ReadDouble();
							inf.MustMatch(")");
							break;
						case "Coupling":
                            //Wagon ( 
                            //	Coupling (
                            //      Type ( Automatic )
                            //      Spring (
                            //			Stiffness (10000000000000 10000000000000  )
                            //	        Damping ( 2000000  2000000 )
                            //			Break ( 1200000  1200000 )
                            //			r0 ( 30cm 30cm ) 
                            //      )                
                            //      CouplingHasRigidConnection ( )  
                            //  )
                            inf.MustMatch("(");
                            // The block is walked token by token using the reader's Tree path, and
                            // the loop stops once Tree reads Wagon(Coupling again; on the way, the
                            // three tests below pick out r0, the rigid-connection flag and the
                            // Automatic type.
                            this.Couplings[this.CouplingCount].CouplingHasRigidConnection = false;
                            while (string.Compare(inf.Tree, "Wagon(Coupling", true) != 0)
                            {
                                inf.ReadDelimitedToken();
                                if (string.Compare(inf.Tree, "Wagon(Coupling(Spring(r0(", true) == 0)
                                {
                                    // The first r0 value is stored, and the next two delimited
                                    // tokens are consumed here so that the loop does not test
                                    // them.
                                    this.Couplings[this.CouplingCount].r0 = inf.ReadDouble();
                                    inf.ReadDelimitedToken();
                                    inf.ReadDelimitedToken();
                                }
                                else if (string.Compare(inf.Tree, "Wagon(Coupling(CouplingHasRigidConnection(", true) == 0)
                                    this.Couplings[this.CouplingCount].CouplingHasRigidConnection = true;
                                else if (string.Compare(inf.Tree, "Wagon(Coupling(Type(Automatic", true) == 0)
                                    this.Couplings[this.CouplingCount].IsAutomatic = true;
                            }

						    // Incremented only after the whole block is walked, so the next
						    // Coupling block fills the next slot.
						    this.CouplingCount++;
							break;
						case "Freightanim":
						case "FreightAnim":
							inf.MustMatch("(");
							// FreightAnim must be one token followed by 1 and 1, or MustMatch
							// fails; RewriteWag writes it back in that same form.
							this.FreightAnim = inf.ReadToken();
							inf.MustMatch("1");
							inf.MustMatch("1");
							inf.MustMatch(")");
							break;
						case "COMMENT":
						case "comment":
						case "Comment":
							string comment = inf.ReadDelimitedItem();
							int index;
							// The marker is 17 characters long, so index+17 points just past it,
							// and that text is cut at the first space or quote: a comment
							// "SOLLENEX PHYSICS 1.0 notes" yields "SOLLENEX PHYSICS 1.0".
							if ((index = comment.IndexOf("SOLLENEX PHYSICS ")) != -1)
							this.SOLLENEXPhysicsVersion = "SOLLENEX PHYSICS " + comment.Substring(index+17).Split(new char[]{' ', '"'},2)[0];
							break;
						// These values are read and dropped because RewriteWag writes fixed values
						// for each of them instead of what the file held.
						case "InertiaTensor":
						case "CentreOfGravity":
						case "Centre":
						case "Buffers":
						case "Adheasion":
						case "DerailRailHeight":
						case "DerailRailForce":
						case "NumWheels":
						case "Friction":
						case "BrakeEquipmentType":
						case "BrakeSystemType":
						case "MaxBrakeForce":
						case "MaxHandbrakeForce":
						case "NumberOfHandbrakeLeverSteps":
						case "TripleValveRatio":
						case "MaxReleaseRate":
						case "MaxApplicationRate":
						case "MaxAuxilaryChargingRate":
						case "EmergencyResCapacity":
						case "EmergencyResChargingRate":
						case "EmergencyResVolumeMultiplier":
						case "EmergencyBrakeResMaxPressure":
						case "BrakeEmergencyResPressure":
						case "IsTenderRequired":
						case "BrakeCylinderPressureForMaxBrakeBrakeForce":
							inf.ReadDelimitedItem();
							break;
						// Any token not listed throws, so a wag file with an unlisted parameter
						// can't be checked or fixed until the parameter is added here.
						default:
							throw new STFError(inf, "Unexpected " + token);
					}
                }
            }

            public bool CanFix()
            {
                // Requires one or two couplings and a bounding box centred on zero along Z within
                // 0.2: bounds of -9.1 and 9.1 sum to 0 and pass, while -9.0 and 9.3 sum to 0.3 and
                // fail. An unreadable .sd file leaves both bounds at 0, which passes.
                return (this.CouplingCount == 1 || this.CouplingCount == 2) && (Math.Abs(BBZ1+BBZ2) < 0.2);
            }
            
            public void FixWag()
            {
                // CoupledLength is read here while Couplings[0].r0 still holds its value; clearing
                // r0 first would make SizeZ lose the coupler length. SizeZ 18.2 with r0 0.4 gives
                // a new SizeZ of 18.6.
                this.SizeZ = this.CoupledLength;

                this.SizeZ-= 0;

                this.Couplings[0].r0 = 0.0;
                this.Couplings[1].r0 = 0.0;

                // The exact value that WagOK compares against.
                DerailBufferForce=2e6;
                // Only freight cars with a Lights block are asked. Cancel throws before anything
                // is written, and since nothing catches it, the remaining files in the folder are
                // not processed.
                if (this.Lights != null && this.CarType=="Freight")
                    switch (MessageBox.Show(WagFilepath, "Remove Lights?", MessageBoxButtons.YesNoCancel))
                    {
                        case DialogResult.Yes: Lights = null; break;
                        case DialogResult.No: break;
                        case DialogResult.Cancel: throw new Exception("Operation Cancelled");
                    }
                
                RewriteWag();

            }
            
            public void ReadSD()
            {
                // An empty Directory gives just the file name; otherwise the two parts are joined
                // with a backslash.
                string filepath = this.Directory+ (this.Directory!=""?"\\":"") + SDFilename;

				// Any failure while opening or reading the .sd file is swallowed. That leaves BBZ1
				// and BBZ2 at 0 for a new Wagon, which then fails SDOK unless the coupled length
				// is about 0.4.
				try
				{
                STFReader stf = new STFReader(filepath);
                while(stf.Peek() > -1)
				{				
                    stf.ReadDelimitedToken();
                    // Of the six bounding box numbers, only the third and sixth, the Z bounds, are
                    // kept, and one more delimited token is read after the sixth.
                    if (string.Compare(stf.Tree, "Shape(ESD_Bounding_Box(", true) == 0)
                    {
                        stf.ReadDouble();
                        stf.ReadDouble();
                        this.BBZ1 = stf.ReadDouble();
                        
                        stf.ReadDouble();
                        stf.ReadDouble();
                        this.BBZ2 = stf.ReadDouble();

                        stf.ReadDelimitedToken();
                    }
				}
				        			
				stf.Close();
				}
				catch
				{
				}
            }

            public void FixSD()
            {
                //Shape ( wag0471_open_modern_lowsided.s
                //	ESD_Detail_Level ( 0 )
                //	ESD_Alternative_Texture ( 0 )
                //	ESD_Bounding_Box ( -1.2 0.3  -9.1 1.2 4.0  9.1 )

                double length = this.CoupledLength - 0.4; // actual length - 40cm meant for coupler
                // The box is centred on zero and is 0.4 m shorter than the coupled length: a
                // coupled length of 18.6 gives a length of 18.2, so BBZ1 is -9.1 and BBZ2 is 9.1,
                // which SDOK then accepts.
                this.BBZ1 = - length / 2;
                this.BBZ2 = length + this.BBZ1;
                RewriteSD();
            }
            
            public bool WagOK()
            {
                int errors = 0;
                // A null version fails this test too and prints "Outdated " with nothing after it.
                if (this.SOLLENEXPhysicsVersion != CurrentPhysicsVersion)
                {
                    Console.WriteLine("Outdated " + SOLLENEXPhysicsVersion);
                    errors++;
                }
                // An exact floating-point comparison, so only a value read back as exactly 2e6
                // passes.
                if (this.DerailBufferForce != 2e6)
                {
                    Console.Write("DerailBufferForce ");
                    errors++;
                }
                // The else belongs to the inner r0 test. The rigid connection is checked only when
                // r0 is within 0.001 of zero, and neither is checked for a coupling that isn't
                // automatic.
                if (this.Couplings[0].IsAutomatic)
                    if (Math.Abs(this.Couplings[0].r0 - 0.0) > 0.001)
                    {
                        Console.Write("r0 ");
                        errors++;
                    }
                    else if (!this.Couplings[0].CouplingHasRigidConnection)
                    {
                        Console.Write("CouplingHasRigidConnection ");
                        errors++;
                    }

                // The second coupling is tested whenever any coupling was read; with only one,
                // Couplings[1] keeps IsAutomatic at its default of false and is skipped.
                if (this.CouplingCount > 0)
                if (this.Couplings[1].IsAutomatic)
                    if (Math.Abs(this.Couplings[1].r0 - 0.0) > 0.001)
                {
                    Console.Write("r0 ");
                    errors++;
                }
                else if (!this.Couplings[1].CouplingHasRigidConnection)
                {
                    Console.Write("CouplingHasRigidConnection ");
                    errors++;
                }
                // Since CoupledLength is SizeZ plus the first r0, this fails whenever that r0 is
                // more than 0.001 away from zero, whether the coupling is automatic or not.
                if (Math.Abs(this.SizeZ - this.CoupledLength) > 0.001)
                {
                    Console.Write("SizeZ||SD ");
                    errors++;
                }

                return errors == 0;
            }

            public bool SDOK()
            {
                // The bounding box length along Z must equal the coupled length minus 0.4 m,
                // within 0.03: a coupled length of 18.6 with bounds -9.1 and 9.1 gives |18.6 -
                // 18.2 - 0.4| = 0, which passes.
                return Math.Abs(this.CoupledLength - Math.Abs(BBZ1 - BBZ2) - 0.4) < 0.03;
            }
            public bool CouplingOK()
            {
                // SDOK runs only if WagOK passed, so a file that fails both prints only WagOK's
                // reasons.
                return this.WagOK() && SDOK();
            }

            public void RewriteWag()
            {
							
				// A sound whose name starts with genfreightwag, in any case, is swapped for a
				// randomly chosen genfreightwag*.sms from the SOUND folder under MSTSPath.Base().
				// If there is no such file, Next(0) returns 0 and indexing the empty array throws.
				if (Sound != null && Sound.ToLower().StartsWith("genfreightwag"))
				{
					string basepath = MSTSPath.Base() + "\\SOUND";
					
					// Randomly select one of the available genfreightwag sounds
					string[] Filenames = System.IO.Directory.GetFiles(basepath, "genfreightwag*.sms");
					string filepath = Filenames[this.Random.Next(Filenames.Length)];
					Sound = System.IO.Path.GetFileName(filepath);
				}
			
				
                // The temporary file is named temp plus the wag file's extension and is created in
                // the current working directory, then moved over the wag file at the end.
                string tempname = "temp" + System.IO.Path.GetExtension(WagFilepath);
                STFWriter stf = new STFWriter(tempname);
                stf.Write("Wagon ( ");
                stf.WriteToken(WagonLabel);
                stf.WriteLine();
                
                
                stf.WriteItem("\tType", CarType);
                stf.WriteItem("\tWagonShape", WagonShape);

                if (this.Name != null)
                stf.WriteItem("\tName", this.Name);
                // SKN, Lights, Inside, IntakePoint and Engine were kept as raw delimited text and
                // are written straight after their keyword.
                if (this.SKN != null)
                {
                    stf.Write("\tSKN");
                    stf.WriteLine(this.SKN);
                }
                    
                if (this.FreightAnim != null)
                {
                    stf.Write("\tFreightAnim (");
                    stf.WriteToken(this.FreightAnim);
                    stf.WriteLine(" 1 1 )");
                }
                
                // ReadWagon parses this comment back into SOLLENEXPhysicsVersion, so a rewritten
                // file passes WagOK's version check.
                stf.WriteItem("\tComment", CurrentPhysicsVersion);

                if (PassengerCapacity != 0)
                stf.WriteItem("\tPassengerCapacity", (float)PassengerCapacity);
                stf.WriteLine("\tComment ( \"Coupled Length Should Be {0}m\" )", this.CoupledLength);
                                                                          

                
                // By now FixWag has cleared r0, so CoupledLength equals SizeZ, which is the old
                // length plus the old first r0. Width and height are fixed values.
                stf.WriteLine("\tSize ( 2.9345m 4.16463m  {0} )", this.CoupledLength);
                stf.WriteLine("\tMass ( {0}t )",this.MassGrams/1e6);

                stf.WriteLine("\tCentreOfGravity ( 0m 2m 0m )");
                 
                stf.WriteLine("\tWheelRadius ( {0}m )", this.WheelRadiusM);
                
                stf.WriteLine("\tInertiaTensor ( Box (3m 4m 12m) )");
                
                // Every rewritten file gets one automatic coupling with a rigid connection and a
                // first r0 of 0, which are the values WagOK checks on the first coupling.
                stf.WriteLine("\tCoupling (");
                stf.WriteLine("\t\tType ( Automatic )");
                       
                stf.WriteLine("\t\tSpring (");
                        stf.WriteLine("\t\t\tStiffness ( 5e4N/m 5e6N/m )");
                        stf.WriteLine("\t\t\tDamping ( 1e6N/m/s 1e6N/m/s )");
                        stf.WriteLine("\t\t\tBreak ( 2e7N 2e7N )");
                        stf.WriteLine("\t\t\tr0 ( 0cm 2cm )");
                stf.WriteLine("\t\t)");

                   stf.WriteLine("\t\tCouplingHasRigidConnection ( )");    
                stf.WriteLine("\t)");
                                   
                stf.WriteLine("\tBuffers (");
                stf.WriteLine("\t\tSpring (");
                stf.WriteLine("\t\t\tStiffness ( 1e7N/m 0  )");
                stf.WriteLine("\t\t\tDamping ( 1e6N/m/s 0 )");
                        stf.WriteLine("\t\t\tr0 ( 0m 1e9 )");    
                stf.WriteLine("\t\t)");
                stf.WriteLine("\t\tCentre ( 0.5 )");
                stf.WriteLine("\t\tRadius ( 1 )");
                stf.WriteLine("\t\tAngle ( 0.5deg )");
                        
                stf.WriteLine("\t)");

                stf.WriteLine("\tAdheasion ( 0.3 0.7 2 0 )");
                if (AntiSlip)
                        stf.WriteItem("\tAntiSlip", this.AntiSlip);
                        
                stf.WriteLine("\tDerailRailHeight ( 4cm )");
                stf.WriteLine("\tDerailRailForce ( 2000kN )");
                stf.WriteLine("\tDerailBufferForce ( 2000kN)");
                
                stf.WriteLine("\tNumWheels (\t4 )");
                // Basic resistance and the mine term scale with mass relative to 54e6: a MassGrams
                // of 54e6 gives 1400 and 15, and 27e6 gives 700 and 7.5.
                double basicResistance=MassGrams / 54000000 * 1400;
                double curveFactor=0;
                double track=1;
                double mine=MassGrams / 54000000 * 15;
                double incline=1.8;
                // A folder named SOLLENEX-L1, in any case, gets a fixed basic resistance.
                if (String.Compare(Path.GetFileName(this.Directory), "SOLLENEX-L1", true) == 0)
                    basicResistance=5000;

                stf.WriteLine("\tFriction (");
                stf.WriteLine("\t\t{0}\t{1}\t{2}\t{3} {4}", basicResistance, curveFactor, track, mine, incline);
                stf.WriteLine("\t\t5.1N/rad/s\t\t1\t\t-1rad/s\t\t0\t\t1");
                stf.WriteLine("\t)");

                stf.WriteLine();

                stf.WriteLine("\tBrakeEquipmentType( \"Handbrake, Triple_valve, Auxilary_reservoir, Emergency_brake_reservoir\" )");
                stf.WriteLine("\tBrakeSystemType( \"Air_single_pipe\" )");
                stf.WriteLine("\tBrakeCylinderPressureForMaxBrakeBrakeForce( 70 )");
                stf.WriteLine("\tTripleValveRatio( 1.5 )");
                stf.WriteLine("\tEmergencyBrakeResMaxPressure( 110 )");
                stf.WriteLine("\tEmergencyResCapacity( 8 )");
                stf.WriteLine("\tEmergencyResChargingRate( 1.7 )");
                stf.WriteLine("\tEmergencyResVolumeMultiplier ( 1 )");
                stf.WriteLine("\tMaxAuxilaryChargingRate( 10 )");
                stf.WriteLine("\tMaxBrakeForce( 20kN )");
                stf.WriteLine("\tMaxApplicationRate( 3 )");
                stf.WriteLine("\tMaxReleaseRate( 6 )");
                stf.WriteLine("\tMaxHandbrakeForce( 28kN )");
                stf.WriteLine("\tNumberOfHandbrakeLeverSteps( 100 )");
                
                if (Lights!=null)
                {
                    stf.Write("\tLights");
                    stf.WriteLine(Lights);
                }
                if (Inside!=null)
                {
                    stf.Write("\tInside");
                    stf.WriteLine(Inside);
                }
                foreach (string intakePoint in IntakePoints)
                {
                    stf.Write("\tIntakePoint ");
                    stf.WriteLine(intakePoint);
                }
                stf.WriteLine();
                if (Sound != null)
                stf.WriteItem("  \tSound", Sound);
                stf.WriteLine(")");

                        // The Engine block, if any, follows the closed Wagon block, as in the
                        // source file.
                        if (Engine != null)
                        {
                            stf.Write("Engine");
                            stf.WriteLine(this.Engine);
                        }
				stf.Close();
				
				// The first run moves the original file to the backup name. Later runs find the
				// backup and delete the current file instead, so the backup keeps the oldest
				// version.
				string bak = BackupPath(WagFilepath);
		        if (!System.IO.File.Exists(bak))
		            System.IO.File.Move(WagFilepath,bak);
		       else
                System.IO.File.Delete(WagFilepath);
    
                System.IO.File.Move(tempname,WagFilepath);
            }
            
            public void RewriteSD()
            {
                // This file is also written in the current working directory, and the using block
                // closes the writer before the file is moved.
                string tempname = "temp.sd";
                using (STFWriter stf = new STFWriter(tempname))
                {
                    stf.Write("Shape (");
                    stf.WriteToken(this.WagonShape);
                    stf.WriteLine();
                    stf.WriteLine("\tESD_Detail_Level ( 0 )");
                    stf.WriteLine("\tESD_Alternative_Texture ( 0 )");
                    stf.WriteLine("\tESD_Bounding_Box ( -1.2 0.3  {0} 1.2 4.0  {1} )",BBZ1,BBZ2);
                    stf.WriteLine(")");
                }
                
                string path = Directory + (Directory == ""?"":"\\") + this.SDFilename;
                string backup = BackupPath(path);
                // A backup is made only when none exists yet and the .sd file is present;
                // otherwise the current file is deleted, and File.Delete does nothing if it
                // doesn't exist.
                if (!System.IO.File.Exists(backup) && System.IO.File.Exists(path))
                    System.IO.File.Move(path, backup);
                else
                    System.IO.File.Delete(path);
                  
                System.IO.File.Move(tempname, path);

            }
            
            public string BackupPath(string path)
            {
                // For C:\T\Box.wag this returns C:\T\Box.OKwag. For a path with no extension,
                // GetExtension returns an empty string and Substring(1) throws.
                string extension = System.IO.Path.GetExtension(path).Substring(1);
                int index = path.LastIndexOf(".");
                if (index == -1)
                    index = path.Length;
                return path.Substring(0,index)+ ".OK" + extension;
            }
         
        	   
            public double CoupledLength
            {
                get
                {
                    // Only the first coupling's r0 is added: SizeZ 18.2 with r0 0.4 gives 18.6.
                    return this.SizeZ + this.Couplings[0].r0;
                }
            }
            public string SDFilename
            {
                get
                {
                    // "wag0471.s" becomes "wag0471.sd"; ReadSD and RewriteSD look for it in the
                    // wag file's folder.
                    return Path.ChangeExtension(this.WagonShape,".sd");
                }
            }


            public void FixCoupling()
            {
                Console.Write(Path.GetFileName(Path.GetDirectoryName(WagFilepath)));
                Console.Write("\\");
                Console.Write(Path.GetFileName(WagFilepath));
                Console.Write("\t");
                // FixWag runs before FixSD, so a cancelled Lights prompt stops before either file
                // is rewritten; FixSD then centres the box on the coupled length that FixWag
                // stored.
                if (!this.CanFix())
                    Console.WriteLine(" Can't fix!");
                else
                {
                    this.FixWag();
                    this.FixSD();
                    Console.WriteLine(" OK");
                }
            }       
        }

    }
}
