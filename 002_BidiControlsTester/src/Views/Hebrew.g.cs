// What Silverlight's build generates for Hebrew.xaml: the named fields the code uses and InitializeComponent.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BidiControls_Tester.Views
{
    public partial class Hebrew
    {
        internal Grid LayoutRoot;
        internal System.Windows.BidiControls.ListBox lstBidiListBox;
        internal ListBox lstListBox;
        internal System.Windows.BidiControls.DataGrid grdBidiDataGrid;
        internal DataGrid grdDataGrid;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/BidiControls_Tester;component/Views/Hebrew.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            lstBidiListBox = (System.Windows.BidiControls.ListBox)FindName("lstBidiListBox");
            lstListBox = (ListBox)FindName("lstListBox");
            grdBidiDataGrid = (System.Windows.BidiControls.DataGrid)FindName("grdBidiDataGrid");
            grdDataGrid = (DataGrid)FindName("grdDataGrid");
        }
    }
}
