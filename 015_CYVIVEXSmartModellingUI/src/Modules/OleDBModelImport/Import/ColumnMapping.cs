/*
 * Base for a mapping onto a target named by an identifier string. Equality and hash code depend
 * only on the runtime type and that identifier. So two mappings of the same class for the same
 * target are equal whatever else they hold, and two mappings with null identifiers are also equal.
 */
using System;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public abstract class ColumnMapping
    {
        string _targetIdentifier;

        public ColumnMapping() { }
        public ColumnMapping(string targetIdentifier)
        {
            _targetIdentifier = targetIdentifier;
        }

        public string TargetIdentifier { get => _targetIdentifier; private set => _targetIdentifier = value; }

        public override int GetHashCode()
        {
            return 3 + 13 * (_targetIdentifier?.GetHashCode() ?? 0);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType()) return false;

            ColumnMapping cm = (ColumnMapping)obj;
            if (_targetIdentifier == null && cm._targetIdentifier == null) return true;
            if (_targetIdentifier == null || cm._targetIdentifier == null) return false;
            return _targetIdentifier.Equals(cm._targetIdentifier);
        }
    }
}
