/*
   This file implements a Command Line Processor.
*/
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Linq;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Abstract base class for command line processors.
	/// </summary>
	public abstract class CommandLineProcessor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandLineProcessor"/> class.
		/// </summary>
		protected CommandLineProcessor()
		{
			AllowSlashAsSwitchPrefix = true;
		}

		/// <summary>
		/// Gets the style in which properties are notated in this command line.
		/// </summary>
		/// <value>The property notation.</value>
		protected Notation PropertyNotation { get; set; }

		/// <summary>
		/// Gets a value indicating whether the switch prefix symbol (<code>-</code>)
		/// may be replaced by a slash (<code>/</code>) (the default).
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the slash may be used; otherwise, <c>false</c>.
		/// </value>
		protected bool AllowSlashAsSwitchPrefix { get; set; }

		/// <summary>
		/// The list of files added from the remaning (unparsed) arguments.
		/// </summary>
		List<string> files = new List<string>();

		/// <summary>
		/// Represents the style in which properties are set in the command line. Flags are unaffected by this setting.
		/// </summary>
		public enum Notation
		{
			/// <summary>
			/// Compound notation: the values appear in the command line as
			/// "<tt>-foo=value</tt>".
			/// </summary>
			Compound = 0,
			/// <summary>
			/// Detached notation: the values appear in the command line as
			/// "<tt>-foo value</tt>".
			/// </summary>
			Detached = 1,
		}

		/// <summary>
		/// Represents the action taken if an unknown argument is parsed.
		/// </summary>
		public enum UnknownArgumentHandling
		{
			/// <summary>
			/// Non-matching parts of the command line should be ignored.
			/// </summary>
			Ignore = 0,
			/// <summary>
			/// An exception will be raised.
			/// </summary>
			Fail = 1,

		}

		/// <summary>
		/// Parses arguments. Results are stored in the properties of the object.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <param name="unknownArgumentHandling">Indicates what to do if unknown arguments are seen.</param>
		public void ParseArguments(IList<string> arguments, UnknownArgumentHandling unknownArgumentHandling)
		{
			var argumentProperties = GetArgumentProperties();

			for (int i = 0; i < arguments.Count; ++i)
			{
				string argument = arguments[i];

				if (IsSwitch(argument))
				{
					// strip off the switch character
					argument = argument.Substring(1);

					// try to find the property
					var item = argumentProperties
						.FirstOrDefault(ap => ap.PropertyInfo.Name.ToUpperInvariant()                          == argument.ToUpperInvariant())
					?? argumentProperties
						.FirstOrDefault(ap => (ap.Attribute.ShortName != null) && (ap.Attribute.ShortName.ToUpperInvariant() == argument.ToUpperInvariant()));

					// If the argument is a property or flag
					if (item != null)
					{

						// get its attribute
						CommandLineArgumentAttribute argumentAttribute = item.Attribute;

						// Seems to be valid argument
						switch (argumentAttribute.ArgumentType)
						{
							case CommandLineArgumentType.Flag:
								{
									// For a flag, we just set it to true.
									item.PropertyInfo.SetValue(this, true, null);
									break;
								}
							case CommandLineArgumentType.Property:
								{
									if (PropertyNotation != Notation.Detached)
									{
										throw new FrameworkException("Error in argument.", new ArgumentException(argument));
									}
									// for a switch we need to read the next argument
									++i;
									if (i >= arguments.Count)
									{
										throw new FrameworkException("Lacking value for argument.", new ArgumentException(argument));
									}
									string value = arguments[i];

									SetProperty(item.PropertyInfo, value);

									break;
								}

						}
					}
					// if this is not a property or flag we want to parse some more isn't a valid command line property if there was no '=' char
					else if (PropertyNotation == Notation.Compound
						// find the first '=' char
						&& argument.Contains('='))
					{
						int splitPos = argument.IndexOf('=');
						string namePart = argument.Substring(0, splitPos);
						string valuePart = argument.Substring(splitPos + 1);

						// find the property
						item = argumentProperties
							.FirstOrDefault(ap => ap.PropertyInfo.Name.ToUpperInvariant()                          == namePart.ToUpperInvariant());

						if (item != null)
							{
							if (item.Attribute.ArgumentType != CommandLineArgumentType.Property)
							{
								throw new FrameworkException("Error in argument: should be flag.", new ArgumentException(argument));
							}
							SetProperty(item.PropertyInfo, valuePart);
						}
						else if (unknownArgumentHandling == UnknownArgumentHandling.Fail)
						{
							throw new FrameworkException("Unknown argument: ", new ArgumentException(argument));
						}
					}
					else if (unknownArgumentHandling == UnknownArgumentHandling.Fail)
					{
						throw new FrameworkException("Unknown argument: ", new ArgumentException(argument));
					}

				}
				else
				{
					// its not a command line property, so a file
					files.Add(argument);
				}


			}
		}

		/// <summary>
		/// The list of files that are sucessfully parsed.
		/// </summary>
		public IList<string> Files
		{
			get { return files; }
		}

		/// <summary>
		/// Internal helper class for processing the command line options.
		/// </summary>
		private class ArgumentProperty
		{
			public PropertyInfo PropertyInfo { get; set; }
			public CommandLineArgumentAttribute Attribute { get; set; }
		}

		IEnumerable<ArgumentProperty> GetArgumentProperties()
		{
			return GetType().GetProperties().Select(item => new ArgumentProperty()
			{
				PropertyInfo = item,
				Attribute    = (CommandLineArgumentAttribute)item.GetCustomAttributes(typeof(CommandLineArgumentAttribute), inherit: false).Cast<CommandLineArgumentAttribute>().FirstOrDefault(),
			}).Where(property => property.Attribute != null);
		}

		void SetProperty(PropertyInfo propertyInfo, string value)
		{
			if (propertyInfo.PropertyType.IsEnum)
			{
				propertyInfo.SetValue(this, Enum.Parse(propertyInfo.PropertyType, value), null);
			}
			else
			{
				propertyInfo.SetValue(this, Convert.ChangeType(value, propertyInfo.PropertyType, CultureInfo.InvariantCulture), null);
			}
		}

		/// <summary>
		/// Generates the commandline from properties in the object.
		/// </summary>
		/// <returns>the commandline</returns>
		public string BuildCommandLine()
		{

			List<string> arguments = new List<string>(files.Select(file => QuotedString(file)));

			foreach (var argumentProperty in GetArgumentProperties())
			{


				switch (argumentProperty.Attribute.ArgumentType)
				{

					case CommandLineArgumentType.Flag:
						{
							if (Convert.ToBoolean(argumentProperty.PropertyInfo.GetValue(this, null), CultureInfo.InvariantCulture))
							{
								arguments.Add("-" + argumentProperty.PropertyInfo.Name);
							}
							break;
						}
					case CommandLineArgumentType.Property:
						{

							arguments.Add("-" + argumentProperty.PropertyInfo.Name + PropertyValueDelimiter + QuotedString(Convert.ToString(argumentProperty.PropertyInfo.GetValue(this, null), CultureInfo.InvariantCulture)));

							break;
						}
					default:
						{
							throw new FrameworkException("Unknown property type:", new InvalidOperationException(argumentProperty.ToString()));
						}
				}
			}

			return string.Join(" ", arguments.ToArray());
		}

		/// <summary>
		/// Converts a Cygwin style path (<tt>/cygdrive/c/...</tt> or <tt>/c/...</tt>) into a Windows path.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>The adapted file name, or the unchanged one if it is no Cygwin path.</returns>
		public static string CygwinAdaptFilename(string fileName)
		{
			if (fileName.StartsWith("/cygdrive/"))
			{
				string drive = fileName.Substring(10, 1);
				fileName = drive + ":" + fileName.Substring(11);
			}
			else if (fileName.StartsWith("/") && fileName.Length >= 3 && fileName[2] == '/')
			{
				string drive = fileName.Substring(1, 1);
				fileName = drive + ":" + fileName.Substring(2);
			}
			return fileName;
		}

		string PropertyValueDelimiter
		{
			get
			{

				switch (PropertyNotation)
				{
					case Notation.Compound:
						{
							return "=";
						}
					case Notation.Detached:
						{
							return " ";
						}
					default:
						{
							throw new FrameworkException("Unknown PropertyNotation:", new InvalidOperationException(((int)PropertyNotation).ToString(CultureInfo.InvariantCulture)));
						}
				}

			}
		}

		/// <summary>
		/// Encloses a string in quotes so it can be passed safely as an argument.
		/// </summary>
		/// <param name="value">The unquoted argument string.</param>
		/// <returns>A string with any required quotation marks.</returns>
		protected static string QuotedString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "\"\"";
			}

			if ((value.Contains(" ")) || (value.Contains("\t")))
			{
				if (value.Contains('"'))
				{
					throw new FrameworkException("", new ArgumentException("Quotation marks not allowed: ", value));
				}
				return "\"" + value + "\"";
			}
			return value;
		}
		/// <summary>
		/// Checks whether the given command string termines a switch argument. 
		/// </summary>
		/// <remarks>
		/// If a commandline is passed verbatim is allowed, only '<tt>-</tt>' (and '<tt>/</tt>') may be used as switch prefix
		/// is accepted as a switch prefix.
		/// </remarks>
		/// <param name="argument">The argument.</param>
		/// <returns>
		/// <c>true</c> if the argument is a switch; otherwise, <c>false</c>.
		/// </returns>
		bool IsSwitch(string argument)
		{
			return argument.StartsWith("-", StringComparison.Ordinal)
				|| (AllowSlashAsSwitchPrefix
					&& argument.StartsWith("/", StringComparison.Ordinal));
		}
	}
}
