/*
   This file defines the <c>CommandLineArgumentAttribute</c>.
*/
using System;
using System.Linq;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Represents command line arguments of an object that inherits from <c>CommandLineProcessor</c>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class CommandLineArgumentAttribute : Attribute
	{

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="argumentType">Type of the argument.</param>
		public CommandLineArgumentAttribute(CommandLineArgumentType argumentType)
		{
			this.ArgumentType = argumentType;
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="argumentType">Type of the argument.</param>
		/// <param name="shortName">Short name of the argument.</param>
		public CommandLineArgumentAttribute(CommandLineArgumentType argumentType, string shortName)
		{
			this.ArgumentType = argumentType;
			this.ShortName = shortName;
		}

		/// <summary>
		/// Gets the type of the argument.
		/// </summary>
		/// <value>The type of the argument.</value>
		public CommandLineArgumentType ArgumentType { get; private set; }

		/// <summary>
		/// Gets the short name of the argument.
		/// </summary>
		/// <value>The short name of the argument.</value>
		public string ShortName { get; private set; }
	}

}
