using System.Runtime.CompilerServices;

// The screen models read the target's structures through internal members; the tests call them.
[assembly: InternalsVisibleTo("Caltalix.Ucprobe.Tests")]
