// The data layer (CYVIVEX.Data, part 008) reads and writes property values, query criteria and
// system objects through kernel members that are internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CYVIVEX.Data")]
// The web service (CYVIVEX.Service, part 002) reaches the session list, origin contents, application preloading,
// group right and view cache evaluation, push data and new object identities through internal members.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CYVIVEX.Service")]
