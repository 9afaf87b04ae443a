// Stand-in for Silverlight's XAML parser: builds the elements of one XAML document or template.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    internal class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly Dictionary<string, Type> StandInTypes = typeof(XamlLoader).Assembly.GetExportedTypes().ToDictionary(type => type.Name);

        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        private readonly List<Action> bindings = new List<Action>();
        private object root;

        internal static string ReadResource(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
                return stream == null ? null : new StreamReader(stream).ReadToEnd();
        }

        internal static object Load(string xaml, object component)
        {
            return Load(XElement.Parse(xaml), component);
        }

        // component: the object that the root element fills; else the root's x:Class or type is created.
        internal static object Load(XElement xml, object component)
        {
            XamlLoader loader = new XamlLoader();
            object element = loader.Create(xml, component);
            foreach (Action binding in loader.bindings)
                binding();
            return element;
        }

        private object Create(XElement xml, object instance)
        {
            XAttribute xClass = xml.Attribute(X + "Class");
            object element = instance ?? Activator.CreateInstance(root == null && xClass != null ? FindType(xClass.Value, null) : ResolveType(xml.Name));
            root = root ?? element;
            if (element is FrameworkElement)
                ((FrameworkElement)element).NameScope = names;
            XAttribute name = xml.Attribute(X + "Name");
            if (name != null)
            {
                names[name.Value] = element;
                PropertyInfo nameProperty = element.GetType().GetProperty("Name");
                if (nameProperty != null)
                    nameProperty.SetValue(element, name.Value);
            }
            if (element is DataTemplate)
            {
                ((DataTemplate)element).Content = xml.Elements().First();
                return element;
            }

            foreach (XAttribute attribute in xml.Attributes())
                if (!attribute.IsNamespaceDeclaration && attribute.Name.Namespace != X)
                    SetAttribute(element, attribute);

            foreach (XElement child in xml.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(element, Create(child, null));
                    continue;
                }
                // A property element: its children fill the property's collection or are its value.
                PropertyInfo property = element.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (XElement valueXml in child.Elements())
                {
                    object value = Create(valueXml, null);
                    object current = property.GetValue(element);
                    if (current is ResourceDictionary)
                        ((ResourceDictionary)current).Add((string)valueXml.Attribute(X + "Key") ?? (string)valueXml.Attribute(X + "Name"), value);
                    else if (current is IList)
                        ((IList)current).Add(value);
                    else
                        property.SetValue(element, value);
                }
            }
            return element;
        }

        private void SetAttribute(object element, XAttribute attribute)
        {
            string name = attribute.Name.LocalName;
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                // Owner.Property: an attached property.
                XNamespace ownerNamespace = attribute.Name.Namespace == XNamespace.None ? attribute.Parent.GetDefaultNamespace() : attribute.Name.Namespace;
                FieldInfo field = ResolveType(ownerNamespace + name.Substring(0, dot)).GetField(name.Substring(dot + 1) + "Property");
                DependencyProperty attached = (DependencyProperty)field.GetValue(null);
                ((DependencyObject)element).SetValue(attached, Convert(attribute.Value, attached.PropertyType, attribute.Parent));
                return;
            }
            EventInfo handledEvent = element.GetType().GetEvent(name);
            if (handledEvent != null)
            {
                handledEvent.AddEventHandler(element, Delegate.CreateDelegate(handledEvent.EventHandlerType, root, attribute.Value));
                return;
            }
            PropertyInfo property = element.GetType().GetProperty(name);
            if (property == null)
                throw new InvalidOperationException(element.GetType().Name + " has no property " + name);
            if (attribute.Value.StartsWith("{Binding"))
            {
                Binding binding = new Binding();
                // Any part other than ElementName= becomes the path, so Mode=TwoWay or
                // Converter=... ends up as Path, whereas Silverlight reads them as binding
                // settings; values flow only from the source to the target here.
                foreach (string part in attribute.Value.Substring(8, attribute.Value.Length - 9).Split(',').Select(part => part.Trim()))
                {
                    if (part.StartsWith("ElementName="))
                        binding.ElementName = part.Substring(12);
                    else if (part.Length > 0)
                        binding.Path = part.StartsWith("Path=") ? part.Substring(5) : part;
                }
                bindings.Add(() => binding.Attach((FrameworkElement)element, property));
                return;
            }
            // Any other markup extension, such as {StaticResource Key}, is converted here as plain
            // text, whereas Silverlight resolves it.
            property.SetValue(element, Convert(attribute.Value, property.PropertyType, attribute.Parent));
        }

        private static object Convert(string text, Type type, XElement context)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(Type))
            {
                int colon = text.IndexOf(':');
                return ResolveType(colon < 0 ? context.GetDefaultNamespace() + text : context.GetNamespaceOfPrefix(text.Substring(0, colon)) + text.Substring(colon + 1));
            }
            if (type == typeof(Thickness))
            {
                double[] lengths = text.Split(',').Select(length => double.Parse(length, CultureInfo.InvariantCulture)).ToArray();
                return lengths.Length == 1 ? new Thickness(lengths[0])
                    : lengths.Length == 2 ? new Thickness(lengths[0], lengths[1], lengths[0], lengths[1])
                    : new Thickness(lengths[0], lengths[1], lengths[2], lengths[3]);
            }
            if (type.GetConstructor(new[] { typeof(string) }) != null)
                return Activator.CreateInstance(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void AddContent(object parent, object child)
        {
            if (parent is Panel)
                ((Panel)parent).Children.Add((Visual)child);
            else if (parent is Border)
                ((Border)parent).Child = (UIElement)child;
            else if (parent is ContentControl)
                ((ContentControl)parent).Content = child;
            else if (parent is ItemsControl)
                ((ItemsControl)parent).Items.Add(child);
            else if (parent is Storyboard)
                ((Storyboard)parent).Children.Add((Timeline)child);
            else if (parent is TransformGroup)
                ((TransformGroup)parent).Children.Add((Transform)child);
            else if (parent is EventTrigger)
                ((EventTrigger)parent).Actions.Add((TriggerAction)child);
            else if (parent is BeginStoryboard)
                ((BeginStoryboard)parent).Storyboard = (Storyboard)child;
            else
                throw new InvalidOperationException(parent.GetType().Name + " takes no content");
        }

        // The default namespace maps to the stand-in's types, clr-namespace:N;assembly=A to N.X.
        private static Type ResolveType(XName name)
        {
            if (!name.NamespaceName.StartsWith("clr-namespace:"))
                return StandInTypes[name.LocalName];
            string[] parts = name.NamespaceName.Substring(14).Split(';');
            return FindType(parts[0] + "." + name.LocalName, parts.Length > 1 ? parts[1].Substring(9) : null);
        }

        private static Type FindType(string fullName, string assemblyName)
        {
            if (assemblyName != null)
            {
                try
                {
                    Assembly.Load(assemblyName);
                }
                catch (IOException)
                {
                    // Silverlight's own assemblies are this stand-in.
                }
            }
            // The type comes from the first loaded assembly that has it, even when that is not the
            // assembly named in the namespace, whereas Silverlight looks only in the named
            // assembly.
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(fullName)).FirstOrDefault(type => type != null);
            if (found == null)
                throw new InvalidOperationException("Unknown type " + fullName);
            return found;
        }
    }
}
