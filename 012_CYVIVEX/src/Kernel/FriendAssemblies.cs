// The data layer (CYVIVEX.Data, part 008) reads and writes property values, query criteria and
// system objects through kernel members that are internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CYVIVEX.Data")]
