/*
 * One signature shared by all three manager events; handlers cast the args to the specific
 * subtype.
 */
namespace CYVIVEX.Interface
{
	public delegate void InterfaceManagerEventHandler(object sender, InterfaceManagerEventArgs e);
}
