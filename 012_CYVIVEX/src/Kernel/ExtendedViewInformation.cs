/*
 * Holds the session handed to query evaluation as extra view information.
 */
namespace CYVIVEX.Kernel
{
  public class ExtendedViewInformation : IExtendedViewInformation
  {
    public CYVIVEXSession Session { get ; set ; }
  }
}
