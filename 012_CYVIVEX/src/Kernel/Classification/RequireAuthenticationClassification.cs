using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	/// <summary>
	/// Built-in classification identified by GUID; the constructor only sets its coded name,
	/// namespace and description.
	/// </summary>
	public class RequireAuthenticationClassification : SystemClassification
	{
		/// <summary>
		/// Global unique identifier for the meta class of the object
		/// </summary>
		public static Guid GUID = new Guid("B3F15445-0867-4EE7-8D29-2B2BC9665EE0");


		/// <summary>
		/// Initializes a new instance of the class RequireAuthenticationClassification.
		/// </summary>
		/// <param name="environment">
		/// Active application as a root of the containing objectmodel.
		/// </param>
		public RequireAuthenticationClassification(CYVIVEXEnvironment environment)
			: base(GUID, environment)
		{
            CodedName = "SYSCLS_REQUIRE_AUTHENTICATION";
			CodedNamespace = "System.Classification.Content";
			CodedDescription = "Require Authentication Classification Object";
		}
	}
}
