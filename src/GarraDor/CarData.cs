using OBNOREX;

namespace GarraDor
{
    /// <summary>
    /// Union of MSTS Trainset data and additional data needed for LCB interactions.
    /// </summary>
    public class CarData
    {
        public Trainset Trainset;
        public CarID CarID;
        public float Length
        {
            get
            {
                return (float)Trainset.WagFile.Length;
            }
        }
        /// <summary>
        /// Cars with no entry in the ID file get an empty CarID, which matches no class.
        /// </summary>
        public CarData(string trainsetFolderName, string trainsetFileName)
        {
            Trainset = new Trainset(trainsetFolderName, trainsetFileName, true);
            CarID = CarIDs.Get(trainsetFolderName, trainsetFileName);
        }

        /// <summary>
        /// Every road other than SOLLENEX qualifies, including HPRL, CWM and an empty road.
        /// </summary>
        public bool IsOKForInterchange()
        {
            return CarID.RR != "SOLLENEX";
        }

        public static bool IsOpenCar(string aarClass)
        {
            switch (aarClass)
            {
                case "FM":
                case "HM":
                case "GB":
                case "GA":
                    return true;
            }
            return false;
        }
    }
}
