/*
 * Lists the content objects of a view as Result. Without CYVIVEXObject the view's root objects are
 * returned, otherwise the children of that object. With Sorted set, the view's sort information
 * list is used instead, and GetSortedViewChildren unwraps it into a plain content list.
 */
using System;
using System.Activities;
using System.Collections.Generic;

using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
	[Category("CYVIVEX Object Primitives")]
    [System.ComponentModel.Designer(typeof(CYVIVEXQueryActivityDesigner))]
    public class GetObjectsByView : NativeActivity<CYVIVEXClassList<ContentClass>>, IUBIKActivity
	{
        [RequiredArgument]
		public InArgument<View> View { get; set; }
		[System.ComponentModel.DefaultValueAttribute(false)]
		public InArgument<bool> Sorted { get; set; }

        public InArgument<BaseClass> CYVIVEXObject { get; set; }


		protected override void Execute(NativeActivityContext context)
		{
			View v = View.Get(context);
			ContentClass o = CYVIVEXObject.Get<ContentClass>(context);
			bool sort = Sorted.Get(context);

            CYVIVEXClassList<ContentClass> result;

			// A null object selects the root level, and any non-null object selects its children
			// as the view defines them.
			if (o == null)
            {
				if (sort)
					result = GetSortedViewChildren(v.SortedRootObjects());
				else
					result = v.RootObjects();
            }
            else
            {
				if (sort)
					result = GetSortedViewChildren(v.SortedChildren(o));
				else
					result = v.Children(o);
            }

            this.Result.Set(context, result);
		}

		/// <summary>
		/// Keeps the list order and skips entries whose object is missing or not a ContentClass; a
		/// null list gives an empty, non-null result.
		/// </summary>
		private CYVIVEXClassList<ContentClass> GetSortedViewChildren(List<ViewSortInformation> list)
		{
			CYVIVEXClassList<ContentClass> result = new CYVIVEXClassList<ContentClass>();

			if (list != null)
			{
				foreach (ViewSortInformation info in list)
				{
					if (info.ContentObject != null && info.ContentObject is ContentClass)
					{
						result.Add((ContentClass)info.ContentObject);
					}
				}
			}

			return result;
		}
	}
}
