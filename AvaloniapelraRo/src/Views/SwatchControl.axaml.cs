/*
 * Hosts one sample control in a swatch and keeps a static list of the swatches that have been
 * given a control, so the selected swatch can be found across instances. AddControl puts the
 * control in the second grid row and registers the swatch, and detaching from the visual tree
 * unregisters it.
 */
using Avalonia;
using Avalonia.Controls;

using System.Collections.Generic;
using System.Diagnostics;

namespace AvaloniapelraRo.Views
{
    public partial class SwatchControl : UserControl
    {
        private Control sampleControl;

        public SwatchControl()
        {
            InitializeComponent();
        }

        public void AddControl(Control control, string foregroundName = null, string backgroundName = null)
        {
            ForegroundName = foregroundName;
            BackgroundName = backgroundName;
            Debug.Assert(control != null, "control != null");
            Grid.SetRow(control, 1);
            Grid.SetColumn(control, 0);
            SwatchGrid.Children.Add(control);

            sampleControl = control;
            controls.Add(this);

        }

        public string BackgroundName { get; set; }

        public string ForegroundName { get; set; }

        /// <summary>
        /// A swatch leaves the list with its window, so a closed window's swatches are neither
        /// returned nor kept.
        /// </summary>
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnDetachedFromVisualTree(e);
            controls.Remove(this);
        }

        public static SwatchControl GetSelectedItem()
        {
            // Find returns the first registered swatch whose selection toggle is checked, or null
            // when none is.
            return controls.Find(x => x.SelectionButton.IsChecked == true);
        }

        private static List<SwatchControl> controls = new();
    }
}
