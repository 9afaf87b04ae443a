/*
 * Fills pairs of controls with identical Hebrew data so that lstBidiListBox can be compared with
 * lstListBox and grdBidiDataGrid with grdDataGrid side by side. One button binds ten numbered item
 * strings to both list boxes. Two other buttons bind the same five ComplexData records, either to
 * the list boxes or to the data grids. Every click builds a new collection that replaces the
 * previous binding. The list-box handlers also choose a matching item template from LayoutRoot's
 * resources for plain strings or for records.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Resources;
// BIDI#
using System.Windows.BidiControls;

namespace BidiControls_Tester.Views
{
    public partial class Hebrew : Page
    {
        public Hebrew()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void btnFillSimple_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<string> data = new ObservableCollection<string>();

            data.Add("פריט מס' 1");
            data.Add("פריט מס' 2");
            data.Add("פריט מס' 3");
            data.Add("פריט מס' 4");
            data.Add("פריט מס' 5");
            data.Add("פריט מס' 6");
            data.Add("פריט מס' 7");
            data.Add("פריט מס' 8");
            data.Add("פריט מס' 9");
            data.Add("פריט מס' 10");

            // A list box can't hold directly added items while ItemsSource is set, so those items
            // are cleared when nothing is bound yet; once a collection is bound, the assignment
            // below simply replaces it.
            if (null == lstBidiListBox.ItemsSource)
                lstBidiListBox.Items.Clear();
            // Both list boxes share this one collection instance, so they list the same items in
            // the same order.
            lstBidiListBox.ItemsSource = data;
            // The template is looked up by key, and the as cast yields null if the resource entry
            // is not a DataTemplate.
            lstBidiListBox.ItemTemplate = LayoutRoot.Resources["bidiSimpleData"] as DataTemplate;

            if (null == lstListBox.ItemsSource)
                lstListBox.Items.Clear();
            lstListBox.ItemsSource = data;
            lstListBox.ItemTemplate = LayoutRoot.Resources["nonBidiSimpleData"] as DataTemplate;
        }

        private void btnFillComplex_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<ComplexData> data = new ObservableCollection<ComplexData>();

            // IDs step by 100000000 from 100000000 to 500000000, giving each record a nine-digit
            // number beside its Hebrew names and fixed birthday.
            data.Add(new ComplexData { FirstName = "רון", LastName = "שחר", Birthday = new DateTime(1973, 12, 14), ID =   100000000 });
            data.Add(new ComplexData { FirstName = "פלוני", LastName = "אלמוני", Birthday = new DateTime(1975, 10, 01), ID =   200000000 });
            data.Add(new ComplexData { FirstName = "משה", LastName = "כהן", Birthday = new DateTime(1981, 05, 22), ID =   300000000 });
            data.Add(new ComplexData { FirstName = "חיים", LastName = "רבינובץ'", Birthday = new DateTime(1970, 01, 13), ID =   400000000 });
            data.Add(new ComplexData { FirstName = "אלי", LastName = "כץ", Birthday = new DateTime(1982, 10, 05), ID =   500000000 });

            if (null == lstBidiListBox.ItemsSource)
                lstBidiListBox.Items.Clear();
            // The template is assigned before ItemsSource here, the reverse of the simple handler,
            // so the record template is already set when the collection is bound.
            lstBidiListBox.ItemTemplate = LayoutRoot.Resources["bidiComplexData"] as DataTemplate;
            lstBidiListBox.ItemsSource = data;

            if (null == lstListBox.ItemsSource)
                lstListBox.Items.Clear();
            lstListBox.ItemTemplate = LayoutRoot.Resources["nonBidiComplexData"] as DataTemplate;
            lstListBox.ItemsSource = data;
        }

        private void btnFillDataGrids_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<ComplexData> data = new ObservableCollection<ComplexData>();

            data.Add(new ComplexData { FirstName = "רון", LastName = "שחר", Birthday = new DateTime(1973, 12, 14), ID = 100000000 });
            data.Add(new ComplexData { FirstName = "פלוני", LastName = "אלמוני", Birthday = new DateTime(1975, 10, 01), ID = 200000000 });
            data.Add(new ComplexData { FirstName = "משה", LastName = "כהן", Birthday = new DateTime(1981, 05, 22), ID = 300000000 });
            data.Add(new ComplexData { FirstName = "חיים", LastName = "רבינובץ'", Birthday = new DateTime(1970, 01, 13), ID = 400000000 });
            data.Add(new ComplexData { FirstName = "אלי", LastName = "כץ", Birthday = new DateTime(1982, 10, 05), ID = 500000000 });

            // No template is set for the grids in code, and both are bound to one shared
            // collection holding the same five records as the complex list handler.
            grdBidiDataGrid.ItemsSource = data;
            grdDataGrid.ItemsSource = data;
        }
    }
}
