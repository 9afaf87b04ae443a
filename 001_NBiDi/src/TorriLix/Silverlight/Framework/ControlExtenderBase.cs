using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace TorriLix.Silverlight.Framework
{
	/// <summary>
	/// A control that sits in a page's XAML and extends the page it is in. When it is loaded it finds
	/// the page's root canvas, fills its [FillXamlElementssByName] lists and raises BaseLoaded.
	/// </summary>
	public class ControlExtenderBase : Control
	{
		public ControlExtenderBase()
		{
			Enabled = true;
			Loaded += new EventHandler(ControlExtenderBase_Loaded);
		}

		public event EventHandler BaseLoaded;

		public bool Enabled { get; set; }

		/// <summary>
		/// The top of the element tree that the extender is in.
		/// </summary>
		protected Canvas RootCanvas { get; private set; }

		void ControlExtenderBase_Loaded(object sender, EventArgs e)
		{
			FrameworkElement top = this;
			while (top.Parent is FrameworkElement)
				top = (FrameworkElement)top.Parent;
			RootCanvas = top as Canvas;

			foreach (PropertyInfo listProperty in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				FillXamlElementssByNameAttribute fillAttribute = listProperty.GetCustomAttribute<FillXamlElementssByNameAttribute>();
				if (fillAttribute == null)
					continue;
				string names = (string)GetType().GetProperty(fillAttribute.NamesPropertyName).GetValue(this);
				if (string.IsNullOrEmpty(names))
					continue;
				IList elements = (IList)listProperty.GetValue(this);
				foreach (string name in names.Split(','))
					elements.Add(FindName(name.Trim()));
			}

			if (BaseLoaded != null)
				BaseLoaded(this, e);
		}
	}
}
