/*
 * Splits a sequence of command-line tokens into switches and plain arguments. Each token is tested
 * against one pattern. Matching tokens become entries in a case-insensitive dictionary, and every
 * other token keeps its place in a read-only argument list.
 */
namespace EvdaZa
{
  using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
  using System.Text.RegularExpressions;

  /// <summary>
  /// Represents a command line.
  /// </summary>
  public class CommandLine
  {
    /// <summary>
    /// Parses a command line and returns a <see cref="CommandLine"/> object.
    /// </summary>
    /// <param name="args">Command line arguments.</param>
    /// <returns>A parsed instance as a <see cref="CommandLine"/> object.</returns>
    public static CommandLine Parse(IEnumerable<string> args)
    {
      return new CommandLine(args);
    }

    /// <summary>
    /// Private, so instances only come from Parse.
    /// </summary>
    private CommandLine(IEnumerable<string> args)
    {
      var arguments = new List<string>();
      // Keys ignore case, so "-A" and "-a" share one entry, and a later duplicate overwrites the
      // earlier value.
      this.Switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      foreach (var arg in args)
      {
        var match = switchPattern.Match(arg);

        if (match.Success)
        {
          var option = match.Groups[1].Value;

          // A bare "-verbose" stores "True". "-out=a.txt" stores "a.txt", and "-out=" stores an
          // empty string because group 2 still matched the "=".
          if (string.IsNullOrEmpty(match.Groups[2].Value))
          {
            this.Switches[option] = bool.TrueString;
          }
          else
          {
            this.Switches[option] = match.Groups[3].Value;
          }
        }
        else
        {
          // A lone "-" or "/" lands here, because the pattern needs at least one word character
          // after the prefix.
          arguments.Add(arg);
        }
      }

      this.Arguments = new ReadOnlyCollection<string>(arguments);
    }

		/// <summary>
    /// Gets all arguments.
    /// </summary>
	  public ReadOnlyCollection<string> Arguments { get; private set; }

    /// <summary>
    /// Gets all switches and values.
    /// </summary>
    public IDictionary<string, string> Switches { get; private set; }

    /// <summary>
    /// Anchored only at the start, so "-a:b" matches as switch "a" with no value and ":b" is
    /// dropped, and a path like "/usr/bin" is read as switch "usr".
    /// </summary>
    static Regex switchPattern = new Regex(@"^[-/](\w+)(=(.*))?", RegexOptions.Compiled);
  }
}
