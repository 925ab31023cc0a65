using System.Runtime.CompilerServices;

// The symbols dispatcher takes its requests through an internal member; the tests hand them in.
[assembly: InternalsVisibleTo("Caltalix.Ucprobe.Tests")]
