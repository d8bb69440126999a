/*
 * Extends a fitting with a parent production item and a line string, both set only by the
 * assembly. Match and ToString are inherited, so Parent and Line play no part in matching or
 * display.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobProductionItemFitting : JobFitting, IJobProductionItemFitting
    {
        #region Public_Fields ========================================================

        public IJobProductionItemInfo Parent
        {
            get => _parent;

            internal set => _parent = value;
        }
        public String Line
        {
            get => _line;

            internal set => _line = value;
        }

        #endregion

        #region Private_Fields =======================================================

        private IJobProductionItemInfo _parent;
        /// <summary>
        /// Line starts empty, while Parent stays null until assigned.
        /// </summary>
        private String _line = string.Empty;

        #endregion
    }
}
