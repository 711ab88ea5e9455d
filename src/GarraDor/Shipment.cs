namespace GarraDor
{
    /// <summary>
    /// A car of a class leaving a spot for a destination.
    /// </summary>
    public class Shipment
    {
        public string CarClass;
        public Spot Destination;

        public Shipment(string carClass, Spot destination)
        {
            CarClass = carClass;
            Destination = destination;
        }
    }
}
