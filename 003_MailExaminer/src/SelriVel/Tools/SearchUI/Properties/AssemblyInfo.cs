using System.Runtime.CompilerServices;

// The tests drive the Search panel's BusinessLogic and query builder, which are internal.
[assembly: InternalsVisibleTo("Security.Tests")]
