/*
 * Describes an immutable point with an ID and X/Y coordinates, set once by a constructor that only
 * the assembly or a subclass can call. Points order by ID alone, so sorting a list of them
 * arranges them by ID whatever their coordinates.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobProductionItemComponentPoint : IJobProductionItemComponentPoint, IComparable<IJobProductionItemComponentPoint>
    {
        #region Public_Fields ========================================================

        public Int32 ID => _id;

        public Double X => _x;

        public Double Y => _y;

        #endregion

        #region Private_Fields =======================================================

        private readonly Int32 _id;
        private readonly Double _x;
        private readonly Double _y;

        #endregion

        #region Protected_Internal_Constructors ======================================

        protected internal JobProductionItemComponentPoint(Int32 id, Double x, Double y)
        {
            _id = id;
            _x = x;
            _y = y;
        }

        #endregion

        #region IComparable_Implementation ===========================================

        /// <summary>
        /// Coordinates are ignored here: ID 3 at (0,0) and ID 3 at (10,5) compare as 0. The other
        /// point must be non-null, or reading other.ID throws.
        /// </summary>
        public Int32 CompareTo(IJobProductionItemComponentPoint other)
        {
            if (_id < other.ID)
                return -1;
            if (_id > other.ID)
                return 1;
            return 0;
        }

        #endregion
    }
}
