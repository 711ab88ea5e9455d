namespace OBNOREX
{
    /// <summary>
    /// A car in a static consist. (similar to MSTS Trainset, but not a wagon)
    /// </summary>
    public class ConsistTrainset
    {
        public bool IsEngine;
        public string Folder;
        public string File;
        /// <summary>
        /// Stores folder, file and engine flag as given, without checking them.
        /// </summary>
        public ConsistTrainset(string folder, string file, bool isEngine)
        {
            Folder = folder;
            File = file;
            IsEngine = isEngine;
        }
    }
}
