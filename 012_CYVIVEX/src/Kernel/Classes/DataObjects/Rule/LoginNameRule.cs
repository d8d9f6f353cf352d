/*
 * Validates DomainLogin objects against three fixed rule items on the LOGINNAME, DOMAINNAME and
 * NAME properties, each with a backslash as its condition. RuleItems builds those items from the
 * system rule item meta class on first read and then keeps them. IsFullfilled checks each item
 * against the object and gathers those that fail. Any other kind of object passes with an empty
 * violation list.
 */
using System;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.Classes.DataObjects.Rule
{
    public class LoginNameRule : IRule
    {
        /// <summary>
        /// Supplies the system meta class that RuleItems uses to create its items.
        /// </summary>
        CYVIVEXEnvironment environment;
        /// <summary>
        /// Null until RuleItems is first read; every later read returns this same list.
        /// </summary>
        CYVIVEXClassList<RuleItem> ruleItems;

        private const string NAME = "SysRule.LoginName";
        private const string DESCRIPTION = "Login name rule";

        public LoginNameRule(CYVIVEXEnvironment environment)
        {
            this.environment = environment;
        }

        public string Name
        {
            get { return LoginNameRule.NAME; }
        }

        public string Description
        {
            get { return LoginNameRule.DESCRIPTION; }
        }

        public bool IsMetaRule
        {
            get { return false; }
        }

        public bool IsSystemRule
        {
            get { return true; }
        }

        public CYVIVEXClassList<RuleItem> RuleItems
        {
            get
            {
                // Lazy initialization
                if (ruleItems == null)
                {
                    // Each item is created as a temporary instance with its own fixed Guid and
                    // then cast to RuleItem.
                    MetaClass mc = environment.GetSystemMetaClass(SystemObjects.RULEITEM);
                    // Login name must not include more than one back-splash
                    RuleItem ri1 = (RuleItem)mc.CreateTemporaryInstance(Guid.Parse("42445f83-0d47-4dc2-ad1f-72b928475eaa"));
                    ri1.Name = "RUI_LOGIN_LOGINNAME";
                    ri1.Namespace = "System";
                    ri1.PropertyName = "LOGINNAME";
                    ri1.Operator = RuleOperator.DoesNotIncludeMoreThanOne;
                    // "\\" is the escaped C# form of a single backslash character.
                    ri1.Condition = "\\";
                    // Domain name must not include back-splash
                    RuleItem ri2 = (RuleItem)mc.CreateTemporaryInstance(Guid.Parse("d6508165-1bbb-4a2f-8ff6-23fddf208b64"));
                    ri2.Name = "RUI_LOGIN_DOMAINNAME";
                    ri2.Namespace = "System";
                    ri2.PropertyName = "DOMAINNAME";
                    ri2.Operator = RuleOperator.Excludes;
                    ri2.Condition = "\\";
                    // Username must not include back-splash
                    RuleItem ri3 = (RuleItem)mc.CreateTemporaryInstance(Guid.Parse("8e2e1f2e-f4c7-4d38-a48d-3c0213652164"));
                    ri3.Name = "RUI_LOGIN_NAME";
                    ri3.Namespace = "System";
                    ri3.PropertyName = "NAME";
                    ri3.Operator = RuleOperator.Excludes;
                    ri3.Condition = "\\";

                    ruleItems = new CYVIVEXClassList<RuleItem>() { ri1, ri2, ri3 };
                }

                return ruleItems;
            }
        }

        /// <summary>
        /// Every item is evaluated even after a failure, so violated holds all failing items. For
        /// example, if only ri2 is not fulfilled, the call returns false with violated holding just
        /// ri2. violated is a new list on each call and is empty whenever the result is true.
        /// </summary>
        public bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated)
        {
            bool result = true;
            violated = new CYVIVEXClassList<RuleItem>();

            if (proband is DomainLogin)
            {
                foreach (RuleItem ruleItem in RuleItems)
                {
                    if (!ruleItem.RuleFullfilled(proband))
                    {
                        violated.Add(ruleItem);
                        result = false;
                    }
                }
            }

            return result;
        }
    }
}
