using System;

namespace TorriLix.Silverlight.Framework
{
	/// <summary>
	/// Marks a list property of a ControlExtenderBase that is filled, when the extender is loaded,
	/// with the elements whose names the named string property lists, comma-separated.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FillXamlElementssByNameAttribute : Attribute
	{
		public FillXamlElementssByNameAttribute(string namesPropertyName)
		{
			NamesPropertyName = namesPropertyName;
		}

		/// <summary>
		/// The string property that lists the elements' names.
		/// </summary>
		public string NamesPropertyName { get; private set; }
	}
}
