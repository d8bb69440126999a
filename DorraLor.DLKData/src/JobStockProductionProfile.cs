/*
 * A stock bar of a production job, with integer quantities and a drawing path relative to the DXF
 * folder. QuantityAvailable is recomputed on every read from Quantity and QuantityUnloaded.
 * FullDXF resolves the stored path against the parent job's configuration, and GetDXF hands this
 * bar to Utility.GetDXF to render an image of the requested size.
 */
using System;
using System.Drawing;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A bar of a job's stock; QuantityUnloaded is the part already taken from the store.
    /// </summary>
    public class JobStockProductionProfile : JobProfile, IJobStockProductionProfile
    {
        private IJobProduction _parent;
        private String _dxf = String.Empty;
        private int _quantityUnloaded;
        private int _quantityToMove;

        public IJobProduction Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public String DXF
        {
            get { return _dxf; }
            internal set { _dxf = value; }
        }

        public String FullDXF
        {
            get
            {
                // Only a parent of the concrete JobProduction type that has a Configuration yields
                // a path; any other IJobProduction, or no parent, gives an empty string.
                // Path.Combine joins DxfRoot and DXF, and a DXF value that is already rooted
                // replaces the root.
                JobProduction job = _parent as JobProduction;
                if (job != null && job.Configuration != null)
                    return System.IO.Path.Combine(job.Configuration.DxfRoot, _dxf);
                return String.Empty;
            }
        }

        public Image GetDXF(int width, int height)
        {
            return Utility.GetDXF(width, height, this);
        }

        public int QuantityAvailable
        {
            // For example, Quantity 5 with 2 unloaded gives 3; the result goes negative if more
            // was unloaded than Quantity.
            get { return Quantity - _quantityUnloaded; }
        }

        public int QuantityUnloaded
        {
            get { return _quantityUnloaded; }
            internal set { _quantityUnloaded = value; }
        }

        public int QuantityToMove
        {
            get { return _quantityToMove; }
            set { _quantityToMove = value; }
        }

        public virtual bool Match(IJobStockProductionProfile element)
        {
            return element != null && JobProfile.Match(this, element);
        }
    }
}
