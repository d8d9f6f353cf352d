/*
 * Callback signature for a property value change, carrying untyped change arguments.
 */
namespace CYVIVEX.Abstract.Content
{
    public delegate void PropertyChangedHandler(IProperty sender, IValueChangedArgs e);
}
