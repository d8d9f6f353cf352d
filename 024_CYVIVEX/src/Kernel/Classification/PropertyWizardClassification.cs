/*
 * Marker classification for the property wizard, holding only a fixed, read-only identifier; it
 * adds no property names or accessors.
 */
using CYVIVEX.Abstract.Content;
using System;


namespace CYVIVEX.Kernel.Classification
{
    public class PropertyWizardClassification : BaseClassification, IPropertyWizardClassification
    {
        public static readonly Guid GUID = new Guid("8F645BD9-6357-417E-9638-073FBC17B833");

        public override Guid ClassificationUID
        {
            get { return PropertyWizardClassification.GUID; }
        }
    }
}
