/*
 * Nested record of a data transfer's progress: an overall TransferStatus, then per meta-class
 * state keyed by MetaClassIdentifier, per meta-property state keyed by MetaPropertyIdentifier, and
 * per column state keyed by an int. The two identifier classes override Equals and GetHashCode so
 * that equal name-and-ID values find the same dictionary entry. All members are settable and no
 * dictionary is created here, so each Details must be assigned before use.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.Utility
{
    public class DataTransferState
    {
        public Dictionary<MetaClassIdentifier, MetaClassDataTransferState> Details { get; set; }
        
        public TransferStatus Status { get; set; }
    }

    public class MetaClassIdentifier
    {
        public string Name { get; set; }
        public Guid ID { get; set; }
        
        /// <summary>
        /// Name.GetHashCode() is called directly, so Name must be set before the object is hashed.
        /// Changing Name or ID after the object has become a dictionary key leaves that entry
        /// unreachable.
        /// </summary>
        public override int GetHashCode()
        {
            return 13 + 7 * Name.GetHashCode() + 5 * ID.GetHashCode();
        }
        /// <summary>
        /// Equal only to another MetaClassIdentifier with the same Name (ordinal string ==) and the
        /// same ID; null and other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MetaClassIdentifier)
            {
                MetaClassIdentifier mateClassIdentifier = (MetaClassIdentifier)obj;
                if (Name != mateClassIdentifier.Name)
                {
                    return false;
                }
                if (ID != mateClassIdentifier.ID)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    public class MetaClassDataTransferState
    {
        public List<string> TargetTables { get; set; }
        public string SourceTable { get; set; }
        public Dictionary<MetaPropertyIdentifier, MetaPropertyDataTransferState> Details { get; set; }

        public TransferStatus Status { get; set; }
    }

    public class MetaPropertyIdentifier
    {
        public string Name { get; set; }
        public Guid ID { get; set; }

        public Guid MCID { get; set; }
        public string MCName { get; set; }

        /// <summary>
        /// MCName takes part in neither the hash nor Equals, so two identifiers that differ only in
        /// MCName are the same key.
        /// </summary>
        public override int GetHashCode()
        {
            return 13 + 3 * MCID.GetHashCode() + 7 * Name.GetHashCode() + 5 * ID.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if(obj is MetaPropertyIdentifier)
            {
                MetaPropertyIdentifier mpid = (MetaPropertyIdentifier)obj;
                if(MCID != mpid.MCID)
                {
                    return false;
                }
                if(Name != mpid.Name)
                {
                    return false;
                }
                if(ID != mpid.ID)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    public class MetaPropertyDataTransferState
    {
        public string TargetTableName { get; set; }

        public string SourceTableName { get; set; }
        public Dictionary<int, ColumnDataTransferState> Details { get; set; }

        public TransferStatus Status { get; set; }
    }

    public class ColumnDataTransferState
    {
        public string TargetColumnName { get; set; }
        public string SourceColumnName { get; set; }

        public TransferStatus Status { get; set; }
    }
}
