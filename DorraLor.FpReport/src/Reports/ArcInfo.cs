/*
 * Holds the sizes, a straight flag and the plotted points that describe one arc, plus a
 * cutting-list measure reference, and hands out copies of itself through a helper.
 */
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Utilities;
using System.Drawing;
using System;

namespace DorraLor.FpReport.Reports
{
	namespace Drawings
	{
        [Serializable]
		public class ArcInfo
		{
			public string EnumArc { get; set; }
			public float RadiusInMm { get; set; }
			public float RadiusInPrinterRes { get; set; }
			public float Chord { get; set; }
			public float Length { get; set; }
			public bool IsStraight { get; set; }

			public PointF PointEnumArc { get; set; }
			public PointF FirstArcPoint { get; set; }
			public PointF SecondArcPoint { get; set; }
			public PointF PointCenterCircle { get; set; }

            public CuttingListMeasureReference MeasureRef { get; set; }
				
			public ArcInfo Clone
			{
                // Each read of Clone calls ObjectHelper.DeepClone on this instance again; no
                // result is cached.
                get { return ObjectHelper.DeepClone(this); }
			}
		}
	}
}
