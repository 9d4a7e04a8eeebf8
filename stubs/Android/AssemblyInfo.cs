// Stand-in assembly: its host-facing members are internal, for the Launcher and the tests.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Launcher")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TermDroid.Tests")]
