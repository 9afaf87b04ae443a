// What Silverlight's build generates for Page.xaml: the named field the code uses, filled once the plug-in has loaded the XAML.
using System.Windows.Media.Animation;

namespace SilverlightRTL.QuickStart
{
    public partial class RTLExtenderPage
    {
        internal Storyboard Timeline1;

        private void InitializeComponent()
        {
            Timeline1 = (Storyboard)FindName("Timeline1");
        }
    }
}
