// What Silverlight's build generates for MainPage.xaml: the named fields the code uses and InitializeComponent.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BidiControls_Tester
{
    public partial class MainPage
    {
        internal StackPanel LinksStackPanel;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/BidiControls_Tester;component/MainPage.xaml", UriKind.Relative));
            LinksStackPanel = (StackPanel)FindName("LinksStackPanel");
        }
    }
}
