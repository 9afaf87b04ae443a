// What Silverlight's build generates for ErrorWindow.xaml: the named fields the code uses and InitializeComponent.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BidiControls_Tester
{
    public partial class ErrorWindow
    {
        internal TextBlock ErrorText;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/BidiControls_Tester;component/ErrorWindow.xaml", UriKind.Relative));
            ErrorText = (TextBlock)FindName("ErrorText");
        }
    }
}
