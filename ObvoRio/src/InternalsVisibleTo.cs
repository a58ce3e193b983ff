using System.Runtime.CompilerServices;

// The tests reach the settings and the update file reader (internal) directly.
[assembly: InternalsVisibleTo("ObvoRio.Tests")]
