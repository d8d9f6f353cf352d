using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	/// <summary>
	/// Built-in classification for live value attributes, identified by GUID; the constructor only
	/// sets its coded name, namespace and description.
	/// </summary>
	public class LiveValueAttributeClassification : SystemClassification
	{
		/// <summary>
		/// Global unique identifier for the meta class of the object
		/// </summary>
		public static Guid GUID = new Guid("CE3FAB87-A142-4ABA-A127-BD8654999E5C");


		/// <summary>
		/// Initializes a new instance of the class LiveValueAttributeClassification.
		/// </summary>
		/// <param name="environment">
		/// Active application as a root of the containing objectmodel.
		/// </param>
		public LiveValueAttributeClassification(CYVIVEXEnvironment environment)
			: base(GUID, environment)
		{
            CodedName = "SYSCLS_LIVEVALUE_ATTRIBUTE";
			CodedNamespace = "System.Classification.Content";
			CodedDescription = "Live Value Attribute Classification Object";
		}
	}
}
