using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Ellemex.Framework.Toolkit
{
    public static class NamedFormatStringExtension
    {
        private interface IStringLookup
        {
            bool TryLookup(string key, out string value);
        }

        private class StringDictionaryLookup : IStringLookup
        {
            private Dictionary<string, string> dict;

            public StringDictionaryLookup(Dictionary<string, string> dict)
            {
                this.dict = dict;
            }

            public bool TryLookup(string key, out string value)
            {
                return dict.TryGetValue(key, out value);
            }
        }

        private class ReflectionLookup : IStringLookup
        {
            private object obj;

            public ReflectionLookup(object obj)
            {
                this.obj = obj;
            }

            public bool TryLookup(string key, out string value)
            {
                PropertyInfo property = obj.GetType().GetProperty(key);
                bool found = property != null;
                value = found ? property.GetValue(obj, null)?.ToString() : "";
                return found;
            }
        }

        private const char groupStartSequence = '[';

        private const int groupStartSequenceLength = 1;

        private const char groupEndSequence = ']';

        private const int groupEndSequenceLength = 1;

        private static string NamedFormat(string format, IStringLookup lookup, bool strict, bool allowForeignTags)
        {
            if (format == null)
            {
                if (strict)
                    throw new ArgumentNullException("format");
                return null;
            }
            StringBuilder result = new StringBuilder();
            int formatItemNumber = 0;
            int readIndex = 0;
            while (readIndex < format.Length)
            {
                int endOfGroupSequence, startOfGroupSequence = format.IndexOf(groupStartSequence, readIndex);
                if (startOfGroupSequence < 0)
                    break;
                endOfGroupSequence = format.IndexOf(groupEndSequence, startOfGroupSequence);
                if (endOfGroupSequence < 0)
                {
                    string err = string.Format(CultureInfo.InvariantCulture, "Format item #{0} not closed", formatItemNumber);
                    Logger.Warn(err);
                    if (strict)
                        throw new FormatException(err);
                    return null;
                }
                result.Append(format.Substring(readIndex, startOfGroupSequence - readIndex));
                readIndex = endOfGroupSequence + 1;
                string key = format.Substring(startOfGroupSequence + 1, endOfGroupSequence - startOfGroupSequence - 1);
                string s;

                if (!lookup.TryLookup(key, out s) || s == null)
                {
                    if (allowForeignTags)
                        s = "[" + key + "]";
                    else
                    {
                        if (strict)
                            throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Replacement not supplied for format item #{0}", formatItemNumber));
                        return null;
                    }
                }
                result.Append(s);
                ++formatItemNumber;
            }
            if (readIndex < format.Length)
                result.Append(format.Substring(readIndex));

            return result.ToString();
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their value.
        /// If a property is not found obj has no proprty with this name, throws an exception.
        /// </summary>
        public static string NamedFormat(this string format, object source)
        {
            return NamedFormat(format, new ReflectionLookup(source), true, false);
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their dict value.
        /// </summary>
        public static string NamedFormat(this string format, Dictionary<string, string> dict)
        {
            return NamedFormat(format, new StringDictionaryLookup(dict), true, false);
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their dict value.
        /// </summary>
        /// <param name="format">The string to format.</param>
        /// <param name="args">This function takes an even sequence of key/value pairs.</param>
        /// <returns>Formatted string.</returns>
        public static string NamedFormat(this string format, params string[] args)
        {
            if (args == null)
                throw new ArgumentNullException("args");
            if (args.Length % 2 == 1)
                throw new ArgumentException("Number of format arguments must be even");
            Dictionary<string, string> dict = new Dictionary<string, string>(args.Length / 2);
            for (int i = 0; i < args.Length / 2; i++)
                dict.Add(args[2 * i], args[2 * i + 1]);
            return NamedFormat(format, new StringDictionaryLookup(dict), true, false);
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their dict value.
        /// </summary>
        /// <param name="format">The string to format.</param>
        /// <param name="entries">This function takes a sequence of KeyValuePair entries.</param>
        /// <returns>Formatted string.</returns>
        public static string NamedFormat(this string format, params KeyValuePair<string, string>[] entries)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (entries != null)
                foreach (KeyValuePair<string, string> keyValueEntry in entries)
                    dict.Add(keyValueEntry.Key, keyValueEntry.Value);
            return NamedFormat(format, new StringDictionaryLookup(dict), true, false);
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their dict value.
        /// If the substitution cannot be done, returns null.
        /// </summary>
        public static string TryNamedFormat(this string format, Dictionary<string, string> dict)
        {
            return NamedFormat(format, new StringDictionaryLookup(dict), false, true);
        }

        /// <summary>
        /// Return a new string in which all properties delimited by groupStartSequence..groupEndSequence
        /// are replaced by their dict value.
        /// If the substitution cannot be done, returns null.
        /// </summary>
        public static string TryNamedFormat(this string format, Dictionary<string, string> dict, bool allowForeignTags)
        {
            return NamedFormat(format, new StringDictionaryLookup(dict), false, allowForeignTags);
        }
    }
}
