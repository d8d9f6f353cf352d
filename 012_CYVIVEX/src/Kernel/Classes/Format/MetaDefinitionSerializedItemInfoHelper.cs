/*
 * Builds a new MetaDefinitionSerializedItem from an existing one by assigning only its
 * MetaDefinitions and SelectiveLists, and adds an Environment slot. The constructor leaves
 * Environment null, so callers assign it afterwards.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class MetaDefinitionSerializedItemInfoHelper : MetaDefinitionSerializedItem
    {
        private CYVIVEXEnvironment m_environment;

        internal CYVIVEXEnvironment Environment
        {
            get
            {
                return this.m_environment;
            }
            set
            {
                this.m_environment = value;
            }
        }

        public MetaDefinitionSerializedItemInfoHelper(MetaDefinitionSerializedItem mdsi)
        {
            this.MetaDefinitions = mdsi.MetaDefinitions;
            this.SelectiveLists = mdsi.SelectiveLists;
        }
    }
}
