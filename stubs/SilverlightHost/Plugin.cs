// Stand-in for the Silverlight browser plug-in: loads an app or a page, shows its element tree as
// text, and acts on it as a person or the page's script would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SilverlightHost
{
    public class Plugin
    {
        // app: the assembly's name; page: a Silverlight 1.1 page's XAML in it, else the app's Application starts.
        public Plugin(string app, string page)
        {
            Assembly assembly = Assembly.Load(app);
            if (page != null)
                Show((UIElement)XamlReader.Load(XamlLoader.ReadResource(assembly, page) ?? throw new ArgumentException("No page " + page + " in " + app)));
            else
            {
                Application application = (Application)Activator.CreateInstance(assembly.GetTypes().First(type => type.IsSubclassOf(typeof(Application))));
                application.RaiseStartup();
                Show(application.RootVisual);
            }
        }

        public Plugin(UIElement root)
        {
            Show(root);
        }

        public UIElement Root { get; private set; }

        private void Show(UIElement root)
        {
            ChildWindow.OpenWindows.Clear();
            Root = root;
            FrameworkElement.RaiseLoaded(root);
        }

        // click NAME, type NAME TEXT, go URI or call OBJECT METHOD TEXT; returns the tree, or why it can't.
        public string Do(string command)
        {
            string[] words = command.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "click":
                        object clicked = Find(rest);
                        // A click goes straight to OnClick or to this element's
                        // MouseLeftButtonDown, with no hit test, no button release and no bubbling
                        // to parent elements as in Silverlight.
                        if (clicked is ButtonBase)
                            ((ButtonBase)clicked).OnClick();
                        else
                            ((UIElement)clicked).RaiseMouseLeftButtonDown();
                        break;
                    case "type":
                        string[] nameAndText = rest.Split(new[] { ' ' }, 2);
                        ((TextBox)Find(nameAndText[0])).Text = nameAndText.Length > 1 ? nameAndText[1] : string.Empty;
                        break;
                    case "go":
                        AllElements().OfType<Frame>().First().Navigate(new Uri(rest, UriKind.RelativeOrAbsolute));
                        break;
                    case "call":
                        string[] call = rest.Split(new[] { ' ' }, 3);
                        object scriptable = WebApplication.Current.ScriptableObjects[call[0]];
                        MethodInfo method = scriptable.GetType().GetMethod(call[1]);
                        if (method == null || method.GetCustomAttribute<ScriptableAttribute>() == null)
                            throw new ArgumentException(call[1] + " is not a scriptable method of " + call[0]);
                        method.Invoke(scriptable, new object[] { call.Length > 2 ? call[2].Replace("\\r", "\r").Replace("\\n", "\n") : string.Empty });
                        break;
                    default:
                        throw new ArgumentException("unknown command " + words[0]);
                }
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                return "cannot do \"" + command + "\": " + cause.Message;
            }
            return Tree();
        }

        public object Find(string name)
        {
            FrameworkElement found = AllElements().OfType<FrameworkElement>().FirstOrDefault(element => element.Name == name);
            if (found == null)
                throw new ArgumentException("no element named " + name);
            return found;
        }

        // Each element's type and name, its text, its place on a Canvas and its visual state; then open windows and running storyboards.
        public string Tree()
        {
            StringBuilder tree = new StringBuilder();
            Print(Root, 0, tree);
            foreach (ChildWindow window in ChildWindow.OpenWindows)
            {
                tree.AppendLine("open window:");
                Print(window, 1, tree);
            }
            foreach (Storyboard storyboard in AllElements().SelectMany(element => element.Resources).OfType<Storyboard>().Where(storyboard => storyboard.IsRunning))
                tree.AppendLine("running: " + storyboard.Name);
            return tree.ToString();
        }

        private static void Print(UIElement element, int depth, StringBuilder tree)
        {
            Type type = element.GetType();
            tree.Append(' ', depth * 2).Append(type.Assembly == typeof(UIElement).Assembly ? type.Name : type.FullName);
            FrameworkElement named = element as FrameworkElement;
            if (named != null && !string.IsNullOrEmpty(named.Name))
                tree.Append(' ').Append(named.Name);
            string text = element is TextBlock ? ((TextBlock)element).Text
                : element is TextBox ? ((TextBox)element).Text
                : element is ContentControl ? ((ContentControl)element).Content as string : null;
            if (text != null)
                tree.Append(" \"").Append(text).Append('"');
            if (element.IsSet(Canvas.LeftProperty) || element.IsSet(Canvas.TopProperty))
                tree.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.###}, {1:0.###})", Canvas.GetLeft(element), Canvas.GetTop(element)));
            if (element is Control && ((Control)element).VisualState != null)
                tree.Append(" [").Append(((Control)element).VisualState).Append(']');
            tree.AppendLine();
            foreach (UIElement child in element.Elements)
                Print(child, depth + 1, tree);
        }

        private IEnumerable<UIElement> AllElements()
        {
            return new[] { Root }.Concat(ChildWindow.OpenWindows).SelectMany(Descendants);
        }

        private static IEnumerable<UIElement> Descendants(UIElement element)
        {
            return new[] { element }.Concat(element.Elements.SelectMany(Descendants));
        }
    }
}
