/*
 * Draws ten white dots on a ring and spins the ring with an endless one-second animation that runs
 * only while the control is visible. The constructor builds the dots once, and the visibility
 * handler starts or stops the rotation that the canvas uses as its RenderTransform.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Busy indicator of the wait and progress screens: a ring of dots, fading in opacity,
    /// turning for as long as it is visible.
    /// </summary>
    public class CircularProgressBar : UserControl
    {
        private const int DOTS = 10;
        /// <summary>
        /// Centred at 40,40, the middle of the 80 by 80 canvas, so the ring turns in place.
        /// </summary>
        private readonly RotateTransform _rotation = new RotateTransform(0, 40, 40);

        public CircularProgressBar()
        {
            Canvas canvas = new Canvas { Width = 80, Height = 80, RenderTransform = _rotation };
            for (int i = 0; i < DOTS; i++)
            {
                double angle = 2 * Math.PI * i / DOTS;
                // Opacity drops by a tenth per dot: dot 0 is fully opaque and dot 9 is at 0.1,
                // which gives the fading tail.
                Ellipse dot = new Ellipse { Width = 12, Height = 12, Fill = Brushes.White, Opacity = 1.0 - (double)i / DOTS };
                // Each 12-pixel dot is offset by 34, half of 80 less half of 12, so its centre
                // lies 30 pixels from the canvas centre. Dot 0 sits at left 64, top 34.
                Canvas.SetLeft(dot, 34 + 30 * Math.Cos(angle));
                Canvas.SetTop(dot, 34 + 30 * Math.Sin(angle));
                canvas.Children.Add(dot);
            }
            Content = canvas;
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hiding, passing null to BeginAnimation removes the rotation's animation.
            if ((bool)e.NewValue)
                _rotation.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, -360, new Duration(TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever });
            else
                _rotation.BeginAnimation(RotateTransform.AngleProperty, null);
        }
    }
}
