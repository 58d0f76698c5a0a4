/*
 * Fills the window with a three-by-three grid of swatches: the top row shows labels with
 * foreground and background names, and the two lower rows show two-item combo boxes with no names.
 */
using Avalonia.Controls;
using AvaloniapelraRo.ViewModels;

namespace AvaloniapelraRo.Views
{
    public partial class Theming : Window
    {
        public Theming()
        {
            DataContext = new ThemingViewModel();
            InitializeComponent();

            for (int r = 0; r < 3; ++r)
            {
                for (int c = 0; c < 3; ++c)
                {
                    SwatchControl swatch = new SwatchControl();
                    if (r == 0)
                    {
                        swatch.AddControl(new Label() { Content = "Foobar", Tag = "one" }, "Foobie", "Barfoo");
                    }
                    else
                    {
                        ComboBox cb = new ComboBox();
                        cb.Items.Add("Foobar");
                        cb.Items.Add("Barfoo");

                        swatch.AddControl(cb, null, null);
                        cb.Tag = "two";
                        

                    }
                    // Each swatch goes in the cell given by its loop indices, so r=2, c=1 lands in
                    // the bottom row, middle column.
                    Grid.SetRow(swatch, r);
                    Grid.SetColumn(swatch, c);
                    MyGrid.Children.Add(swatch);
                }
            }
        }
    }
}
