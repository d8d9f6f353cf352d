namespace CYVIVEX.WorkflowBase.Activities
{
	using System.Activities;
	using System.Activities.Statements;
	using System.Activities.Validation;
	using System.Activities.XamlIntegration;
	
	using Microsoft.VisualBasic.Activities;

	using CYVIVEX.Kernel;
	
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.WorkflowBase.Attributes;
	using System.Security.Permissions;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System;
	using System.Linq.Expressions;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using CYVIVEX.WorkflowBase;
	using CYVIVEX.WorkflowBase.Designers;

	
	/// <summary>
	/// Deletes the BaseClass instance
	/// </summary>
	[@Category("CYVIVEX Object Primitives")]
	[Designer(typeof(CYVIVEXDeleteActivityDesigner))]
	public class DeleteObject : NativeActivity<bool>, IUBIKActivity
	{
		/// <summary>
		/// Get or sets the CYVIVEXObject instance, which should be deleted
		/// </summary>
		/// <value>The CYVIVEXObject instance, which should be deleted.</value>
		[RequiredArgument]
		public InArgument<BaseClass> CYVIVEXObject { get; set; }

		/// <summary>
		/// Defines, if the deletion is a shallow deletion or not.
		/// </summary>
		/// <value>If deletion should be shallow, this has to be a bool instance initialized with true.</value>
		public InArgument<bool> ShallowDelete { get; set; }
		
		/// <summary>
		/// An unbound ShallowDelete reads as false, so a full Delete is the default. Result carries
		/// the kernel's return value.
		/// </summary>
		protected override void Execute(NativeActivityContext context)
		{
			var ubikobject = CYVIVEXObject.Get(context);
			var shallow = ShallowDelete.Get(context);
			if(shallow) Result.Set(context, ubikobject.ShallowDelete());
			else Result.Set(context, ubikobject.Delete());
		}
	}

	/// <summary>
	/// Saves the BaseClass instance.
	/// </summary>
	[@Category("CYVIVEX Object Primitives")]
	[Designer(typeof(CYVIVEXSaveActivityDesigner))]
	public class SaveObject : NativeActivity<bool>, IUBIKActivity
	{
		/// <summary>
		/// Get or sets the CYVIVEXObject instance, which should be saved
		/// </summary>
		/// <value>The CYVIVEXObject instance, which should be saved.</value>
		[RequiredArgument]
		public InArgument<BaseClass> CYVIVEXObject { get; set; }

		/// <summary>
		/// Defines, if the save is a shallow save or not.
		/// </summary>
		/// <value>If save should be shallow, this has to be a bool instance initialized with true.</value>
		public InArgument<bool> ShallowSave { get; set; }
		
		/// <summary>
		/// An unbound ShallowSave reads as false, so a full Save is the default. Result carries the
		/// kernel's return value.
		/// </summary>
		protected override void Execute(NativeActivityContext context)
		{
			var ubikobject = CYVIVEXObject.Get(context);
			var shallow = ShallowSave.Get(context);
			if(shallow) Result.Set(context, ubikobject.ShallowSave());
			else Result.Set(context, ubikobject.Save());
		}
		
	}
	
	/// <summary>
	/// Sets the propertyvalue of a BaseClass Instance. If index is initialized, the operation is equal to Set(#Index, #Value), otherwhise Set(#Value).
	/// </summary>
	[@Category("CYVIVEX Object Primitives")]
	[Designer(typeof(CYVIVEXDefaultActivityDesigner))]
	public class SetPropertyValue : NativeActivity<bool>, IUBIKActivity
	{
		/// <summary>
		/// The BaseClass instance for which the property value is set
		/// </summary>
		/// <value>
		/// The BaseClass instance.
		/// </value>
		[RequiredArgument]
		public InArgument<BaseClass> CYVIVEXObject { get; set; }
		
		/// <summary>
		/// The name of the property for which the value is set
		/// </summary>
		/// <value>
		/// The name of the property.
		/// </value>
		[RequiredArgument]
		public InArgument<string> PropertyName { get; set; }
		
		/// <summary>
		/// If Index is initialized, the value is set on this index position, else the value is set on the whole property.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public InArgument<int> Index { get; set; }

		/// <summary>
		/// The Value
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public InArgument<object> Value { get; set; }
		
		protected override void Execute(NativeActivityContext context)
		{
			var success = false;
			var index = -1;
			
			// Checks Expression instead of the value, so an Index bound to 0 sets position 0, and
			// an unbound Index passes -1 for the whole property.
			if(Index.Expression != null) index = Index.Get(context);
			var ubikobject = CYVIVEXObject.Get(context);
			var propertyname = PropertyName.Get(context);
			var value = Value.Get(context);
			
			// With a null object or an empty property name, TrySetValue is not called and Result
			// is false.
			if(ubikobject != null && !String.IsNullOrEmpty(propertyname))
			{
				success = ubikobject.TrySetValue(propertyname, index, value);
			}				
			Result.Set(context, success);			
		}
		
	}
	
	/// <summary>
	/// Create a new instance of an RelationalObject
	/// </summary>
	[@Category("CYVIVEX Object Primitives")]
	[Designer(typeof(CYVIVEXDefaultActivityDesigner))]
	public class CreateInstance : NativeActivity<RelationalObject>, IUBIKActivity
	{
		/// <summary>
		/// The MetaClass
		/// </summary>
		/// <value>
		/// The meta class.
		/// </value>
		[RequiredArgument]
		public InArgument<MetaClass> MetaClass { get; set; }
		
		protected override void Execute(NativeActivityContext context)
		{
			// MetaClass must be non-null, because it is dereferenced directly.
			var mclass = MetaClass.Get(context);
			var instance = mclass.CreateNewInstance();
			
			Result.Set(context, instance);
		}
		
	}
	
	/// <summary>
	/// Create a new instance of type T of an RelationalObject
	/// </summary>
	[@Category("CYVIVEX Object Primitives")]
	[@DisplayName("CreateInstance<T>")]
	[Designer(typeof(CYVIVEXDefaultActivityDesigner))]
	public class CreateInstance<T> : NativeActivity<T>, IUBIKActivity
	{
		/// <summary>
		/// The MetaClass
		/// </summary>
		/// <value>
		/// The meta class.
		/// </value>
		[RequiredArgument]
		public InArgument<MetaClass> MetaClass { get; set; }
		
		/// <summary>
		/// Result is null when the created instance is not a T. Example: a metaclass producing a
		/// different subclass than T gives null rather than an exception.
		/// </summary>
		protected override void Execute(NativeActivityContext context)
		{
			var mclass = MetaClass.Get(context);
			var instance = mclass.CreateNewInstance();
			
			if(instance is T)
			Result.Set(context, (T)(object)instance);
			else Result.Set(context, null);
		}
		
	}
}
