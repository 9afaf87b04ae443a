/*
 * Keeps the navigation links in LinksStackPanel in step with the content frame: after each
 * navigation every HyperlinkButton child with a NavigateUri is switched to the ActiveLink or
 * InactiveLink visual state, and a failed navigation is marked handled and reported in an
 * ErrorWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace BidiControls_Tester
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        // Marks the link of the page the frame navigated to as active.
        private void ContentFrame_Navigated(object sender, NavigationEventArgs e)
        {
            foreach (var child in LinksStackPanel.Children)
            {
                HyperlinkButton hb = child as HyperlinkButton;
                if (null != hb && null != hb.NavigateUri)
                {
                    // The match is an exact string comparison of both URIs, so a link whose URI
                    // differs from the navigated one only in case or form stays inactive.
                    if (hb.NavigateUri.ToString().Equals(e.Uri.ToString()))
                    {
                        VisualStateManager.GoToState(hb, "ActiveLink", true);
                    }
                    else
                    {
                        VisualStateManager.GoToState(hb, "InactiveLink", true);
                    }
                }
            }
        }

        // Shows an error window when navigation fails.
        private void ContentFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            e.Handled = true;
            ChildWindow errorWin = new ErrorWindow(e.Uri);
            errorWin.Show();
        }
    }
}
