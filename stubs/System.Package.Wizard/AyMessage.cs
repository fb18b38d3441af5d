// Stand-in for the timed notice of the outside control library System.Package.Wizard, which no
// package registry here serves. The text is shown in a plain MessageBox; the owner and the time
// the notice stays up are not used.
using System.Windows;

namespace System.Package.Wizard.Global.Message
{
    public static class AyMessage
    {
        public static void Success(string message, object owner, int seconds)
        {
            MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void Error(string message, object owner, int seconds)
        {
            MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
