using System.Collections.Generic;
using Ellemex.Framework.Toolkit;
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
        }

        [Fact]
        public void CommandLineSetsFlagsPropertiesAndFiles()
        {
            var args = new Args();
            args.ParseArguments(new List<string> { "-v", "-output=out.txt", "a.iso" }, CommandLineProcessor.UnknownArgumentHandling.Fail);
            Assert.True(args.Verbose);
            Assert.Equal("out.txt", args.Output);
            Assert.Contains("a.iso", args.Files);
        }
    }
}
