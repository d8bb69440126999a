/*
 * A stock fitting of a production job, with quantities held as doubles. QuantityAvailable is
 * worked out on every read as Quantity minus QuantityUnloaded, for example 10 minus 3.5 gives 6.5,
 * with no lower bound. Parent and QuantityUnloaded can only be set inside the assembly, while
 * QuantityToMove is freely settable and is not checked against the available amount.
 */
namespace DorraLor.DLKData
{
    /// <summary>
    /// A fitting of a job's stock; QuantityUnloaded is the part already taken from the store.
    /// </summary>
    public class JobStockProductionFitting : JobFitting, IJobStockProductionFitting
    {
        private IJobProduction _parent;
        private double _quantityUnloaded;
        private double _quantityToMove;

        public IJobProduction Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public double QuantityAvailable
        {
            get { return Quantity - _quantityUnloaded; }
        }

        public double QuantityUnloaded
        {
            get { return _quantityUnloaded; }
            internal set { _quantityUnloaded = value; }
        }

        public double QuantityToMove
        {
            get { return _quantityToMove; }
            set { _quantityToMove = value; }
        }

        public virtual bool Match(IJobStockProductionFitting element)
        {
            // A null element never matches; any other element is compared through
            // JobFitting.Match.
            return element != null && JobFitting.Match(this, element);
        }
    }
}
