/*
 * Name rule for classes. IsFullfilled checks the proband's Name in a fixed order: not empty, no
 * blank, no special character, starts with a letter, and, for an unsaved name property, not a
 * reserved system name. It stops at the first failure, adds one RuleItem built by
 * CreateRuleViolation and returns false, so the violation list holds at most one entry. Subclasses
 * provide Name, Description and the meta and system flags.
 */
using System;
using CYVIVEX.Service;


namespace CYVIVEX.Kernel.SystemRule
{
    /// <summary>
    /// Prüft ob der Name einer Klasse den SystemNamen entspricht.
    /// </summary>
    internal abstract class AbstractSysNameRule : AbstractEquatableRule
    {
        public AbstractSysNameRule(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        #region IRule Members

        protected override RuleItem CreateRuleViolation(string propertyName, string name, string descr)
        {
            // Violations are temporary instances of the RuleItem system meta class, carrying the
            // failing property, the rule name and the reason text.
            RuleItem rItem = RuleItem.SystemMetaClass(m_environment).CreateTemporaryInstance() as RuleItem;
            rItem.Name = name;
            rItem.Description = descr;
            rItem.PropertyName = propertyName;

            return rItem;
        }

        public override bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            // violated is always a new list, and it stays empty when the name passes.
            violated = new CYVIVEXClassList<RuleItem>();
            // Name des Objektes ist der globale Eigenschaftsname
            string propName = "NAME";
            // A null or empty name fails first, before the later checks call methods on Name.
            if (string.IsNullOrEmpty(proband.Name))
            {
                m_environment.TryGetSystemString(SystemStrings.NAME, out propName);
                violated.Add(CreateRuleViolation(propName, this.Name, "Name length == 0"));
                return false;
            }

            if (proband.Name.Contains(" "))
            {
                m_environment.TryGetSystemString(SystemStrings.NAME, out propName);
                violated.Add(CreateRuleViolation(propName, this.Name, "Name contains blank."));
                return false;
            }
            if (StringUtility.StringContainsSpecialCharacter(proband.Name))
            {
                m_environment.TryGetSystemString(SystemStrings.NAME, out propName);
                violated.Add(CreateRuleViolation(propName, this.Name, "Name contains invalid characters."));
                return false;
            }

            if (!StringUtility.StringStartsWithLetter(proband.Name))
            {
                m_environment.TryGetSystemString(SystemStrings.NAME, out propName);
                violated.Add(CreateRuleViolation(propName, this.Name, "Name must start with a letter."));
                return false;
            }

            // Der Wert der Name-Eigenschaft darf bei neuen Klassen/Eigenschaften und 
            // bei Systemobjekten und -eigenschaften nicht gleich "Name" sein
            BaseProperty nameProp = null;
            m_environment.TryGetSystemString(SystemStrings.NAME, out propName);

            // The reserved-name check applies only when the proband has the name property and that
            // property is not yet saved, so names of already stored objects are not rejected here.
            if (proband.TryGetProperty(propName, out nameProp) && !nameProp.IsSaved())
            {
                if (IsSystemString(proband))
                {
                    violated.Add(CreateRuleViolation(propName, this.Name, "Systemname"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Prüft ob es sich um einen "SystemString" bzw. einen mit dem SystemNamen erwarteten Namen handelt.
        /// </summary>
        /// <param name="proband"></param>
        /// <returns></returns>
        private  bool IsSystemString(BaseClass proband)
        {
            if (proband != null)
            {
                string sysName = proband.Name;
                if (!string.IsNullOrEmpty(sysName))
                {
                    // Meta properties are also rejected when they are named exactly as the system
                    // name string, or when the environment treats the name as a signature name.
                    // Every proband with a name is finally checked against StringUtility's
                    // reserved strings.
                    if (proband is MetaProperty)
                    {
                        string name;
                        if (m_environment.TryGetSystemString(SystemStrings.NAME, out name) && name == proband.Name)
                        {
                            return true;
                        }
                        if (m_environment.IsSignatureName(sysName))
                        {
                            return true;
                        }
                    }
                    return StringUtility.IsSystemReservedString(sysName);
                }
            }
            // A null proband or an empty name never counts as a system string.
            return false;
        }

        #endregion
    }
}
