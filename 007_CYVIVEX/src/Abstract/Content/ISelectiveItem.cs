/*
 * Items of a selectable list: a display text, plus a typed value set through Init.
 */
namespace CYVIVEX.Abstract.Content
{
    public interface ISelectiveItem
    {
        string DisplayText { get; }

    }

    public interface ISelectiveItem<T> : ISelectiveItem
    {
        T Value { get; }
        void Init(T value, string text);
    
    }
}
