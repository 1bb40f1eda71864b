using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TaldaTix.Tests")]
