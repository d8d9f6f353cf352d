// The data layer's tests reach its internal statement builders and DAOs.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Data.Tests")]
