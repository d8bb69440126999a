using DorraLor.FPQuality.Components;
using System.Collections.Generic;

namespace DorraLor.FPQuality.Collections
{
    /// <summary>
    /// Represents an ordered list of TabStripItem entries.
    /// </summary>
    public class TabStripItemCollection : List<TabStripItem>
    {
        /// <summary>
        /// Initializes a new instance of the object.
        /// </summary>
        public TabStripItemCollection()
            : base()
        {
        }
    }
}
