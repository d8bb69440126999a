/*
 * Animates a GridLength-valued dependency property, such as a grid row height, from the From value
 * to the To value as WPF's animation clock advances. The static constructor registers From and To
 * as dependency properties, and GetCurrentValue interpolates linearly between their numeric values
 * using the clock's progress, taking the unit from To.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace DorraLor.FpReport.Wpf.Style
{
    /// <summary>
    /// Used for expander display animation
    /// </summary>
    public class GridRowHeightAnimation : AnimationTimeline
    {
        public static readonly DependencyProperty FromProperty;
        public static readonly DependencyProperty ToProperty;

        static GridRowHeightAnimation()
        {
            FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridRowHeightAnimation));
            ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridRowHeightAnimation));
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance of this exact type, so the override returns a
        /// new GridRowHeightAnimation rather than a base timeline.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new GridRowHeightAnimation();
        }

        public override System.Type TargetPropertyType
        {
            get { return typeof(GridLength); }
        }

        public GridLength From
        {
            get { return (GridLength)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public GridLength To
        {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        /// <summary>
        /// Only the numeric Value of each GridLength is used, so From's unit is ignored and the
        /// result is Star when To is Star, otherwise Pixel (an Auto To also yields pixels).
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, System.Windows.Media.Animation.AnimationClock animationClock)
        {
            var from = ((GridLength)GetValue(FromProperty)).Value;
            var to = ((GridLength)GetValue(ToProperty)).Value;
            // Both branches give the same value, from + p*(to - from); for example from 100, to 0
            // and progress 0.25 give 0.75*100 + 0 = 75.
            if ( from > to )
            {
                return new GridLength((1.0 - animationClock.CurrentProgress.Value) * (from - to) + to, To.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
            }
            return new GridLength(animationClock.CurrentProgress.Value * (to - from) + from, To.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
        }
    }
}
