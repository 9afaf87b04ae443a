// Stand-in for the rest of Silverlight that this project uses: media, animation, input, data, browser, navigation.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows.Media
{
    public class Visual : DependencyObject { }
    public class Transform : DependencyObject { }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
    }

    public class TransformGroup : Transform
    {
        private readonly List<Transform> children = new List<Transform>();
        public List<Transform> Children { get { return children; } }
    }

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Source = familyName;
        }

        public string Source { get; private set; }

        public override string ToString()
        {
            return Source;
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
        public string Name { get; set; }
    }

    public class Animation : Timeline { }

    public class DoubleAnimation : Animation
    {
        public double To { get; set; }
    }

    // No animation clock: Begin and Stop only mark the storyboard running or stopped.
    public class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(string), typeof(Storyboard), null);
        private readonly List<Timeline> children = new List<Timeline>();
        internal bool IsRunning;

        public List<Timeline> Children { get { return children; } }
        public void Begin() { IsRunning = true; }
        public void Stop() { IsRunning = false; }
    }

    public class BeginStoryboard : TriggerAction
    {
        public Storyboard Storyboard { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement { }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public class MouseEventArgs : EventArgs { }
}

namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; private set; }
        public bool Handled { get; set; }
    }
}

namespace System.Windows.Data
{
    // {Binding Path, ElementName=X}: follows the named element's property; without ElementName, the DataContext.
    public class Binding
    {
        public string Path { get; set; }
        public string ElementName { get; set; }

        internal void Attach(FrameworkElement target, PropertyInfo property)
        {
            if (ElementName == null)
            {
                // A DataContext binding runs again only when some DataContext above it is set, not
                // when a property of the data object changes, whereas Silverlight also updates on
                // the source's INotifyPropertyChanged.
                Action update = () => Show(target, property, target.DataContext);
                target.DataContextBindings.Add(update);
                update();
                return;
            }
            // An ElementName that is not in the name scope gives null here, and the next line then
            // throws; in Silverlight such a binding just shows no value.
            DependencyObject source = (DependencyObject)target.FindName(ElementName);
            source.Changed += changed =>
            {
                if (changed == Path)
                    Show(target, property, source);
            };
            Show(target, property, source);
        }

        private void Show(object target, PropertyInfo property, object source)
        {
            // As in Silverlight, a path that the source lacks gives no value rather than an error.
            PropertyInfo path = Path == null || source == null ? null : source.GetType().GetProperty(Path);
            object value = Path == null ? source : path == null ? null : path.GetValue(source);
            property.SetValue(target, property.PropertyType == typeof(string) && value != null ? value.ToString() : value);
        }
    }
}

namespace System.Windows.Browser
{
    public class WebApplication
    {
        private static readonly WebApplication current = new WebApplication();
        internal readonly Dictionary<string, object> ScriptableObjects = new Dictionary<string, object>();

        public static WebApplication Current { get { return current; } }

        public void RegisterScriptableObject(string scriptKey, object instance)
        {
            // The object is only kept for Plugin's call command, whereas Silverlight also makes it
            // reachable from the page's JavaScript.
            ScriptableObjects[scriptKey] = instance;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ScriptableAttribute : Attribute { }
}

// Only here because the project's files import these namespaces.
namespace System.Windows.Ink
{
    public class Stroke : DependencyObject { }
}

namespace System.Windows.Documents
{
    public class Run : DependencyObject { }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo { }
}
