// Stand-in for Silverlight's System.Windows.Controls: the controls' values and content, no drawing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);
    public class TextChangedEventArgs : RoutedEventArgs { }

    public class Control : FrameworkElement
    {
        internal string VisualState;
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                object oldContent = content;
                content = value;
                Adopt(value);
                OnContentChanged(oldContent, value);
                Notify("Content");
            }
        }

        protected virtual void OnContentChanged(object oldContent, object newContent) { }

        internal override IEnumerable<UIElement> Elements
        {
            get { return content is UIElement ? new[] { (UIElement)content } : Enumerable.Empty<UIElement>(); }
        }
    }

    public class UserControl : ContentControl { }
    public class ScrollViewer : ContentControl { }
    public class TabItem : ContentControl { }

    public class UIElementCollection : Collection<Visual>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Visual item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is FrameworkElement)
                ((FrameworkElement)this[index]).Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public Panel()
        {
            children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get { return children; } }

        internal override IEnumerable<UIElement> Elements { get { return children.OfType<UIElement>(); } }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);

        public static double GetLeft(DependencyObject element) { return (double)element.GetValue(LeftProperty); }
        public static void SetLeft(DependencyObject element, double length) { element.SetValue(LeftProperty, length); }
        public static double GetTop(DependencyObject element) { return (double)element.GetValue(TopProperty); }
        public static void SetTop(DependencyObject element, double length) { element.SetValue(TopProperty, length); }
    }

    public class Border : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<UIElement> Elements
        {
            get { return child != null ? new[] { child } : Enumerable.Empty<UIElement>(); }
        }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = string.Empty;
            TextWrapping = TextWrapping.NoWrap;
            FontFamily = new FontFamily("Portable User Interface");
            FontSize = 14.666;
        }

        public string Text { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        /// <summary>
        /// FontWeight is a string in this stub, while Silverlight's TextBlock takes a FontWeight
        /// structure.
        /// </summary>
        public string FontWeight { get; set; }

        // The renderer is not rebuilt: every character is 0.6 of the font size wide, as in Courier New.
        public double ActualWidth { get { return (Text ?? string.Empty).Length * 0.6 * FontSize; } }
        /// <summary>
        /// Height is a fixed 1.2 times FontSize whatever the text holds, so wrapped or multi-line
        /// text stays one line high here, unlike Silverlight, where ActualHeight comes from laying
        /// out the text.
        /// </summary>
        public double ActualHeight { get { return 1.2 * FontSize; } }
    }

    public class TextBox : Control
    {
        private string text = string.Empty;

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (TextChanged != null)
                    TextChanged(this, new TextChangedEventArgs());
                Notify("Text");
            }
        }

        public TextAlignment TextAlignment { get; set; }
        public event TextChangedEventHandler TextChanged;
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        protected internal virtual void OnClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase { }

    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }

        // The Frame named by TargetName navigates to NavigateUri.
        protected internal override void OnClick()
        {
            base.OnClick();
            Frame target = TargetName == null ? null : FindName(TargetName) as Frame;
            if (NavigateUri != null && target != null)
                target.Navigate(NavigateUri);
        }
    }

    public class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, object item)
        {
            CheckNoItemsSource();
            base.InsertItem(index, item);
            owner.ShowItems();
        }

        protected override void ClearItems()
        {
            CheckNoItemsSource();
            base.ClearItems();
            owner.ShowItems();
        }

        private void CheckNoItemsSource()
        {
            if (owner.ItemsSource != null)
                throw new InvalidOperationException("Operation not supported while ItemsSource is in use.");
        }
    }

    // Shows one element per item: the ItemTemplate's content with the item as DataContext, else its text.
    public class ItemsControl : Control
    {
        private IEnumerable itemsSource;
        private DataTemplate itemTemplate;
        private List<UIElement> itemElements = new List<UIElement>();

        public ItemsControl()
        {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                ShowItems();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set
            {
                itemTemplate = value;
                ShowItems();
            }
        }

        internal void ShowItems()
        {
            itemElements = new List<UIElement>();
            foreach (object item in itemsSource ?? Items)
            {
                FrameworkElement element = itemTemplate != null ? (FrameworkElement)itemTemplate.LoadContent() : new TextBlock { Text = Convert.ToString(item) };
                Adopt(element);
                element.DataContext = item;
                itemElements.Add(element);
            }
        }

        internal override IEnumerable<UIElement> Elements { get { return itemElements; } }
    }

    public class ListBox : ItemsControl { }

    // Shows one row per item: the item's public property values.
    public class DataGrid : Control
    {
        public IEnumerable ItemsSource { get; set; }

        internal override IEnumerable<UIElement> Elements
        {
            get
            {
                foreach (object item in ItemsSource ?? Enumerable.Empty<object>())
                {
                    IEnumerable<object> values = item.GetType().GetProperties().Where(property => property.GetIndexParameters().Length == 0).Select(property => property.GetValue(item));
                    yield return new TextBlock { Text = string.Join(" | ", values) };
                }
            }
        }
    }

    public class ChildWindow : ContentControl
    {
        // The windows open for the host to show.
        internal static readonly List<ChildWindow> OpenWindows = new List<ChildWindow>();

        /// <summary>
        /// Show only adds the window to OpenWindows and displays nothing, while Silverlight's
        /// ChildWindow opens as a modal popup over the application.
        /// </summary>
        public void Show()
        {
            OpenWindows.Add(this);
        }
    }

    public class Page : UserControl
    {
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    // Navigates to Source once loaded: shows the x:Class of the XAML at that path in the application's assembly.
    public class Frame : ContentControl
    {
        public Frame()
        {
            Loaded += delegate
            {
                if (Source != null)
                    Navigate(Source);
            };
        }

        /// <summary>
        /// Setting Source here does nothing once the frame has loaded, while Silverlight's Frame
        /// starts a navigation whenever Source changes.
        /// </summary>
        public Uri Source { get; set; }
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        /// <summary>
        /// Navigation finishes inside this call, with the page shown and Navigated raised before it
        /// returns, while Silverlight's Frame navigates asynchronously.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            string xaml = XamlLoader.ReadResource(assembly, source.OriginalString);
            if (xaml == null)
            {
                NavigationFailedEventArgs failed = new NavigationFailedEventArgs(source);
                if (NavigationFailed != null)
                    NavigationFailed(this, failed);
                if (!failed.Handled)
                    throw new InvalidOperationException("No XAML at " + source);
                return false;
            }
            Page page = (Page)Activator.CreateInstance(assembly.GetType(XElement.Parse(xaml).Attribute(XamlLoader.X + "Class").Value));
            Source = source;
            Content = page;
            if (IsLoaded)
                RaiseLoaded(page);
            page.OnNavigatedTo(new NavigationEventArgs(source));
            if (Navigated != null)
                Navigated(this, new NavigationEventArgs(source));
            return true;
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase { }
}
