using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CalriTix.Tests")]
