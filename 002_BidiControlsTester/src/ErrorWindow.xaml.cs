using System;
using System.Windows.Controls;

namespace BidiControls_Tester
{
    public partial class ErrorWindow : ChildWindow
    {
        // Shows that the page at uri could not be opened.
        public ErrorWindow(Uri uri)
        {
            InitializeComponent();
            ErrorText.Text = "The page " + uri + " could not be opened.";
        }
    }
}
