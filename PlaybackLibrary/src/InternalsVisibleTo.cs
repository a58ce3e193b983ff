using System.Runtime.CompilerServices;

// The tests reach the disc players (internal) directly.
[assembly: InternalsVisibleTo("ObvoRio.Tests")]
