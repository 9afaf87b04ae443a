/*
 * Fills pairs of controls with identical Arabic data so that lstBidiListBox can be compared with
 * lstListBox and grdBidiDataGrid with grdDataGrid side by side. One button binds ten numbered item
 * strings to both list boxes. Two other buttons bind the same five ComplexData records, either to
 * the list boxes or to the data grids. Each click builds a fresh collection that replaces whatever
 * was bound before. The list-box handlers also swap in an item template from LayoutRoot's
 * resources that matches the kind of data.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
// BIDI#
using System.Windows.BidiControls;

namespace BidiControls_Tester.Views
{
    public partial class Arabic : Page
    {
        public Arabic()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void btnFillSimple_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<string> data = new ObservableCollection<string>();

            data.Add("البند رقم 1");
            data.Add("البند رقم 2");
            data.Add("البند رقم 3");
            data.Add("البند رقم 4");
            data.Add("البند رقم 5");
            data.Add("البند رقم 6");
            data.Add("البند رقم 7");
            data.Add("البند رقم 8");
            data.Add("البند رقم 9");
            data.Add("البند رقم 10");

            // A list box can't hold directly added items while ItemsSource is set, so those items
            // are cleared when nothing is bound yet; once a collection is bound, the assignment
            // below simply replaces it.
            if (null == lstBidiListBox.ItemsSource)
                lstBidiListBox.Items.Clear();
            // Both list boxes get the same collection instance, so they show the same items in the
            // same order.
            lstBidiListBox.ItemsSource = data;
            // The template is looked up by key, and the as cast yields null if that entry is not a
            // DataTemplate.
            lstBidiListBox.ItemTemplate = LayoutRoot.Resources["bidiSimpleData"] as DataTemplate;

            if (null == lstListBox.ItemsSource)
                lstListBox.Items.Clear();
            lstListBox.ItemsSource = data;
            lstListBox.ItemTemplate = LayoutRoot.Resources["nonBidiSimpleData"] as DataTemplate;
        }

        private void btnFillComplex_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<ComplexData> data = new ObservableCollection<ComplexData>();

            // IDs run from 100000000 to 500000000 in steps of 100000000, so every record has a
            // nine-digit number beside its Arabic names and fixed birthday.
            data.Add(new ComplexData { FirstName = "كريم", LastName = "سالم", Birthday = new DateTime(1973, 12, 14), ID =   100000000 });
            data.Add(new ComplexData { FirstName = "أحمد", LastName = "أحمد", Birthday = new DateTime(1975, 10, 01), ID =   200000000 });
            data.Add(new ComplexData { FirstName = "محمد", LastName = "محمد", Birthday = new DateTime(1981, 05, 22), ID =   300000000 });
            data.Add(new ComplexData { FirstName = "سليمان", LastName = "سليمان", Birthday = new DateTime(1970, 01, 13), ID =   400000000 });
            data.Add(new ComplexData { FirstName = "عباس", LastName = "عباس", Birthday = new DateTime(1982, 10, 05), ID =   500000000 });

            if (null == lstBidiListBox.ItemsSource)
                lstBidiListBox.Items.Clear();
            // Here the template is assigned before ItemsSource, the reverse of the simple handler,
            // so the record template is already set when the new collection is bound.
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

            data.Add(new ComplexData { FirstName = "كريم", LastName = "سالم", Birthday = new DateTime(1973, 12, 14), ID = 100000000 });
            data.Add(new ComplexData { FirstName = "أحمد", LastName = "أحمد", Birthday = new DateTime(1975, 10, 01), ID = 200000000 });
            data.Add(new ComplexData { FirstName = "محمد", LastName = "محمد", Birthday = new DateTime(1981, 05, 22), ID = 300000000 });
            data.Add(new ComplexData { FirstName = "سليمان", LastName = "سليمان", Birthday = new DateTime(1970, 01, 13), ID = 400000000 });
            data.Add(new ComplexData { FirstName = "عباس", LastName = "عباس", Birthday = new DateTime(1982, 10, 05), ID = 500000000 });

            // The grids take no template from code, and both are bound to one shared collection
            // holding the same five records as the complex list handler.
            grdBidiDataGrid.ItemsSource = data;
            grdDataGrid.ItemsSource = data;
        }
    }
}
