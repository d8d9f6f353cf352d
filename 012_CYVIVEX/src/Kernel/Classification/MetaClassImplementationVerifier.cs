namespace CYVIVEX.Kernel.Classification
{
	/// <summary>
	/// Verifies a meta class against the class classification that it implements.
	/// </summary>
	public class MetaClassImplementationVerifier : MetaPropertyImplementationVerifier, IImplementationVerifier<MetaClass>
	{
		/// <summary>
		/// Constructor for an implementation checker that verifies only the meta properties of the object.
		/// </summary>
		/// <param name="classifcationObject">The class containing the classification that the object must fulfill.</param>
		public MetaClassImplementationVerifier(MetaClass classifcationObject)
		{
			// Holds the classification whose required meta properties every tested meta class is
			// checked against.
			ClassificationObject = classifcationObject;
		}

		/// <summary>
		/// Tests a meta class whether it implements all requeriments of the containing class classification.
		/// </summary>
		/// <param name="obj">The meta class to test.</param>
		/// <returns>Returns true, if all requirements have been implemented.</returns>
		public virtual bool RequirementsImplemented(MetaClass obj)
		{
			// Checks all meta properties of the class, inherited ones included as far as
			// AllMetaProperties provides them; a null class fails.
			return obj != null && ContainsAllRequiredMetaProperties(obj.AllMetaProperties );
		}

		/// <summary>
		/// Tests a meta class whether it implements all requeriments of the containing class classification.
		/// </summary>
		/// <param name="obj">The meta class to test.</param>
		/// <param name="missingProperties">The meta class to test.</param>
		/// <returns>Returns true, if all requirements have been implemented.</returns>
		public virtual bool RequirementsImplemented(MetaClass obj, out CYVIVEXClassList<MetaProperty> missingProperties)
		{
			if(obj != null)
				return ContainsAllRequiredMetaProperties(obj.AllMetaProperties, false, out missingProperties);
			// A null class gives an empty missing list rather than null, so callers can loop over
			// the result without a null check.
			missingProperties =new  CYVIVEXClassList<MetaProperty>();
			return false;
		}
	}
}
