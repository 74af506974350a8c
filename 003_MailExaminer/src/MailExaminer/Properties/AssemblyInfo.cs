using System.Runtime.CompilerServices;

// Reviewer shows the examiner's lists and MessageClass; the tests call BusinessLogic.
[assembly: InternalsVisibleTo("Reviewer")]
[assembly: InternalsVisibleTo("Security.Tests")]
