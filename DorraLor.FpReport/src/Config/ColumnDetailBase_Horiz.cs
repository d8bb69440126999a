/*
 * Value type grouping a column title with visibility and bold flags; a default instance has a null
 * title and both flags false.
 */
using System.Windows.Forms;
using C1.C1Report;
using DorraLor.FpReport;

namespace DorraLor.FpReport.Config
{
	public struct ColumnDetailBase_Horiz
	{
		public string title;
		public bool isVisible;
		public bool isBold;
	}
}
