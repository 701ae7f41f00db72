/*
 * Draws one vertical slider per band from the XAML that InitializeComponent loads, and passes
 * slider focus and the Space key on as the SliderFocused and SpaceKeyPressed events. Minimum and
 * Maximum are registered without metadata, so each reads 0.0 until it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Fentetia.Pcee.Editor.Controls
{
    /// <summary>
    /// Shows a vertical slider bound to Gain for each EqualizerValueInfo item, with the band's
    /// frequency under it. The events are raised with the slider as sender.
    /// </summary>
    public partial class GraphicEqualizer : ItemsControl
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(GraphicEqualizer));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(GraphicEqualizer));

        public GraphicEqualizer()
        {
            this.InitializeComponent();
        }

        public event EventHandler SliderFocused;

        public event EventHandler SpaceKeyPressed;

        public double Minimum
        {
            get { return (double)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        private void OnSliderGotFocus(object sender, RoutedEventArgs e)
        {
            this.SliderFocused?.Invoke(sender, EventArgs.Empty);
        }

        private void OnSliderPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Setting Handled here, in the preview stage, marks the KeyDown that follows as
                // handled too, so handlers that skip handled events don't see Space.
                e.Handled = true;
                this.SpaceKeyPressed?.Invoke(sender, EventArgs.Empty);
            }
        }
    }
}
