/*
 * Exercises the command-line, named-format, filter and exception helpers of
 * Ellemex.Framework.Toolkit. Args declares a flag, a short-named property and an enum property.
 * ParseArguments fills those properties and Files from the arguments, and BuildCommandLine writes
 * them back. DetachedArgs makes a property take its value from the next argument instead of after
 * "=". The other tests drive NamedFormat and TryNamedFormat, chains of string and node-attribute
 * filters and their clones, and the IsComException and IsIORelatedException checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Toolkit.SimpleTreeProvider;
using Ellemex.Framework.Toolkit.TreeProvider;
using Xunit;

namespace ObvoRio.Tests
{
    public class ToolkitTests
    {
        private class Args : CommandLineProcessor
        {
            [CommandLineArgument(CommandLineArgumentType.Flag, "v")]
            public bool Verbose { get; set; }

            [CommandLineArgument(CommandLineArgumentType.Property, "o")]
            public string Output { get; set; }

            [CommandLineArgument(CommandLineArgumentType.Property)]
            public DayOfWeek Day { get; set; }
        }

        private class DetachedArgs : Args
        {
            public DetachedArgs() { PropertyNotation = Notation.Detached; }
        }

        static Args Parse(Args args, CommandLineProcessor.UnknownArgumentHandling unknown, params string[] line)
        {
            args.ParseArguments(line, unknown);
            return args;
        }

        [Fact]
        public void CommandLineSetsFlagsPropertiesAndFilesAndBuildsThemBack()
        {
            // "/v" shows that a slash prefix works like "-", and "-output" that full names match
            // in any case; the unprefixed last argument lands in Files.
            var args = Parse(new Args(), CommandLineProcessor.UnknownArgumentHandling.Fail, "/v", "-output=out.txt", "-Day=Friday", "my disc.iso");
            Assert.True(args.Verbose);
            Assert.Equal("out.txt", args.Output);
            Assert.Equal(DayOfWeek.Friday, args.Day);
            Assert.Equal(new[] { "my disc.iso" }, args.Files);
            // Files come first, quoted for the space, then each property under its full name in
            // declaration order, with Verbose as a bare flag.
            Assert.Equal("\"my disc.iso\" -Verbose -Output=out.txt -Day=Friday", args.BuildCommandLine());
        }

        [Fact]
        public void CommandLineDetachedNotationTakesTheNextArgument()
        {
            var args = Parse(new DetachedArgs(), CommandLineProcessor.UnknownArgumentHandling.Fail, "-o", "out.txt");
            Assert.Equal("out.txt", args.Output);
            // Verbose is false and left out, while Day is never given yet prints its default,
            // Sunday.
            Assert.Equal("-Output out.txt -Day Sunday", args.BuildCommandLine());
            // A detached property with nothing after it throws instead of staying unset.
            Assert.Throws<FrameworkException>(() => Parse(new DetachedArgs(), CommandLineProcessor.UnknownArgumentHandling.Fail, "-o"));
        }

        [Fact]
        public void CommandLineRejectsWhatItCannotParse()
        {
            var fail = CommandLineProcessor.UnknownArgumentHandling.Fail;
            Assert.Throws<FrameworkException>(() => Parse(new Args(), fail, "-x"));
            // A flag takes no value, so "-verbose=1" fails.
            Assert.Throws<FrameworkException>(() => Parse(new Args(), fail, "-verbose=1"));
            // Without Detached, "-o" needs "=value", so the bare "-o" throws under Fail.
            Assert.Throws<FrameworkException>(() => Parse(new Args(), fail, "-o", "out.txt"));
            var ignored = Parse(new Args(), CommandLineProcessor.UnknownArgumentHandling.Ignore, "-x", "-x=1");
            Assert.Empty(ignored.Files);
            // With Ignore, both "-x" forms are dropped without reaching Files; the unset Output is
            // written as an empty quoted value.
            Assert.Equal("-Output=\"\" -Day=Sunday", ignored.BuildCommandLine());
        }

        [Fact]
        public void CygwinPathsBecomeDrivePaths()
        {
            Assert.Equal("c:/video/a.iso", CommandLineProcessor.CygwinAdaptFilename("/cygdrive/c/video/a.iso"));
            // A single-letter first segment is read as a drive, while "/video" is longer and left
            // as it is.
            Assert.Equal("d:/a.iso", CommandLineProcessor.CygwinAdaptFilename("/d/a.iso"));
            Assert.Equal("/video/a.iso", CommandLineProcessor.CygwinAdaptFilename("/video/a.iso"));
        }

        [Fact]
        public void NamedFormatReplacesKeysFromPropertiesAndPairs()
        {
            Assert.Equal("Disc 2 of 3", "Disc [Index] of [Count]".NamedFormat(new { Index = 2, Count = 3 }));
            // The params form takes keys and values in turn.
            Assert.Equal("Disc 2 of 3", "Disc [Index] of [Count]".NamedFormat("Index", "2", "Count", "3"));
            Assert.Equal("Disc 2", "Disc [Index]".NamedFormat(new KeyValuePair<string, string>("Index", "2")));
        }

        [Fact]
        public void NamedFormatStrictThrowsAndTryReturnsNullOrKeepsForeignTags()
        {
            var dict = new Dictionary<string, string> { { "Index", "2" } };
            // Strict NamedFormat throws on a key it cannot fill ([Count]) and on an unclosed
            // bracket; an odd number of key/value strings is an ArgumentException.
            Assert.Throws<FormatException>(() => "[Index] of [Count]".NamedFormat(dict));
            Assert.Throws<FormatException>(() => "[Index".NamedFormat(dict));
            Assert.Throws<ArgumentException>(() => "[Index]".NamedFormat("Index"));
            Assert.Throws<ArgumentNullException>(() => ((string)null).NamedFormat(dict));
            // TryNamedFormat keeps an unknown tag by default; passing false makes it return null
            // instead, as it also does for bad syntax and null input.
            Assert.Equal("2 of [Count]", "[Index] of [Count]".TryNamedFormat(dict));
            Assert.Null("[Index] of [Count]".TryNamedFormat(dict, false));
            Assert.Null("[Index".TryNamedFormat(dict));
            Assert.Null(((string)null).TryNamedFormat(dict));
        }

        [Fact]
        public void StringFiltersPassWhitelistedUnrepeatedLines()
        {
            var words = new BlackWhiteStringFilter();
            words.AddToWhitelist(new[] { "title", "chapter" });
            words.AddToBlacklist(new[] { "debug" });
            var filter = new CompositeStringFilter();
            filter.AddFilter(words);
            filter.AddFilter(new UniqFilter());

            // A line passes only if it holds a whitelisted word, holds no blacklisted one and
            // differs from the line before.
            Assert.True(filter.Allow("title 1"));
            Assert.False(filter.Allow("title 1"));
            Assert.False(filter.Allow("menu"));
            Assert.False(filter.Allow("chapter debug"));
            Assert.True(filter.Allow("chapter 2"));

            // The assertions show UniqFilter refuses only a repeat of the previous line: "title 1"
            // passes again after "chapter 2". The clone carries that last line, so it refuses
            // "chapter 2", but its state is separate, since the original still passes "title 1"
            // afterwards.
            var copy = filter.Clone();
            Assert.False(copy.Allow("chapter 2"));
            Assert.True(copy.Allow("title 1"));
            Assert.True(filter.Allow("title 1"));
            Assert.Throws<ArgumentNullException>(() => words.Allow(null));
        }

        [Fact]
        public void AttributeFiltersNeedSomeFlagsAndForbidOthers()
        {
            NodeAttributes a = (NodeAttributes)1, b = (NodeAttributes)2, c = (NodeAttributes)4;
            Func<NodeAttributes, SimpleNodeInfo> node = attrib => new SimpleNodeInfo(new Uri("file:///disc"), "disc", attrib, SpecialPlace.None);
            // The first filter needs a (1) and forbids b (2); the second needs nothing and forbids
            // c (4). A node must satisfy both.
            var filter = new CompositeAttributesFilter(new SimpleAttributesFilter(a, b), new SimpleAttributesFilter(NodeAttributes.None, c));

            Assert.True(filter.Allow(node(a)));
            Assert.False(filter.Allow(node(NodeAttributes.None)));
            // a|b = 3 carries the forbidden b; the clone keeps both filters, so a|c = 5 fails on
            // c.
            Assert.False(filter.Allow(node(a | b)));
            Assert.False(filter.Clone().Allow(node(a | c)));
            // A composite holding a single null filter lets b through, though the pair above would
            // refuse it for lacking a.
            Assert.True(new CompositeAttributesFilter((INodeFilter)null).Allow(node(b)));
        }

        [Fact]
        public void ExceptionsAreClassifiedAsComOrIoRelated()
        {
            // InvalidCastException and ArgumentNullException also count as COM exceptions, while a
            // plain IOException does not.
            Assert.True(new COMException().IsComException());
            Assert.True(new InvalidCastException().IsComException());
            Assert.True(new ArgumentNullException().IsComException());
            Assert.False(new IOException().IsComException());

            // WebException and UnauthorizedAccessException are grouped with file errors;
            // InvalidOperationException is not.
            Assert.True(new FileNotFoundException().IsIORelatedException());
            Assert.True(new WebException().IsIORelatedException());
            Assert.True(new UnauthorizedAccessException().IsIORelatedException());
            Assert.False(new InvalidOperationException().IsIORelatedException());
        }
    }
}
