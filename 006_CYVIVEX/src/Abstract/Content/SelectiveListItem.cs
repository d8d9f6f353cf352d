/*
 * Value and display-text pair used as a SelectiveList entry; Init sets both at once.
 */
namespace CYVIVEX.Abstract.Content
{
	public class SelectiveListItem<T> : ISelectiveItem<T>
	{

		public virtual T Value {		
			get;
			set;
		}

		public virtual string DisplayText {
			get;
			set;
		}

		public virtual void Init (T value, string text)
		{
			this.Value = value;
			this.DisplayText = text;
		}
	}

}
