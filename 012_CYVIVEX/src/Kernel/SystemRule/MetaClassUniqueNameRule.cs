/*
 * Uniqueness rule for meta class names. It queries meta classes whose compared property value
 * equals the proband's, adds a class-type criterion that separates MetaProxy probands from the
 * rest, and fails when any match remains. Only MetaClass probands are checked, and anything else
 * passes.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.SystemRule
{
    internal class MetaClassUniqueNameRule : UniqueNameRule
    {
        private static string c_Name = "SysRule.MetaClassUniqueName";


        public MetaClassUniqueNameRule(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }


        protected override string myName
        {
            get { return c_Name; }
        }

        public override bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            violated = new CYVIVEXClassList<RuleItem>();
            if (proband != null && proband is MetaClass)
            {
                //get meta meta meta class
                MetaClass metaMeta = m_environment.GetSystemMetaClass(SystemObjects.METACLASS);
                string compare1;
                if (metaMeta != null && this.TryGetCompareValue(proband, out compare1))
                {
                    Query searchProperty = InitializeSearchForPropertyValueQuery(metaMeta, proband, compare1);
                    string classTypeMetaPropertyName = "";
                    if (m_environment.TryGetSystemString(SystemStrings.CLASSTYPE, out classTypeMetaPropertyName))
                    {
                        // MetaProxy probands are compared only with classes whose class type
                        // equals 141, and other probands only with classes whose class type
                        // differs from it. No criterion is added if the CLASSTYPE system string is
                        // missing.
                        if (proband is CYVIVEX.Interface.MetaProxy)
                        {
                            searchProperty.AddSearchCriterion<int>(classTypeMetaPropertyName, -1, 141, QuerySearchItemOperator.Equals, true);
                        }
                        else
                        {
                            searchProperty.AddSearchCriterion<int>(classTypeMetaPropertyName, -1, 141, QuerySearchItemOperator.NotEqual, true);
                        }
                    }
                    CYVIVEXClassList<BaseClass> result = searchProperty.Evaluate();


                    if (result != null)
                    {
                        // Matches whose organizational-system-object flag differs from the
                        // proband's are dropped, so these are not counted against ordinary meta
                        // classes.
                        result.RemoveAll(mc => mc.IsOrganizationalSystemObject() != proband.IsOrganizationalSystemObject());
                    }

                    if (result != null && result.Count > 0)
                    {
                        // Passes the proband's name as propertyName and CheckedPropertyName as
                        // name.
                        violated.Add(CreateRuleViolation(proband.Name, this.CheckedPropertyName, "name is not unique"));
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
