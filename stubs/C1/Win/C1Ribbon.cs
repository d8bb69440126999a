// Stand-in for ComponentOne C1.Win.C1Ribbon.RibbonToggleButton: a push-like check box whose
// Pressed state is its Checked state.
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class RibbonToggleButton : CheckBox
    {
        public RibbonToggleButton() { Appearance = Appearance.Button; }
        public bool Pressed { get => Checked; set => Checked = value; }
    }
}
