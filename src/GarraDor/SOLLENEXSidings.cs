/*
 * Builds the named track spots for one route, groups them into location lists, gives many of them
 * shipment patterns, and looks up siding records from the route's track-item file. Each Spot is a
 * public field with an initializer, so all of them exist before the constructor body calls
 * AssignShipments. That method passes spots to one another's CreateOutgoing and CreateIncoming
 * calls and, as its last steps, copies the railroad spots' shipments onto interchange spots. Each
 * list property builds a new array when read, and Add, Subtract and Contains combine such arrays
 * by comparing spots with ==. The static part loads the track-item file on the first lookup and
 * indexes siding items by name, and every instance shares that index.
 */
using System;
using OBNOREX;

namespace GarraDor
{
    /// <summary>
    /// Holds one instance's spots as fields. The list properties read those fields when they are
    /// called, so a field reassigned during construction, as CabooseTrack can be, is what later
    /// reads return.
    /// </summary>
    public class SOLLENEXSidings
    {
        #region Lists

        /// <summary>
        /// Returns the location spots held in this instance's fields. When V2Compatible is true,
        /// CabooseTrack holds the replacement made at the end of AssignShipments, named "L
        /// Caboose", so the array then has two spots with that name: LCaboose and CabooseTrack. Of
        /// the yard spots, CN, MCR and MB are listed here, while PM and Wabash are not.
        /// </summary>
        public Spot[] All
        {
            get
            {
                // A new array is built on every read, here and in the other list properties. A
                // caller may reorder, trim or overwrite entries in the returned array without
                // changing what the next read returns.
                return new Spot[]
                           {
                               this.SOLLENEXTrestle,
                               this.McManusTrestle,
                               this.Silverwoods,
                               this.LMCR1,
                               this.LMCR2,
                               this.LMCR3,
                               this.LTeam,
                               this.LFreightShed1,
                               this.LFreightShed2,
                               this.LFreightShed3,
                               this.LFreightShed4,
                               this.SamsoneFruit,
                               this.LMCRShedN,
                               this.LMCRShedS,
                               this.LMCRTeam,
                               this.LCaboose,
                               this.BurwellFurniture,
                               this.StirlingFuels,
                               this.ColborneBuilderSupply,
                               this.BurwellCoalYard,
                               this.JohnMann,
                               this.CN,
                               this.MCR,
                               this.MB,
                               this.CNInterchange,
                               this.BradleyEssery,
                               this.Woollatt,
                               this.Hoffman,
                               this.CarShedE,
                               this.CarShedW,
                               this.LTrack1,
                               this.LTrack2,
                               this.LTrack3,
                               this.LTrack4,
                               this.LTrack1N,
                               this.LTrack2N,
                               this.LTrack3N,
                               this.LTrack4N,
                               this.MOWTrack,
                               this.CabooseTrack,
                               this.Carshop2,
                               this.Carshop3,
                               this.Carshop4,
                               this.Carshop5,
                               this.Lawrason,
                               this.McClaryPigIronYard,
                               this.McClarySteelStorage,
                               this.McClaryEnameling,
                               this.McClaryLumberSheds,
                               this.McClaryFurnaceDept,
                               this.McClaryWarehouse,
                               this.McClaryPowerHouseW,
                               this.McClaryPowerHouseE,
                               this.LRM3,
                               this.LRM2S,
                               this.LRM2N,
                               this.LRM1,
                               this.LRMCrusher,
                               this.LRichardsN,
                               this.LRichardsS,
                               this.LBeattyN,
                               this.LBeattyS,
                               this.WMHReception,
                               this.WMHWest,
                               this.WMHEast,
                               this.BuchananSubStation,
                               this.BuchananCableYard,
                               this.WMTeam,
                               this.GTeam,
                               this.STWInterchange,
                               this.STImperialOil,
                               this.STElginHandlesN,
                               this.STElginHandlesS,
                               this.STFreightShed,
                               this.STStation,
                               this.STStationTrackEE,
                               this.SutherlandPress,
                               this.MCRHouseTrack,
                               this.STMCRInterchangeE,
                               this.STMCRInterchangeW,
                               this.CampbellMill,
                               this.STTurnvilleCoal,
                               this.STBinghamBean,
                               this.STMcManusCoal,
                               this.STEdisonPhonographE,
                               this.STEdisonPhonographW,
                               this.PPMInterchange,
                               this.PStillMfgW,
                               this.PStillMfgE,
                               this.PTrack1,
                               this.PTrack2,
                               this.PTrack3,
                               this.PTrack4,
                               this.WTrack1,
                               this.WTrack2,
                               this.WStockpens,
                               this.PSMcCollFrontenac,
                               this.PSStationE,
                               this.PSStationW,
                               this.PSLumber,
                               this.PSCoal,
                               this.PSOil,
                               this.PSGrain,
                               this.PSCBDock1,
                               this.PSCBDock2,
                               this.PSCBDock3,
                               this.PSCustomsWHE,
                               this.PSCustomsWHW,
                               this.PSFertilizer,
                               this.PSTrack4,
                               this.PSTrack5,
                               this.PSTrack6,
                               this.PSTrack9,
                               this.MB1,
                               this.MB2,
                               this.MB3,
                               this.MB4,
                               this.BeachN,
                               this.BeachS,
                               this.WestminsterSiding,
                               this.WestminsterMain,
                               this.GlanworthSiding,
                               this.GlanworthMain,
                               this.YarmouthSiding,
                               this.YarmouthMain,
                               this.WhitesSiding,
                               this.WhitesMain
                           };
            }
        }

        /// <summary>
        /// Returns 41 spots in three runs: the 20 from SOLLENEXTrestle to JohnMann, then the 17
        /// that make up LondonIndustryTracks in the same order, then the Richards Wilcox and Beatty
        /// pairs. Unlike the first part of AllIndustries, it leaves out LCaboose and CNInterchange.
        /// </summary>
        public Spot[] LondonIndustryTracksFar
        {
            get
            {
                return new Spot[]
                           {
                               this.SOLLENEXTrestle,
                               this.McManusTrestle,
                               this.Silverwoods,
                               this.LMCR1,
                               this.LMCR2,
                               this.LMCR3,
                               this.LTeam,
                               this.LFreightShed1,
                               this.LFreightShed2,
                               this.LFreightShed3,
                               this.LFreightShed4,
                               this.SamsoneFruit,
                               this.LMCRShedN,
                               this.LMCRShedS,
                               this.LMCRTeam,
                               this.BurwellFurniture,
                               this.StirlingFuels,
                               this.ColborneBuilderSupply,
                               this.BurwellCoalYard,
                               this.JohnMann,
                               this.Lawrason,
                               this.McClaryPigIronYard,
                               this.McClarySteelStorage,
                               this.McClaryEnameling,
                               this.McClaryLumberSheds,
                               this.McClaryFurnaceDept,
                               this.McClaryWarehouse,
                               this.McClaryPowerHouseW,
                               this.McClaryPowerHouseE,
                               this.LRM3,
                               this.LRM2S,
                               this.LRM2N,
                               this.LRM1,
                               this.LRMCrusher,
                               this.BradleyEssery,
                               this.Woollatt,
                               this.Hoffman,
                               this.LRichardsN,
                               this.LRichardsS,
                               this.LBeattyN,
                               this.LBeattyS
                           };
            }
        }

        /// <summary>
        /// Returns 17 spots, Lawrason through Hoffman in field order. Each of them is also in
        /// LondonIndustryTracksFar in the same order, so Subtract(LondonIndustryTracksFar,
        /// LondonIndustryTracks) returns the other 24 (41 − 17), from SOLLENEXTrestle to JohnMann
        /// and then the Richards Wilcox and Beatty spots.
        /// </summary>
        public Spot[] LondonIndustryTracks
        {
            get
            {
                return new Spot[]
                           {
                               this.Lawrason,
                               this.McClaryPigIronYard,
                               this.McClarySteelStorage,
                               this.McClaryEnameling,
                               this.McClaryLumberSheds,
                               this.McClaryFurnaceDept,
                               this.McClaryWarehouse,
                               this.McClaryPowerHouseW,
                               this.McClaryPowerHouseE,
                               this.LRM3,
                               this.LRM2S,
                               this.LRM2N,
                               this.LRM1,
                               this.LRMCrusher,
                               this.BradleyEssery,
                               this.Woollatt,
                               this.Hoffman
                           };
            }
        }

        /// <summary>
        /// Returns 55 spots, including the MCR, PM and MB yard spots but not CN or Wabash. Its
        /// first 16 entries, STWInterchange through STMcManusCoal with MCRHouseTrack and MCR among
        /// them, also appear in NorthOfMillCreek, so the two lists overlap. Worked example:
        /// Subtract(SouthOfBarwick, NorthOfMillCreek) drops those 16 and returns the remaining 39,
        /// starting at STEdisonPhonographE and ending at WhitesMain.
        /// </summary>
        public Spot[] SouthOfBarwick
        {
            get
            {
                return new Spot[]
                          {
                              this.STWInterchange,
                              this.STImperialOil,
                              this.STElginHandlesN,
                              this.STElginHandlesS,
                              this.STFreightShed,
                              this.STStation,
                              this.STStationTrackEE,
                              this.SutherlandPress,
                              this.MCRHouseTrack,
                              this.MCR,
                              this.STMCRInterchangeE,
                              this.STMCRInterchangeW,
                              this.CampbellMill,
                              this.STTurnvilleCoal,
                              this.STBinghamBean,
                              this.STMcManusCoal,
                              this.STEdisonPhonographE,
                              this.STEdisonPhonographW,
                              this.PM,
                              this.PPMInterchange,
                              this.PStillMfgW,
                              this.PStillMfgE,
                              this.PTrack1,
                              this.PTrack2,
                              this.PTrack3,
                              this.PTrack4,
                              this.WTrack1,
                              this.WTrack2,
                              this.WStockpens,
                              this.PSMcCollFrontenac,
                              this.PSStationE,
                              this.PSStationW,
                              this.PSLumber,
                              this.PSCoal,
                              this.PSOil,
                              this.PSGrain,
                              this.PSCBDock1,
                              this.PSCBDock2,
                              this.PSCBDock3,
                              this.PSCustomsWHE,
                              this.PSCustomsWHW,
                              this.PSFertilizer,
                              this.PSTrack4,
                              this.PSTrack5,
                              this.PSTrack6,
                              this.PSTrack9,
                              this.MB,
                              this.MB1,
                              this.MB2,
                              this.MB3,
                              this.MB4,
                              this.BeachN,
                              this.BeachS,
                              this.WhitesSiding,
                              this.WhitesMain
                          };
            }
        }

        /// <summary>
        /// Returns 82 spots. It includes the CN and MCR yard spots but not PM, Wabash or MB. It
        /// also includes the Westminster, Glanworth and Yarmouth passing-siding pairs, while the
        /// Whites pair is in SouthOfBarwick instead. The 16 spots shared with SouthOfBarwick sit
        /// near the end, just before the passing sidings.
        /// </summary>
        public Spot[] NorthOfMillCreek
        {
            get
            {
                return new Spot[]
                           {
                               this.SOLLENEXTrestle,
                               this.McManusTrestle,
                               this.Silverwoods,
                               this.LMCR1,
                               this.LMCR2,
                               this.LMCR3,
                               this.LTeam,
                               this.LFreightShed1,
                               this.LFreightShed2,
                               this.LFreightShed3,
                               this.LFreightShed4,
                               this.SamsoneFruit,
                               this.LMCRShedN,
                               this.LMCRShedS,
                               this.LMCRTeam,
                               this.BurwellFurniture,
                               this.StirlingFuels,
                               this.ColborneBuilderSupply,
                               this.BurwellCoalYard,
                               this.JohnMann,
                               this.CN,
                               this.MCR,
                               this.CNInterchange,
                               this.BradleyEssery,
                               this.Woollatt,
                               this.Hoffman,
                               this.CarShedE,
                               this.CarShedW,
                               this.LTrack1,
                               this.LTrack2,
                               this.LTrack3,
                               this.LTrack4,
                               this.LTrack1N,
                               this.LTrack2N,
                               this.LTrack3N,
                               this.LTrack4N,
                               this.Lawrason,
                               this.McClaryPigIronYard,
                               this.McClarySteelStorage,
                               this.McClaryEnameling,
                               this.McClaryLumberSheds,
                               this.McClaryFurnaceDept,
                               this.McClaryWarehouse,
                               this.McClaryPowerHouseW,
                               this.McClaryPowerHouseE,
                               this.LRM3,
                               this.LRM2S,
                               this.LRM2N,
                               this.LRM1,
                               this.LRMCrusher,
                               this.LRichardsN,
                               this.LRichardsS,
                               this.LBeattyN,
                               this.LBeattyS,
                               this.WMHReception,
                               this.WMHWest,
                               this.WMHEast,
                               this.BuchananSubStation,
                               this.BuchananCableYard,
                               this.WMTeam,
                               this.GTeam,
                               this.STWInterchange,
                               this.STImperialOil,
                               this.STElginHandlesN,
                               this.STElginHandlesS,
                               this.STFreightShed,
                               this.STStation,
                               this.STStationTrackEE,
                               this.SutherlandPress,
                               this.MCRHouseTrack,
                               this.STMCRInterchangeE,
                               this.STMCRInterchangeW,
                               this.CampbellMill,
                               this.STTurnvilleCoal,
                               this.STBinghamBean,
                               this.STMcManusCoal,
                               this.WestminsterSiding,
                               this.WestminsterMain,
                               this.GlanworthSiding,
                               this.GlanworthMain,
                               this.YarmouthSiding,
                               this.YarmouthMain
                           };
            }
        }

        /// <summary>
        /// Combines the two port-turn lists through Add. The 15 southbound spots come first in
        /// their own order, followed by the 36 northbound spots. STStationTrackEE is in both lists,
        /// so its northbound copy is dropped, and the result holds 50 spots.
        /// </summary>
        public Spot[] PortTurnServiceArea
        {
            get
            {
                // The argument order sets the result order. Swapping the arguments would give the
                // same 50 spots, but the northbound ones would come first and STStationTrackEE
                // would sit at its northbound position.
                return this.Add(this.PortTurnServiceAreaSouthbound, this.PortTurnServiceAreaNorthbound);
            }
        }

        /// <summary>
        /// Returns 15 spots, ending with PPMInterchange and the PM yard spot. It holds the north
        /// halves of the Richards Wilcox and Elgin Handles pairs, whose south halves are in the
        /// northbound list. STStationTrackEE is the only entry found in both lists.
        /// </summary>
        public Spot[] PortTurnServiceAreaSouthbound
        {
            get
            {
                return new Spot[]
                           {
                               this.LTrack4N,
                               this.LTrack4,
                               this.LRichardsN,
                               this.LBeattyN,
                               this.LBeattyS,
                               this.BuchananSubStation,
                               this.BuchananCableYard,
                               this.STElginHandlesN,
                               this.STStationTrackEE,
                               this.SutherlandPress,
                               this.STTurnvilleCoal,
                               this.PStillMfgW,
                               this.PStillMfgE,
                               this.PPMInterchange,
                               this.PM
                           };
            }
        }

        /// <summary>
        /// Returns 36 spots. Besides industry spots it contains the MB, MCR and Wabash yard spots;
        /// of the list properties in this class, this is the only one that includes Wabash. Its
        /// order matters to PortTurnServiceArea, which appends these spots after the southbound
        /// ones.
        /// </summary>
        public Spot[] PortTurnServiceAreaNorthbound
        {
            get
            {
                return new Spot[]
                           {
                               this.PSTrack6,
                               this.MB,
                               this.PSFertilizer,
                               this.PSCustomsWHW,
                               this.PSCustomsWHE,
                               this.PSLumber,
                               this.PSCoal,
                               this.PSOil,
                               this.PSGrain,
                               this.PSCBDock1,
                               this.PSCBDock2,
                               this.PSCBDock3,
                               this.PSStationE,
                               this.PSStationW,
                               this.PSMcCollFrontenac,
                               this.WStockpens,
                               this.STEdisonPhonographE,
                               this.STEdisonPhonographW,
                               this.MCR,
                               this.STMCRInterchangeE,
                               this.STMCRInterchangeW,
                               this.CampbellMill,
                               this.STBinghamBean,
                               this.STMcManusCoal,
                               this.STStationTrackEE,
                               this.STStation,
                               this.STElginHandlesS,
                               this.STFreightShed,
                               this.Wabash,
                               this.STWInterchange,
                               this.STImperialOil,
                               this.GTeam,
                               this.WMTeam,
                               this.WMHWest,
                               this.WMHEast,
                               this.LRichardsS
                           };
            }
        }

        /// <summary>
        /// Returns 83 spots. It includes LCaboose and the CNInterchange, STWInterchange,
        /// STMCRInterchangeE/W and PPMInterchange spots. It leaves out STStationTrackEE, the five
        /// yard spots, the car shop, car shed and L Track spots, the P, W and PS numbered tracks,
        /// the M&amp;B and Beach spots, and the passing sidings. Subtract(All, AllIndustries) gives
        /// the spots in All that are not in this list.
        /// </summary>
        public Spot[] AllIndustries
        {
            get
            {
                return new Spot[]
                          {
                              this.SOLLENEXTrestle,
                              this.McManusTrestle,
                              this.Silverwoods,
                              this.LMCR1,
                              this.LMCR2,
                              this.LMCR3,
                              this.LTeam,
                              this.LFreightShed1,
                              this.LFreightShed2,
                              this.LFreightShed3,
                              this.LFreightShed4,
                              this.SamsoneFruit,
                              this.LMCRShedN,
                              this.LMCRShedS,
                              this.LMCRTeam,
                              this.LCaboose,
                              this.BurwellFurniture,
                              this.StirlingFuels,
                              this.ColborneBuilderSupply,
                              this.BurwellCoalYard,
                              this.JohnMann,
                              this.CNInterchange,
                              this.BradleyEssery,
                              this.Woollatt,
                              this.Hoffman,
                              this.Lawrason,
                              this.McClaryPigIronYard,
                              this.McClarySteelStorage,
                              this.McClaryEnameling,
                              this.McClaryLumberSheds,
                              this.McClaryFurnaceDept,
                              this.McClaryWarehouse,
                              this.McClaryPowerHouseW,
                              this.McClaryPowerHouseE,
                              this.LRM3,
                              this.LRM2S,
                              this.LRM2N,
                              this.LRM1,
                              this.LRMCrusher,
                              this.LRichardsN,
                              this.LRichardsS,
                              this.LBeattyN,
                              this.LBeattyS,
                              this.WMHReception,
                              this.WMHWest,
                              this.WMHEast,
                              this.BuchananSubStation,
                              this.BuchananCableYard,
                              this.WMTeam,
                              this.GTeam,
                              this.STWInterchange,
                              this.STImperialOil,
                              this.STElginHandlesN,
                              this.STElginHandlesS,
                              this.STFreightShed,
                              this.STStation,
                              this.SutherlandPress,
                              this.MCRHouseTrack,
                              this.STMCRInterchangeE,
                              this.STMCRInterchangeW,
                              this.CampbellMill,
                              this.STTurnvilleCoal,
                              this.STBinghamBean,
                              this.STMcManusCoal,
                              this.STEdisonPhonographE,
                              this.STEdisonPhonographW,
                              this.PPMInterchange,
                              this.PStillMfgW,
                              this.PStillMfgE,
                              this.WStockpens,
                              this.PSMcCollFrontenac,
                              this.PSStationE,
                              this.PSStationW,
                              this.PSLumber,
                              this.PSCoal,
                              this.PSOil,
                              this.PSGrain,
                              this.PSCBDock1,
                              this.PSCBDock2,
                              this.PSCBDock3,
                              this.PSCustomsWHE,
                              this.PSCustomsWHW,
                              this.PSFertilizer
                          };
            }
        }

        /// <summary>
        /// Returns three spots. Each of them is also in AllIndustries and in
        /// PortTurnServiceAreaNorthbound, so any check against this list can be made on spots drawn
        /// from either of those lists.
        /// </summary>
        public Spot[] CausesYarmouthRedLight
        {
            get
            {
                return new Spot[]
                          {
                              this.PSGrain,
                              this.PSCBDock2,
                              this.PSCustomsWHE
                          };
            }
        }

        /// <summary>
        /// Returns the entries of initialList that are not found in excludedSpots, keeping
        /// initialList's order. Unlike Add, it keeps repeats that occur within initialList. Each
        /// entry costs one scan of excludedSpots, so the work grows with the product of the two
        /// lengths. An empty initialList gives an empty array. A null initialList throws when the
        /// loop starts. A null excludedSpots throws only when initialList has at least one entry,
        /// from inside Contains.
        /// </summary>
        public Spot[] Subtract(Spot[] initialList, Spot[] excludedSpots)
        {
            // An ArrayList collects the entries that are kept, because their number is not known
            // until the scan ends.
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            // Entries are appended in scan order, so the result keeps initialList's order.
            // Example: Subtract([a, b, c, a], [b]) returns [a, c, a].
            foreach (Spot spot in initialList)
                if (!this.Contains(excludedSpots, spot)) list.Add(spot);

            // The array is sized to exactly list.Count, so the copied result has no trailing null
            // slots.
            Spot[] spotArray = new Spot[list.Count];
            list.CopyTo(spotArray);
            return spotArray;
        }

        /// <summary>
        /// Joins list1 and list2 and keeps only the first occurrence of each spot, so a spot
        /// repeated within list1 alone also appears once. Example: Add([a, b, a], [b, c]) returns
        /// [a, b, c]. Each candidate is checked against everything kept so far, so the work grows
        /// with the square of the total length. A null argument throws when its loop begins.
        /// </summary>
        public Spot[] Add(Spot[] list1, Spot[] list2)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            // Checking each candidate against the growing result, rather than against the other
            // input, is what removes repeats within each input as well as between the two inputs.
            foreach (Spot spot in list1)
                if (!this.Contains(list, spot)) list.Add(spot);
            foreach (Spot spot in list2)
                if (!this.Contains(list, spot)) list.Add(spot);

            Spot[] spotArray = new Spot[list.Count];
            list.CopyTo(spotArray);
            return spotArray;
        }

        /// <summary>
        /// Scans the array with Spot's == operator and returns at the first match. An empty array
        /// returns false. A null array throws when foreach begins.
        /// </summary>
        public bool Contains(Spot[] list, Spot target)
        {
            foreach (Spot spot in list)
                if (spot == target) return true;

            return false;
        }

        /// <summary>
        /// Performs the same test over an ArrayList, which Add needs because it checks candidates
        /// against the ArrayList it is still filling. foreach casts each element to Spot, so an
        /// element of any other type would throw InvalidCastException.
        /// </summary>
        public bool Contains(System.Collections.ArrayList list, Spot target)
        {

            foreach (Spot spot in list)
                if (spot == target) return true;

            return false;
        }

        #endregion

        #region Private variables

        /// <summary>
        /// The constructor sets this before calling AssignShipments. In this class it is read only
        /// at the last step of AssignShipments, where it decides whether CabooseTrack is replaced.
        /// </summary>
        private bool V2Compatible = false;

        #region Locations, generally industries

        /// <summary>
        /// Instance field initializers run before the constructor body, so every spot declared
        /// below already exists when AssignShipments passes spots into other spots' calls. A spot
        /// with no CreateOutgoing or CreateIncoming call in AssignShipments keeps whatever its
        /// constructor alone gives it.
        /// </summary>
        public Spot SOLLENEXTrestle = new Spot("L&PS Coal Trestle", Fill.FromA, Facing.North, 1);
        public Spot McManusTrestle = new Spot("L McManus Coal Trestle", Fill.FromA, Facing.North, 1);
        public Spot Silverwoods = new Spot("Silverwoods", Fill.FromB, Facing.North, 1);
        public Spot LMCR1 = new Spot("L MCR 1", Fill.FromB, Facing.North, 1);
        public Spot LMCR2 = new Spot("L MCR 2", Fill.FromB, Facing.North, 1);
        public Spot LMCR3 = new Spot("L MCR 3", Fill.FromB, Facing.North, 1);
        public Spot LTeam = new Spot("L Team", Fill.FromB, Facing.North, 1);
        public Spot LFreightShed1 = new Spot("L Freight Shed 1", Fill.FromB, Facing.North, 1);
        public Spot LFreightShed2 = new Spot("L Freight Shed 2", Fill.FromB, Facing.North, 1);
        public Spot LFreightShed3 = new Spot("L Freight Shed 3", Fill.FromB, Facing.South, 0);
        public Spot LFreightShed4 = new Spot("L Freight Shed 4", Fill.FromB, Facing.South, 0);
        public Spot SamsoneFruit = new Spot("Samsone Fruit", Fill.FromB, Facing.Both, 1);
        public Spot LMCRShedN = new Spot("L MCR Freight Shed N", Fill.FromB, Facing.South, 0);
        public Spot LMCRShedS = new Spot("L MCR Freight Shed S", Fill.FromB, Facing.South, 0);
        public Spot LMCRTeam = new Spot("L MCR Team", Fill.FromB, Facing.South, 0);
        public Spot LCaboose = new Spot("L Caboose", Fill.FromB, Facing.North, 1);
        /// <summary>
        /// This is one of the spots built with a fifth argument of true. The others are
        /// STMCRInterchangeE and W, PPMInterchange, PSTrack4 and 5, and M&amp;B 1 to 4.
        /// CNInterchange has no shipment calls of its own; it gets a copy of CN's shipments at the
        /// end of AssignShipments.
        /// </summary>
        public Spot CNInterchange = new Spot("CN Interchange", Fill.FromB, Facing.North, 1, true);

        /// <summary>
        /// These five share one set of constructor arguments. In AssignShipments, BurwellFurniture
        /// and ColborneBuilderSupply are given otherRailroads, and the other three are given MB
        /// alone through passing.
        /// </summary>
        public Spot BurwellFurniture = new Spot("Burwell Furniture", Fill.FromA, Facing.Both, 0);
        public Spot StirlingFuels = new Spot("Stirling Fuels", Fill.FromA, Facing.Both, 0);
        public Spot BurwellCoalYard = new Spot("Burwell Coal Yard", Fill.FromA, Facing.Both, 0);
        public Spot ColborneBuilderSupply = new Spot("Colborne Builder Supply", Fill.FromA, Facing.Both, 0);
        public Spot JohnMann = new Spot("John Mann", Fill.FromA, Facing.Both, 0);

        /// <summary>
        /// MOWTrack, CabooseTrack, the car shop spots and the car shed spots get no shipment calls
        /// in AssignShipments; they are used only in the list properties.
        /// </summary>
        public Spot MOWTrack = new Spot("MOW Track", Fill.FromA, Facing.North, 0);
        /// <summary>
        /// When V2Compatible is true, this field is reassigned at the end of AssignShipments. The
        /// spot created here is named "L Caboose S"; the replacement is named "L Caboose", the same
        /// name LCaboose uses.
        /// </summary>
        public Spot CabooseTrack = new Spot("L Caboose S", Fill.FromA, Facing.North, 0);
        public Spot Carshop2 = new Spot("Carshop 2", Fill.FromA, Facing.Both, 0);
        public Spot Carshop3 = new Spot("Carshop 3", Fill.FromA, Facing.Both, 0);
        public Spot Carshop4 = new Spot("Carshop 4", Fill.FromA, Facing.Both, 0);
        public Spot Carshop5 = new Spot("Carshop 5", Fill.FromB, Facing.Both, 0);
        public Spot CarShedE = new Spot("CarShed E", Fill.FromB, Facing.North, 1);
        public Spot CarShedW = new Spot("CarShed W", Fill.FromB, Facing.North, 1);

        /// <summary>
        /// The eight L Track spots get no shipment calls. Of them, only LTrack4 and LTrack4N are in
        /// PortTurnServiceAreaSouthbound.
        /// </summary>
        public Spot LTrack1 = new Spot("L Track 1", Fill.FromA, Facing.South, 131);
        public Spot LTrack2 = new Spot("L Track 2", Fill.FromB, Facing.South, 0);
        public Spot LTrack3 = new Spot("L Track 3", Fill.FromA, Facing.South, 131);
        public Spot LTrack4 = new Spot("L Track 4", Fill.FromA, Facing.South, 131);

        public Spot LTrack1N = new Spot("L Track 1N", Fill.FromB, Facing.South, 131);
        public Spot LTrack2N = new Spot("L Track 2N", Fill.FromA, Facing.South, 0);
        public Spot LTrack3N = new Spot("L Track 3N", Fill.FromB, Facing.South, 131);
        public Spot LTrack4N = new Spot("L Track 4N", Fill.FromB, Facing.South, 131);

        /// <summary>
        /// Lawrason through Hoffman, in this field order, are exactly the contents of
        /// LondonIndustryTracks.
        /// </summary>
        public Spot Lawrason = new Spot("Lawrason", Fill.FromA, Facing.North, 1);
        public Spot McClaryPigIronYard = new Spot("McClary Pig Iron Yard", Fill.FromA, Facing.North, 1);
        public Spot McClarySteelStorage = new Spot("McClary Steel Storage", Fill.FromA, Facing.Both, 0);
        public Spot McClaryEnameling = new Spot("McClary Enameling", Fill.FromA, Facing.Both, 0);
        public Spot McClaryLumberSheds = new Spot("McClary Lumber Sheds", Fill.FromA, Facing.North, 1);
        public Spot McClaryFurnaceDept = new Spot("McClary Furnace Dept", Fill.FromA, Facing.North, 1);
        public Spot McClaryWarehouse = new Spot("McClary Warehouse", Fill.FromA, Facing.North, 1);
        /// <summary>
        /// This power-house pair splits its calls: W gets only CreateIncoming and E gets only
        /// CreateOutgoing, both with MB as the only listed spot. WMHWest and WMHEast are split the
        /// same way.
        /// </summary>
        public Spot McClaryPowerHouseW = new Spot("McClary Power House W", Fill.FromB, Facing.Both, 1);
        public Spot McClaryPowerHouseE = new Spot("McClary Power House E", Fill.FromB, Facing.North, 1);
        public Spot LRM3 = new Spot("LRM 3", Fill.FromA, Facing.North, 1);
        public Spot LRM2S = new Spot("LRM 2S", Fill.FromA, Facing.South, 0);
        public Spot LRM2N = new Spot("LRM 2N", Fill.FromA, Facing.South, 0);
        public Spot LRM1 = new Spot("LRM 1", Fill.FromB, Facing.Both, 0);
        public Spot LRMCrusher = new Spot("LRM Crusher", Fill.FromA, Facing.Both, 0);
        public Spot BradleyEssery = new Spot("Bradley & Essery", Fill.FromA, Facing.North, 1);
        public Spot Woollatt = new Spot("Woollatt", Fill.FromA, Facing.North, 1);
        public Spot Hoffman = new Spot("Hoffman", Fill.FromB, Facing.North, 1);

        /// <summary>
        /// The Richards Wilcox pair is divided between the port-turn lists: the N spot is in the
        /// southbound list and the S spot in the northbound list. The two spots are also given
        /// different string lists in AssignShipments.
        /// </summary>
        public Spot LRichardsN = new Spot("L Richards Wilcox N", Fill.FromA, Facing.North, 1);
        public Spot LRichardsS = new Spot("L Richards Wilcox S", Fill.FromB, Facing.Both, 0);
        public Spot LBeattyN = new Spot("L Beatty N", Fill.FromB, Facing.North, 1);
        public Spot LBeattyS = new Spot("L Beatty S", Fill.FromB, Facing.North, 1);
        /// <summary>
        /// WMHReception gets no shipment calls; only WMHWest and WMHEast do.
        /// </summary>
        public Spot WMHReception = new Spot("WMH Reception", Fill.FromB, Facing.Both, 1);
        public Spot WMHWest = new Spot("WMH W", Fill.FromB, Facing.Both, 1);
        public Spot WMHEast = new Spot("WMH E", Fill.FromA, Facing.Both, 0);
        public Spot BuchananSubStation = new Spot("Buchanan Sub Station", Fill.FromB, Facing.North, 1);
        public Spot BuchananCableYard = new Spot("Buchanan Cable Yard", Fill.FromA, Facing.North, 1);
        public Spot WMTeam = new Spot("WM Team", Fill.FromA, Facing.Both, 0);
        public Spot GTeam = new Spot("G Team", Fill.FromA, Facing.Both, 0);
        /// <summary>
        /// STWInterchange has no shipment calls of its own. It receives a copy of Wabash's
        /// shipments near the end of AssignShipments.
        /// </summary>
        public Spot STWInterchange = new Spot("ST W Interchange", Fill.FromA, Facing.Both, 1);
        public Spot STImperialOil = new Spot("ST Imperial Oil", Fill.FromB, Facing.Both, 0);
        public Spot STElginHandlesN = new Spot("ST Elgin Handles N", Fill.FromB, Facing.North, 0);
        public Spot STElginHandlesS = new Spot("ST Elgin Handles S", Fill.FromB, Facing.Both, 1);
        public Spot STFreightShed = new Spot("ST Freight Shed", Fill.FromA, Facing.Both, 0);
        public Spot STStation = new Spot("ST Station", Fill.FromB, Facing.Both, 1);
        public Spot STStationTrackEE = new Spot("ST Station Track EE", Fill.FromB, Facing.South, 0);
        public Spot SutherlandPress = new Spot("Sutherland Press", Fill.FromB, Facing.North, 0);
        public Spot MCRHouseTrack = new Spot("MCR House Track", Fill.FromA, Facing.Both, 0);
        /// <summary>
        /// Of this pair, only the W spot receives MCR's shipments at the end of AssignShipments.
        /// The E spot is given nothing in that method.
        /// </summary>
        public Spot STMCRInterchangeE = new Spot("ST MCR Interchange E", Fill.FromA, Facing.Both, 0, true);
        public Spot STMCRInterchangeW = new Spot("ST MCR Interchange W", Fill.FromB, Facing.Both, 1, true);
        public Spot CampbellMill = new Spot("Campbell Mill", Fill.FromB, Facing.Both, 0);
        public Spot STTurnvilleCoal = new Spot("ST Turnville Coal", Fill.FromA, Facing.North, 1);
        public Spot STBinghamBean = new Spot("ST Bingham Bean", Fill.FromB, Facing.Both, 0);
        public Spot STMcManusCoal = new Spot("ST McManus Coal", Fill.FromA, Facing.Both, 0);
        public Spot STEdisonPhonographE = new Spot("ST Edison Phonograph E", Fill.FromA, Facing.Both, 0);
        public Spot STEdisonPhonographW = new Spot("ST Edison Phonograph W", Fill.FromA, Facing.Both, 0);

        /// <summary>
        /// This spot has no shipment calls of its own; it receives a copy of PM's shipments at the
        /// end of AssignShipments.
        /// </summary>
        public Spot PPMInterchange = new Spot("P PM Interchange", Fill.FromB, Facing.North, 1, true);
        public Spot PStillMfgW = new Spot("P Still Mfg W", Fill.FromA, Facing.North, 1);
        public Spot PStillMfgE = new Spot("P Still Mfg E", Fill.FromA, Facing.North, 1);
        public Spot PTrack1 = new Spot("P Track 1", Fill.FromA, Facing.South, 1);
        public Spot PTrack2 = new Spot("P Track 2", Fill.FromA, Facing.South, 1);
        public Spot PTrack3 = new Spot("P Track 3", Fill.FromB, Facing.South, 1);
        public Spot PTrack4 = new Spot("P Track 4", Fill.FromA, Facing.South, 1);
        public Spot WTrack1 = new Spot("W Track 1", Fill.FromB, Facing.Both, 0);
        public Spot WTrack2 = new Spot("W Track 2", Fill.FromB, Facing.Both, 0);
        public Spot WStockpens = new Spot("W Stockpens", Fill.FromB, Facing.Both, 0);
        public Spot PSMcCollFrontenac = new Spot("PS McColl Frontenac", Fill.FromA, Facing.Both, 0);
        public Spot PSStationE = new Spot("PS Station E", Fill.FromA, Facing.Both, 0);
        public Spot PSStationW = new Spot("PS Station W", Fill.FromA, Facing.Both, 0);
        public Spot PSLumber = new Spot("PS Lumber", Fill.FromB, Facing.Both, 0);
        public Spot PSCoal = new Spot("PS Coal", Fill.FromB, Facing.Both, 0);
        public Spot PSOil = new Spot("PS Oil", Fill.FromB, Facing.Both, 0);
        public Spot PSGrain = new Spot("PS Grain Elevator", Fill.FromA, Facing.Both, 1);
        public Spot PSCBDock1 = new Spot("PS C&B Dock 1", Fill.FromB, Facing.Both, 0);
        public Spot PSCBDock2 = new Spot("PS C&B Dock 2", Fill.FromB, Facing.Both, 0);
        public Spot PSCBDock3 = new Spot("PS C&B Dock 3", Fill.FromB, Facing.Both, 0);
        public Spot PSCustomsWHE = new Spot("PS Customs WH E", Fill.FromA, Facing.Both, 0);
        public Spot PSCustomsWHW = new Spot("PS Customs WH W", Fill.FromB, Facing.Both, 0);
        public Spot PSFertilizer = new Spot("PS Fertilizer", Fill.FromB, Facing.North, 0);
        /// <summary>
        /// PSTrack4 receives a copy of MB's shipments at the end of AssignShipments. PSTrack5 has
        /// the same constructor arguments but gets nothing in that method.
        /// </summary>
        public Spot PSTrack4 = new Spot("PS Track 4", Fill.FromB, Facing.Both, 0, true);
        public Spot PSTrack5 = new Spot("PS Track 5", Fill.FromB, Facing.Both, 0, true);
        public Spot PSTrack6 = new Spot("PS Track 6", Fill.FromB, Facing.Both, 0);
        public Spot PSTrack9 = new Spot("PS Track 9", Fill.FromA, Facing.Both, 0);
        /// <summary>
        /// The four M&amp;B spots get no shipment calls and appear only in All and SouthOfBarwick.
        /// </summary>
        public Spot MB1 = new Spot("M&B 1", Fill.FromB, Facing.Both, 0, true);
        public Spot MB2 = new Spot("M&B 2", Fill.FromB, Facing.Both, 0, true);
        public Spot MB3 = new Spot("M&B 3", Fill.FromB, Facing.Both, 0, true);
        public Spot MB4 = new Spot("M&B 4", Fill.FromB, Facing.Both, 0, true);
        public Spot BeachN = new Spot("Beach N", Fill.FromB, Facing.Both, 1);
        public Spot BeachS = new Spot("Beach S", Fill.FromA, Facing.Both, 0);

        #endregion

        #region Yard tracks, not really industries

        /// <summary>
        /// The yard spots use shorter Spot constructor overloads that take no Fill or number.
        /// Wabash, PM, CN and MCR each get a CreateOutgoing call with CarList.AllCarTypes, and
        /// those shipments are then copied onto the interchange spots.
        /// </summary>
        public Spot Wabash = new Spot("Wabash", Facing.Both, true);
        public Spot PM = new Spot("PM", true);
        public Spot CN = new Spot("CN", true);
        public Spot MCR = new Spot("MCR", true);
        /// <summary>
        /// MB is the only entry of the passing array in AssignShipments, so every call made with
        /// passing lists MB alone. MB itself gets no CreateOutgoing call.
        /// </summary>
        public Spot MB = new Spot("MB", Facing.Both, true);

        #endregion

        #region Passing sidings

        /// <summary>
        /// None of the passing-siding pairs gets shipment calls. The Westminster, Glanworth and
        /// Yarmouth pairs are in NorthOfMillCreek, the Whites pair is in SouthOfBarwick, and all
        /// four pairs are in All.
        /// </summary>
        public Spot WestminsterSiding = new Spot("Westminster Siding", Fill.FromB, Facing.South, 0);
        public Spot WestminsterMain = new Spot("Westminster Main", Fill.FromB, Facing.South, 1);
        public Spot GlanworthSiding = new Spot("Glanworth Siding", Fill.FromB, Facing.South, 0);
        public Spot GlanworthMain = new Spot("Glanworth Main", Fill.FromB, Facing.South, 0);

        public Spot YarmouthSiding = new Spot("Yarmouth Siding", Fill.FromA, Facing.South, 0);
        public Spot YarmouthMain = new Spot("Yarmouth Main", Fill.FromA, Facing.South, 0);
        public Spot WhitesSiding = new Spot("Whites Siding", Fill.FromB, Facing.South, 0);
        public Spot WhitesMain = new Spot("Whites Main", Fill.FromB, Facing.South, 0);

        #endregion

        #endregion

        /// <summary>
        /// V2Compatible has to be stored before AssignShipments runs, because that method reads it
        /// as its last step.
        /// </summary>
        public SOLLENEXSidings(bool v2Compatible)
        {
            this.V2Compatible = v2Compatible;
            this.AssignShipments();
        }

        /// <summary>
        /// Sets up shipments spot by spot. CreateOutgoing is passed a Spot array and a string
        /// array. CreateIncoming is passed either the same kind of pair or nothing. For the
        /// railroad spots, CarList.AllCarTypes fills the string position. Some Spot arrays mix the
        /// railroad yard spots with industry spots, so industries are named in other industries'
        /// calls. The railroad spots get their calls last, and only after that are their shipments
        /// copied onto the interchange spots.
        /// </summary>
        private void AssignShipments()
        {
            // CN is listed three times and MCR twice among the 7 entries. These repeats are passed
            // to each call exactly as written, so removing one changes the array every
            // otherRailroads user receives.
            Spot[] otherRailroads = { this.CN, this.CN, this.CN, this.MCR, this.MCR, this.PM, this.Wabash };
            // A one-element array holding MB. It is mostly paired with "HM COAL" and "HM MT"
            // string lists, and also with "TM" for StirlingFuels.
            Spot[] passing = { this.MB };

            this.SOLLENEXTrestle.CreateOutgoing(passing, new[] { "HM MT" });
            this.SOLLENEXTrestle.CreateIncoming(passing, new[] { "HM COAL" });
            this.McManusTrestle.CreateOutgoing(passing, new[] { "HM MT" });
            this.McManusTrestle.CreateIncoming(passing, new[] { "HM COAL" });
            this.Silverwoods.CreateOutgoing(otherRailroads, new[] { "XM", "RS" });
            // The no-argument CreateIncoming overload is used wherever a spot is given no incoming
            // arrays. What it sets up is decided inside Spot.
            this.Silverwoods.CreateIncoming();
            this.LMCR1.CreateOutgoing(otherRailroads, new[] { "XM", "RS" });
            this.LMCR1.CreateIncoming();
            // LMCR2 and LMCR3 get a one-element array holding MCR instead of otherRailroads. The
            // repeated "XM" entries are passed through as written.
            this.LMCR2.CreateOutgoing(new[] { this.MCR }, new[] { "XM", "XM", "FM" });
            this.LMCR2.CreateIncoming();
            this.LMCR3.CreateOutgoing(new[] { this.MCR }, new[] { "HM MT" });
            this.LMCR3.CreateIncoming(new[] { this.MCR }, new[] { "HM COAL" });
            // Besides the four railroad spots, this array names five industry spots:
            // STFreightShed, PSStationE, PSCustomsWHE, WMTeam and GTeam. It is used by the L
            // freight sheds and the L MCR sheds and team track. LTeam comes right after this
            // declaration but uses otherRailroads.
            Spot[] wabashCnPmMcrL = { this.CN, this.MCR, this.PM, this.Wabash, this.STFreightShed, this.PSStationE, this.PSCustomsWHE, this.WMTeam, this.GTeam };
            this.LTeam.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "SM", "FM" });
            this.LTeam.CreateIncoming();

            // The four freight sheds share wabashCnPmMcrL and differ only in their string lists;
            // shed 2 adds "RS".
            this.LFreightShed1.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "FM" });
            this.LFreightShed1.CreateIncoming();
            this.LFreightShed2.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "RS", "FM" });
            this.LFreightShed2.CreateIncoming();
            this.LFreightShed3.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "FM" });
            this.LFreightShed3.CreateIncoming();
            this.LFreightShed4.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "FM" });
            this.LFreightShed4.CreateIncoming();
            this.SamsoneFruit.CreateOutgoing(otherRailroads, new[] { "RS FRUIT" });
            this.SamsoneFruit.CreateIncoming(otherRailroads, new[] { "RS FRUIT" });
            this.LMCRShedN.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "FM" });
            this.LMCRShedN.CreateIncoming();
            this.LMCRShedS.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "FM" });
            this.LMCRShedS.CreateIncoming();
            this.LMCRTeam.CreateOutgoing(wabashCnPmMcrL, new[] { "XM", "XM", "GB", "FM" });
            this.LMCRTeam.CreateIncoming();

            // Spots that both ship and receive use separate string arrays for each direction, so
            // their outgoing and incoming lists can differ, as they do here.
            this.BurwellFurniture.CreateOutgoing(otherRailroads, new[] { "FM CRATES", "FM MT", "XM", "XM" });
            this.BurwellFurniture.CreateIncoming(otherRailroads, new[] { "FM MT", "FM LUMBER", "XM", "XM" });
            this.StirlingFuels.CreateOutgoing(passing, new[] { "TM" });
            this.StirlingFuels.CreateIncoming();
            this.BurwellCoalYard.CreateOutgoing(passing, new[] { "HM MT" });
            this.BurwellCoalYard.CreateIncoming(passing, new[] { "HM COAL" });
            this.ColborneBuilderSupply.CreateOutgoing(otherRailroads, new[] { "FM MT", "XM", "XM" });
            this.ColborneBuilderSupply.CreateIncoming(otherRailroads, new[] { "FM LUMBER", "XM", "XM" });
            this.JohnMann.CreateOutgoing(passing, new[] { "HM MT" });
            this.JohnMann.CreateIncoming(passing, new[] { "HM COAL" });

            this.Lawrason.CreateOutgoing(otherRailroads, new[] { "XM", "TM" });
            this.Lawrason.CreateIncoming();
            this.McClaryPigIronYard.CreateOutgoing(otherRailroads, new[] { "FM MT", "GB", "GA" });
            this.McClaryPigIronYard.CreateIncoming(otherRailroads, new[] { "FM CRATES", "FM SCRAP", "FM PIGIRON", "GB", "GA" });
            this.McClarySteelStorage.CreateOutgoing(otherRailroads, new[] { "FM CRATES", "GB" });
            this.McClarySteelStorage.CreateIncoming(otherRailroads, new[] { "FM CRATES", "FM IBEAMS", "GB" });
            this.McClaryEnameling.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.McClaryEnameling.CreateIncoming();
            this.McClaryLumberSheds.CreateOutgoing(otherRailroads, new[] { "FM MT", "XM" });
            this.McClaryLumberSheds.CreateIncoming(otherRailroads, new[] { "FM LUMBER", "XM" });
            this.McClaryFurnaceDept.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.McClaryFurnaceDept.CreateIncoming();
            this.McClaryWarehouse.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.McClaryWarehouse.CreateIncoming();
            // The power-house spots each get only one direction; see the field declarations for
            // how the pair is split.
            this.McClaryPowerHouseW.CreateIncoming(passing, new[] { "HM COAL" });
            this.McClaryPowerHouseE.CreateOutgoing(passing, new[] { "HM MT" });
            this.LRM3.CreateOutgoing(otherRailroads, new[] { "XM", "FM", "GB" });
            this.LRM3.CreateIncoming();
            this.LRM2S.CreateOutgoing(otherRailroads, new[] { "FM", "XM", "XM", "GB" });
            this.LRM2S.CreateIncoming(otherRailroads, new[] { "FM MT", "XM", "XM", "GB MT" });
            this.LRM2N.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "GB", "GA" });
            this.LRM2N.CreateIncoming(otherRailroads, new[] { "FM MT", "XM", "GB MT" });
            this.LRM1.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.LRM1.CreateIncoming();
            this.LRMCrusher.CreateOutgoing(passing, new[] { "HM MT", "GB" });
            this.LRMCrusher.CreateIncoming(passing, new[] { "HM COAL", "GB" });
            this.BradleyEssery.CreateOutgoing(passing, new[] { "HM MT" });
            this.BradleyEssery.CreateIncoming(passing, new[] { "HM COAL" });
            this.Woollatt.CreateOutgoing(otherRailroads, new[] { "HM MT", "FM MT", "XM" });
            this.Woollatt.CreateIncoming(otherRailroads, new[] { "HM COAL", "FM LUMBER", "XM" });
            this.Hoffman.CreateOutgoing(passing, new[] { "HM MT" });
            this.Hoffman.CreateIncoming(passing, new[] { "HM COAL" });

            this.LRichardsN.CreateOutgoing(passing, new[] { "HM MT" });
            this.LRichardsN.CreateIncoming(passing, new[] { "HM COAL" });
            // LRichardsS, like the Beatty spots below, has a longer incoming list than outgoing
            // list. Its incoming call comes first, while the Beatty spots make their outgoing call
            // first.
            this.LRichardsS.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES", "FM LUMBER", "FM IBEAMS" });
            this.LRichardsS.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES" });
            this.LBeattyN.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES" });
            this.LBeattyN.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES", "FM LUMBER", "FM IBEAMS" });
            this.LBeattyS.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES" });
            this.LBeattyS.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM MT", "FM CRATES", "FM LUMBER", "FM IBEAMS" });
            // WMHWest only gets CreateIncoming and WMHEast only CreateOutgoing, matching the split
            // of the McClary power-house pair.
            this.WMHWest.CreateIncoming(passing, new[] { "HM COAL" });
            this.WMHEast.CreateOutgoing(passing, new[] { "HM MT" });
            this.BuchananSubStation.CreateIncoming(passing, new[] { "HM COAL", "XM" });
            this.BuchananSubStation.CreateOutgoing(passing, new[] { "HM MT", "XM" });
            this.BuchananCableYard.CreateIncoming(otherRailroads, new[] { "FM CABLE", "FM CRATES", "FM LUMBER", "XM", "XM" });
            this.BuchananCableYard.CreateOutgoing(otherRailroads, new[] { "FM MT", "XM", "XM" });
            this.WMTeam.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM LOGS", "FM LUMBER", "FM TRACTORS", "FM CRATES" });
            this.WMTeam.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM MT" });
            this.GTeam.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM LOGS", "FM LUMBER", "FM TRACTORS", "FM CRATES" });
            this.GTeam.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM MT" });
            // STImperialOil is also named in the Spot arrays of PSMcCollFrontenac and PSOil, so it
            // is both given its own calls and listed in theirs.
            this.STImperialOil.CreateOutgoing(otherRailroads, new[] { "TM" });
            this.STImperialOil.CreateIncoming();

            this.STElginHandlesS.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "FM MT" });
            this.STElginHandlesS.CreateIncoming(otherRailroads, new[] { "XM", "XM", "FM LUMBER" });
            this.STElginHandlesN.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.STElginHandlesN.CreateIncoming(otherRailroads, new[] { "XM", "FM LOGS" });
            // Holds the same entries as wabashCnPmMcrL except STFreightShed, which is the spot
            // this array is passed for.
            Spot[] mcrcnpm = { this.CN, this.MCR, this.PM, this.Wabash, this.PSStationE, this.PSCustomsWHE, this.WMTeam, this.GTeam };
            this.STFreightShed.CreateOutgoing(mcrcnpm, new[] { "XM", "XM", "XM", "FM" });
            this.STFreightShed.CreateIncoming();
            // Used only by STStation. It keeps the four railroad spots but swaps the industry
            // entries for PSStationW and the three C&B dock spots.
            Spot[] mcrcnpm2 = { this.CN, this.MCR, this.PM, this.Wabash, this.PSStationW, this.PSCBDock1, this.PSCBDock2, this.PSCBDock3 };
            this.STStation.CreateOutgoing(mcrcnpm2, new[] { "XM" });
            this.STStation.CreateIncoming();
            this.SutherlandPress.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.SutherlandPress.CreateIncoming();
            this.CampbellMill.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.CampbellMill.CreateIncoming();
            this.STTurnvilleCoal.CreateIncoming(passing, new[] { "HM COAL" });
            this.STTurnvilleCoal.CreateOutgoing(passing, new[] { "HM MT" });
            this.STBinghamBean.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.STBinghamBean.CreateIncoming();
            this.STMcManusCoal.CreateIncoming(passing, new[] { "HM COAL" });
            this.STMcManusCoal.CreateOutgoing(passing, new[] { "HM MT" });
            this.STEdisonPhonographE.CreateIncoming(passing, new[] { "HM COAL" });
            this.STEdisonPhonographE.CreateOutgoing(passing, new[] { "HM MT" });
            this.STEdisonPhonographW.CreateIncoming(otherRailroads, new[] { "XM", "XM", "FM LUMBER" });
            this.STEdisonPhonographW.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "FM MT" });
            this.PStillMfgW.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM" });
            this.PStillMfgW.CreateIncoming(otherRailroads, new[] { "XM", "XM", "XM", "FM LOGS" });
            this.PStillMfgE.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.PStillMfgE.CreateIncoming();
            this.WStockpens.CreateOutgoing(otherRailroads, new[] { "SM" });
            this.WStockpens.CreateIncoming();
            this.WTrack1.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "FM" });
            this.WTrack1.CreateIncoming();
            // PSMcCollFrontenac and PSOil list the four railroad spots followed by STImperialOil,
            // each spot once, with "TM" as the only string.
            this.PSMcCollFrontenac.CreateOutgoing(new[] { this.MCR, this.CN, this.Wabash, this.PM, this.STImperialOil }, new[] { "TM" });
            this.PSMcCollFrontenac.CreateIncoming();
            // The PS station and C&B dock spots list an L freight shed or LTeam after the
            // railroads, and the L sheds in turn list PS spots. Example: PSStationE lists
            // LFreightShed1, and LFreightShed1's wabashCnPmMcrL includes PSStationE.
            this.PSStationW.CreateOutgoing(new[] { this.CN, this.MCR, this.PM, this.Wabash, this.LFreightShed1 }, new[] { "XM", "XM", "XM", "FM" });
            this.PSStationW.CreateIncoming();
            this.PSStationE.CreateOutgoing(new[] { this.CN, this.MCR, this.PM, this.Wabash, this.LFreightShed1 }, new[] { "XM", "XM", "XM", "FM" });
            this.PSStationE.CreateIncoming();
            this.PSLumber.CreateOutgoing(otherRailroads, new[] { "XM", "FM MT" });
            this.PSLumber.CreateIncoming(otherRailroads, new[] { "XM", "FM LUMBER" });
            this.PSCoal.CreateOutgoing(passing, new[] { "HM MT" });
            this.PSCoal.CreateIncoming(passing, new[] { "HM COAL" });
            this.PSOil.CreateOutgoing(new[] { this.MCR, this.CN, this.Wabash, this.PM, this.STImperialOil }, new[] { "TM" });
            this.PSOil.CreateIncoming();
            this.PSGrain.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.PSGrain.CreateIncoming();
            // Dock 1 lists LFreightShed2, dock 2 lists LTeam and dock 3 lists LFreightShed1. All
            // three docks are in mcrcnpm2, which STStation uses.
            this.PSCBDock1.CreateOutgoing(new[] { this.CN, this.MCR, this.PM, this.Wabash, this.LFreightShed2 }, new[] { "XM", "XM", "XM", "FM" });
            this.PSCBDock1.CreateIncoming();
            this.PSCBDock2.CreateOutgoing(new[] { this.CN, this.MCR, this.PM, this.Wabash, this.LTeam }, new[] { "XM", "XM", "XM", "FM" });
            this.PSCBDock2.CreateIncoming();
            this.PSCBDock3.CreateOutgoing(new[] { this.CN, this.MCR, this.PM, this.Wabash, this.LFreightShed1 }, new[] { "XM", "XM", "XM", "FM" });
            this.PSCBDock3.CreateIncoming();
            this.PSCustomsWHE.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM" });
            this.PSCustomsWHE.CreateIncoming();
            this.PSCustomsWHW.CreateOutgoing(otherRailroads, new[] { "XM", "XM", "XM", "FM" });
            this.PSCustomsWHW.CreateIncoming();
            this.PSFertilizer.CreateOutgoing(otherRailroads, new[] { "XM" });
            this.PSFertilizer.CreateIncoming();

            // The four railroad yard spots are given every entry of CarList.AllCarTypes. No spot
            // lists itself. PM and MCR list only CN and Wabash, while Wabash and CN each list the
            // other three.
            this.Wabash.CreateOutgoing(new[] { this.MCR, this.PM, this.CN }, CarList.AllCarTypes);
            this.PM.CreateOutgoing(new[] { this.CN, this.Wabash }, CarList.AllCarTypes);
            this.CN.CreateOutgoing(new[] { this.MCR, this.PM, this.Wabash }, CarList.AllCarTypes);
            this.MCR.CreateOutgoing(new[] { this.CN, this.Wabash }, CarList.AllCarTypes);
            // Add interchange shipment pointers
            this.CNInterchange.Shipments.AddRange(this.CN.Shipments);
            // These copies run after the four railroad CreateOutgoing calls, so each interchange
            // spot receives what its railroad spot's Shipments holds at this point. Moving these
            // lines earlier would copy each Shipments list before those calls run.
            this.STWInterchange.Shipments.AddRange(this.Wabash.Shipments);
            this.PPMInterchange.Shipments.AddRange(this.PM.Shipments);
            // Of the MCR interchange pair, only the W spot receives MCR's shipments here.
            this.STMCRInterchangeW.Shipments.AddRange(this.MCR.Shipments);
            // MB gets no CreateOutgoing call in this method, so PSTrack4 receives only what MB's
            // Shipments holds after MB was constructed.
            this.PSTrack4.Shipments.AddRange(this.MB.Shipments);
            // This runs after every shipment call. The replacement CabooseTrack gets no calls from
            // this method, the same as the spot it replaces. List properties read after
            // construction, such as All, return the replacement.
            if (this.V2Compatible) this.CabooseTrack = new Spot("L Caboose", Fill.FromA, Facing.North, 1);
        }

        #region Data files
        /// <summary>
        /// Passed to MSTSPath.TITFilePath to locate the route file when FormMain.IsReleased is
        /// false.
        /// </summary>
        static string Route = "SOLLENEX";
        /// <summary>
        /// These are static, so one route file and one index serve every SOLLENEXSidings instance. They
        /// are loaded on the first call to any of the three lookup methods.
        /// </summary>
        static OBNOREX.TITFile TITFile = null;
        /// <summary>
        /// Maps each SidingName to its SidingItem, but only for items whose SidingTrItemData.Flags
        /// is 0. Init fills it immediately after TITFile is loaded.
        /// </summary>
        static System.Collections.Hashtable SidingIndex = null;

        /// <summary>
        /// Loads the track-item file and builds the name index. When FormMain.IsReleased is true,
        /// it reads the fixed file name "LPSV3.TIT"; otherwise it asks MSTSPath for Route's path.
        /// TITFile is assigned before the index is built, so if indexing throws, later calls see a
        /// non-null TITFile and do not run Init again.
        /// </summary>
        static void Init()
        {
            if(FormMain.IsReleased)
                TITFile = new TITFile("LPSV3.TIT");
            else
                TITFile = new TITFile(MSTSPath.TITFilePath(Route));
            SidingIndex = new System.Collections.Hashtable();
            // Null entries and entries with non-zero Flags are left out. Hashtable.Add throws
            // ArgumentException on a key that is already present, so two zero-flag items with the
            // same SidingName make Init fail.
            foreach (SidingItem si in TITFile.TrItemTable)
                if (si != null && si.SidingTrItemData.Flags == 0)
                    SidingIndex.Add(si.SidingName, si);

        }
        /// <summary>
        /// Returns the indexed SidingItem for a name, loading the file on first use. The match is
        /// exact and case-sensitive, as with the default Hashtable comparer on strings. Only
        /// zero-flag items can be found this way.
        /// </summary>
        public static SidingItem GetSidingItem(string name)
        {
            if (TITFile == null) Init();
            // The Hashtable indexer returns null for a missing key instead of throwing, which the
            // null check below relies on. A null name makes the indexer throw
            // ArgumentNullException instead.
            SidingItem si = (SidingItem)SidingIndex[name];
            if (si == null)
            {
                // The message names the missing siding. The thrown type is the base Exception, so
                // a caller catching only a narrower exception type will not catch it.
                throw new Exception("Siding " + name + " not present in route.");
            }
            else
            {
                return si;
            }
        }
        /// <summary>
        /// Reads the raw TrItemTable by position rather than SidingIndex. It can therefore return
        /// items with non-zero Flags, or null entries, that the name lookup never indexes.
        /// </summary>
        public static SidingItem GetSidingItem(int i)
        {
            if (TITFile == null) Init();
            // The cast passes a null entry through as null. An index outside the table throws from
            // the table's own indexer.
            return (SidingItem)TITFile.TrItemTable[i];
        }
        /// <summary>
        /// This is an instance method, but it reads the static index that every instance shares. It
        /// returns only the names of zero-flag items. Hashtable key order is unspecified, so a
        /// caller that needs a stable order has to sort the result.
        /// </summary>
        public string[] GetSidingNames()
        {
            if (TITFile == null) Init();
            // The array is sized from the index's Count and filled from position 0, so every slot
            // receives a key.
            string[] s = new string[SidingIndex.Count];
            SidingIndex.Keys.CopyTo(s, 0);
            return s;
        }
        #endregion
    }
}
