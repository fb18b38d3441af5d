// Stand-in for the outside control library behind the "ay:" XAML prefix (assembly
// System.Package.Wizard), which no package registry here serves. It holds only the members that
// BLDC_CTRL1 uses: the two controls keep the plain WPF look and behaviour.
using System.Windows.Controls;

namespace System.Package.Wizard.Controls
{
    public class AyButton : Button
    {
    }

    public class AyComboBox : ComboBox
    {
    }
}
