using System;
using System.Collections;
using OBNOREX;

namespace GarraDor
{
    /// <summary>
    /// A place cars are set out. Built with a Fill it is a siding of the route, running from its
    /// siding item (end A) to the item that one links to (end B). Built without, it is a railroad
    /// off the route, with no siding and Length 0.
    /// </summary>
    public class Spot
    {
        public string Description;
        public Facing Facing;
        public int Direction;
        public bool IsInterchange;
        public float Length = 0;

        public ArrayList Shipments = new ArrayList();
        public ArrayList Waybills = new ArrayList();

        private Fill Fill;
        private SidingItem EndA;
        private SidingItem EndB;

        public Spot(string description, Fill fill, Facing facing, int direction)
            : this(description, fill, facing, direction, false)
        {
        }

        public Spot(string description, Fill fill, Facing facing, int direction, bool isInterchange)
        {
            Description = description;
            Fill = fill;
            Facing = facing;
            Direction = direction;
            IsInterchange = isInterchange;

            EndA = SOLLENEXSidings.GetSidingItem(description);
            EndB = SOLLENEXSidings.GetSidingItem(EndA.SidingTrItemData.LinkedSidingItem);

            float dx = Place(EndB.TileX, EndB.X) - Place(EndA.TileX, EndA.X);
            float dz = Place(EndB.TileZ, EndB.Z) - Place(EndA.TileZ, EndA.Z);

            Length = (float) Math.Sqrt(dx * dx + dz * dz);
        }

        public Spot(string description, Facing facing, bool isInterchange)
        {
            Description = description;
            Facing = facing;
            IsInterchange = isInterchange;
        }

        public Spot(string description, bool isInterchange)
        {
            Description = description;
            IsInterchange = isInterchange;
        }

        static float Place(int tile, float offset)
        {
            return tile * 2048f + offset;
        }

        /// <summary>
        /// One shipment per destination per class; repeated entries weight the picks.
        /// </summary>
        public void CreateOutgoing(Spot[] destinations, string[] carClasses)
        {
            foreach (Spot destination in destinations)
                foreach (string carClass in carClasses)
                    Shipments.Add(new Shipment(carClass, destination));
        }

        public void CreateIncoming(Spot[] sources, string[] carClasses)
        {
            foreach (Spot source in sources)
                foreach (string carClass in carClasses)
                    source.Shipments.Add(new Shipment(carClass, this));
        }

        /// <summary>
        /// Sends each outgoing shipment's class back here from its destination.
        /// </summary>
        public void CreateIncoming()
        {
            int count = Shipments.Count;

            for (int i = 0; i < count; i++)
            {
                Shipment shipment = (Shipment) Shipments[i];

                shipment.Destination.Shipments.Add(new Shipment(shipment.CarClass, this));
            }
        }

        /// <summary>
        /// The place offset metres from the fill end toward the other end, in the fill end's tile.
        /// </summary>
        public SpotLocation GetLocation(float offset)
        {
            SidingItem from = Fill == Fill.FromA ? EndA : EndB;
            SidingItem to = Fill == Fill.FromA ? EndB : EndA;

            SpotLocation p = new SpotLocation();

            p.TileX = from.TileX;
            p.TileZ = from.TileZ;
            p.X = from.X + (Place(to.TileX, to.X) - Place(from.TileX, from.X)) * offset / Length;
            p.Z = from.Z + (Place(to.TileZ, to.Z) - Place(from.TileZ, from.Z)) * offset / Length;

            return p;
        }

        public SpotLocation GetConsistLocation(Trainset trainset)
        {
            return GetLocation((float) trainset.WagFile.Length / 2);
        }

        public SpotLocation GetConsistLocation(ArrayList trainsets)
        {
            float length = 0;

            foreach (Trainset trainset in trainsets)
                length += (float) trainset.WagFile.Length;

            return GetLocation(length / 2);
        }
    }
}
