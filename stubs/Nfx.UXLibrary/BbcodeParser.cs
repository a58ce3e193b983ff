// Stand-in for Ellemex.Framework.UXLibrary.Helper.Bbcode of the maker's UX library (Nfx.UXLibrary):
// turns text with [b], [i], [u] and [url] / [url=address] tags into WPF inlines (UXMessageBox's BbcodeConverter).
// Brackets that form no known tag stay text; a tag closed out of order or left open raises BbcodeException.
// A link carries its address but opens nothing when clicked (no network here).
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
    public class BbcodeException : Exception
    {
        public BbcodeException(string message)
            : base(message)
        {
        }
    }

    public static class BbcodeParser
    {
        private static readonly string[] Tags = { "b", "i", "u", "url" };

        private sealed class OpenTag
        {
            public string Name;
            public Span Span;
            public StringBuilder Text = new StringBuilder();
        }

        public static IEnumerable<Inline> Parse(string bbcode)
        {
            if (bbcode == null)
            {
                throw new ArgumentNullException("bbcode");
            }

            List<Inline> result = new List<Inline>();
            Stack<OpenTag> open = new Stack<OpenTag>();
            int pos = 0;
            while (pos < bbcode.Length)
            {
                int start = bbcode.IndexOf('[', pos);
                int end = start < 0 ? -1 : bbcode.IndexOf(']', start);
                if (end < 0)
                {
                    AddText(result, open, bbcode.Substring(pos));
                    break;
                }

                string tag = bbcode.Substring(start + 1, end - start - 1);
                bool closing = tag.StartsWith("/", StringComparison.Ordinal);
                string name = (closing ? tag.Substring(1) : tag.Split('=')[0]).Trim().ToLowerInvariant();
                string argument = !closing && tag.Contains("=") ? tag.Substring(tag.IndexOf('=') + 1).Trim().Trim('"') : null;
                if (Array.IndexOf(Tags, name) < 0)
                {
                    // not a tag: keep the bracket as text
                    AddText(result, open, bbcode.Substring(pos, start + 1 - pos));
                    pos = start + 1;
                    continue;
                }

                AddText(result, open, bbcode.Substring(pos, start - pos));
                pos = end + 1;
                if (!closing)
                {
                    open.Push(new OpenTag { Name = name, Span = CreateSpan(name, argument) });
                    continue;
                }

                if (open.Count == 0 || open.Peek().Name != name)
                {
                    throw new BbcodeException("Unexpected closing tag [/" + name + "] at " + start);
                }
                OpenTag done = open.Pop();
                Hyperlink link = done.Span as Hyperlink;
                if (link != null && link.NavigateUri == null)
                {
                    link.NavigateUri = ToUri(done.Text.ToString());
                }
                Add(result, open, done.Span);
                if (open.Count > 0)
                {
                    open.Peek().Text.Append(done.Text);
                }
            }

            if (open.Count > 0)
            {
                throw new BbcodeException("Tag [" + open.Peek().Name + "] is not closed");
            }
            return result;
        }

        private static Span CreateSpan(string name, string argument)
        {
            switch (name)
            {
                case "b":
                    return new Bold();
                case "i":
                    return new Italic();
                case "u":
                    return new Underline();
                default:
                    Hyperlink link = new Hyperlink();
                    if (argument != null)
                    {
                        link.NavigateUri = ToUri(argument);
                    }
                    return link;
            }
        }

        private static Uri ToUri(string address)
        {
            Uri uri;
            if (!Uri.TryCreate(address.Trim(), UriKind.Absolute, out uri))
            {
                throw new BbcodeException("Not an address: " + address);
            }
            return uri;
        }

        private static void AddText(List<Inline> result, Stack<OpenTag> open, string text)
        {
            if (text.Length == 0)
            {
                return;
            }
            if (open.Count > 0)
            {
                open.Peek().Text.Append(text);
            }
            Add(result, open, new Run(text));
        }

        private static void Add(List<Inline> result, Stack<OpenTag> open, Inline inline)
        {
            if (open.Count > 0)
            {
                open.Peek().Span.Inlines.Add(inline);
            }
            else
            {
                result.Add(inline);
            }
        }
    }
}
