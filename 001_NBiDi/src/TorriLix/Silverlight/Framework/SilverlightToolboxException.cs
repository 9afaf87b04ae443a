using System;

namespace TorriLix.Silverlight.Framework
{
	/// <summary>
	/// A base exception type for all TorriLix Silverlight exceptions.
	/// </summary>
	class SilverlightToolboxException : System.ApplicationException
	{
		/// <overloads>
		/// A base exception type for all TorriLix Silverlight exceptions.
		/// </overloads>
		/// <summary>
		/// Creates a new toolbox exception.
		/// </summary>
		/// <param name="message">A user message.</param>
		/// <param name="innerException">The original exception.</param>
		public SilverlightToolboxException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// Creates a new toolbox exception.
		/// </summary>
		/// <param name="message">A user message.</param>
		public SilverlightToolboxException(string message) : base(message) { }

		/// <summary>
		/// Creates a new toolbox exception.
		/// </summary>
		public SilverlightToolboxException() { }
	}
}
