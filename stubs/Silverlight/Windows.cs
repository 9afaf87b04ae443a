// Stand-in for Silverlight's System.Windows: values, elements, resources and the application.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class RoutedEventArgs : EventArgs { }
    public class StartupEventArgs : EventArgs { }

    public enum TextWrapping { Wrap, NoWrap }
    public enum TextAlignment { Left, Center, Right }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }
        public object NewValue { get; private set; }
    }

    public class PropertyMetadata
    {
        internal readonly PropertyChangedCallback ChangedCallback;
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            ChangedCallback = propertyChangedCallback;
        }
    }

    public class DependencyProperty
    {
        internal string Name;
        internal Type PropertyType;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Name = name, PropertyType = propertyType, Metadata = typeMetadata ?? new PropertyMetadata(null) };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        // Tells bindings that a property of this object changed.
        internal event Action<string> Changed;

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (values.TryGetValue(dp, out value))
                return value;
            return dp.PropertyType.IsValueType ? Activator.CreateInstance(dp.PropertyType) : null;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            // The value is stored without checking it against dp.PropertyType, whereas Silverlight
            // throws when a value does not fit the property's type.
            values[dp] = value;
            if (Equals(oldValue, value))
                return;
            if (dp.Metadata.ChangedCallback != null)
                dp.Metadata.ChangedCallback(this, new DependencyPropertyChangedEventArgs(value));
            Notify(dp.Name);
        }

        internal bool IsSet(DependencyProperty dp)
        {
            return values.ContainsKey(dp);
        }

        internal void Notify(string propertyName)
        {
            if (Changed != null)
                Changed(propertyName);
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class UIElement : Visual
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private readonly List<EventTrigger> triggers = new List<EventTrigger>();

        public ResourceDictionary Resources { get { return resources; } }
        public List<EventTrigger> Triggers { get { return triggers; } }
        public Transform RenderTransform { get; set; }
        public event MouseEventHandler MouseLeftButtonDown;

        internal void RaiseMouseLeftButtonDown()
        {
            if (MouseLeftButtonDown != null)
                MouseLeftButtonDown(this, new MouseEventArgs());
        }

        // The elements shown inside this one.
        internal virtual IEnumerable<UIElement> Elements { get { return Enumerable.Empty<UIElement>(); } }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        internal Dictionary<string, object> NameScope;
        internal readonly List<Action> DataContextBindings = new List<Action>();
        internal bool IsLoaded;

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        /// <summary>
        /// These are plain properties here rather than dependency properties as in Silverlight, so
        /// setting them raises no Changed, and an ElementName binding to one of them keeps its
        /// first value.
        /// </summary>
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Style Style { get; set; }
        public DependencyObject Parent { get; internal set; }
        public event EventHandler Loaded;

        // Inherited from the parents where not set here.
        public object DataContext
        {
            get { return dataContext ?? (Parent is FrameworkElement ? ((FrameworkElement)Parent).DataContext : null); }
            set
            {
                dataContext = value;
                RefreshDataContextBindings(this);
            }
        }

        // Finds a name of the XAML this element came from.
        public object FindName(string name)
        {
            object found = null;
            if (NameScope != null)
                NameScope.TryGetValue(name, out found);
            return found;
        }

        internal void Adopt(object child)
        {
            if (child is FrameworkElement)
                ((FrameworkElement)child).Parent = this;
        }

        internal static void RaiseLoaded(UIElement element)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                if (frameworkElement.IsLoaded)
                    return;
                frameworkElement.IsLoaded = true;
                if (frameworkElement.Loaded != null)
                    frameworkElement.Loaded(frameworkElement, EventArgs.Empty);
            }
            foreach (UIElement child in element.Elements.ToList())
                RaiseLoaded(child);
        }

        private static void RefreshDataContextBindings(UIElement element)
        {
            if (element is FrameworkElement)
                foreach (Action binding in ((FrameworkElement)element).DataContextBindings)
                    binding();
            foreach (UIElement child in element.Elements)
                RefreshDataContextBindings(child);
        }
    }

    public class Style : DependencyObject
    {
        public Type TargetType { get; set; }
    }

    public class DataTemplate : DependencyObject
    {
        internal System.Xml.Linq.XElement Content;

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Load(Content, null);
        }
    }

    // Keyed resources; enumerating gives the resources themselves.
    public class ResourceDictionary : DependencyObject, IEnumerable<DependencyObject>
    {
        private readonly List<KeyValuePair<object, DependencyObject>> entries = new List<KeyValuePair<object, DependencyObject>>();

        public void Add(object key, object value)
        {
            // A duplicate key is appended here rather than rejected as in Silverlight, and the
            // indexer then finds the first entry; a value that is not a DependencyObject makes the
            // cast throw, whereas Silverlight takes any object.
            entries.Add(new KeyValuePair<object, DependencyObject>(key, (DependencyObject)value));
        }

        public object this[object key]
        {
            get { return entries.FirstOrDefault(entry => Equals(entry.Key, key)).Value; }
        }

        public IEnumerator<DependencyObject> GetEnumerator()
        {
            return entries.Select(entry => entry.Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class TriggerAction : DependencyObject { }

    public class EventTrigger : DependencyObject
    {
        private readonly List<TriggerAction> actions = new List<TriggerAction>();
        public List<TriggerAction> Actions { get { return actions; } }
    }

    public static class VisualStateManager
    {
        // No visual states are drawn: the control only records the state it is in.
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            control.VisualState = stateName;
            // This returns true for any state name, even one that the control does not have,
            // whereas Silverlight returns false in that case.
            return true;
        }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event StartupEventHandler Startup;

        internal void RaiseStartup()
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs());
        }

        // resourceLocator: "/Assembly;component/Path.xaml", the XAML embedded by its path.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            XamlLoader.Load(XamlLoader.ReadResource(Assembly.Load(parts[0]), parts[1]), component);
        }
    }

    public static class XamlReader
    {
        public static object Load(string xaml)
        {
            return XamlLoader.Load(xaml, null);
        }
    }
}
