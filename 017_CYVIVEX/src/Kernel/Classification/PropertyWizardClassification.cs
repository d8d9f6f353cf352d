/*
 * Marker classification that adds no properties or behaviour beyond its base, told apart from
 * others only by the fixed GUID it returns as ClassificationUID.
 */
using System;
using CYVIVEX.Library.Interfaces;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class PropertyWizardClassification : BaseClassification, IPropertyWizardClassification
    {
        public static readonly Guid GUID = new Guid("8F645BD9-6357-417E-9638-073FBC17B833");

        public PropertyWizardClassification(string sessionId)
            : base(sessionId)
        {

        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

    }
}
