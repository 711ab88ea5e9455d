namespace GarraDor
{
    /// <summary>
    /// A car to move from its source to its destination. ID is set when the car is placed: A is
    /// the static consist and B the car's place in it.
    /// </summary>
    public class Waybill
    {
        public CarData Car;
        public Spot Source;
        public Spot Destination;
        public WaybillID ID = new WaybillID();

        public Waybill(CarData car, Spot source, Spot destination)
        {
            Car = car;
            Source = source;
            Destination = destination;
        }
    }

    public class WaybillID
    {
        public int A;
        public int B;

        public override string ToString()
        {
            return A + "-" + B;
        }
    }
}
