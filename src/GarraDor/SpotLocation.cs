namespace GarraDor
{
    /// <summary>
    /// A place on the route: the tile and the X and Z within it.
    /// </summary>
    public class SpotLocation
    {
        public int TileX;
        public int TileZ;
        public float X;
        public float Z;
    }
}
