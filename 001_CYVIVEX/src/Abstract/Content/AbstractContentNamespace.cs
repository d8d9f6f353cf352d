// The files linked in from the client contracts (007) import CYVIVEX.Abstract.Content for the portable
// library's ICloneable. The server build takes none of its types (System.ICloneable serves), so the
// namespace is only declared here for those using lines.
namespace CYVIVEX.Abstract.Content
{
}
