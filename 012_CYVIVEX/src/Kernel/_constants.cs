/*
 * Holds the string names used for system tables, relations, identifiers, properties and ACM items.
 * Each name is a public instance field on a small holder class. The static class _c creates one
 * instance of each holder, but exposes only Identifier and PropertyName.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content.ACM.Sys;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    public static class _c
    {
        /// <summary>
        /// These static initializers run once, before _c is first used. The four fields without an
        /// accessor can be reached only inside _c.
        /// </summary>
        private static SystemTableNames m_sysTables = new SystemTableNames();
        /// <summary>
        /// Identifier and PropertyName return the shared instances. The holder fields are writable,
        /// not const, so a change made through one of them is seen by every caller.
        /// </summary>
        public static IdentifierStrings Identifier { get { return m_mIDs; } }
        public static PropertyStrings PropertyName { get { return m_properties; } }
        private static MetaClassStrings m_mClass = new MetaClassStrings();
        private static IdentifierStrings m_mIDs = new IdentifierStrings();
        private static PropertyStrings m_properties = new PropertyStrings();
        
        private static RelationNames m_relationNames = new RelationNames();
        private static C_ACM m_acm = new C_ACM();
    }
    /// <summary>
    /// MetaMetaClass and ClassID both hold "MetaClass", so comparing against that string matches
    /// either field.
    /// </summary>
    public class MetaClassStrings
    {
        public string MetaMetaClass = "MetaClass";
        public string MetaMetaPropertyClass = "MetaProperty";

        public string ClassID = "MetaClass";
    }

    /// <summary>
    /// All table names here are upper case. Several of them reappear as property names in
    /// PropertyStrings, such as REFERENCE, SELECTIVELIST and UNITITEM.
    /// </summary>
    public class SystemTableNames
    {
        public string ReferenceClass = "REFERENCE";
        public string AttributeClass = "ATTRIBUTE";
        public string BaseClass = "BASECLASS";
        public string RelationClass = "RELATION";
        public string LanguageClass = "LANGUAGE";
        public string SelectiveListClass = "SELECTIVELIST";
        public string SelectiveItemClass = "SELECTIVEITEM";
        public string ViewClass = "VIEW";
        public string ViewItemClass = "VIEWITEM";
        public string QueryClass = "QUERY";
        public string QueryItemClass = "QUERYITEM";
        public string DisplayObjectMetaClass = "DISPLAYDATAMETACLASS";
        public string DisplayObject = "DISPLAYDATA";
        public string Application = "APPLICATION";
        public string Context = "CONTEXT";
        public string Sattelite = "SATELLITE";
        public string Unit = "UNIT";
        public string UnitItem = "UNITITEM";
        public string Document = "DOCUMENT";
        public string RuleClass = "RULE";
        public string RuleItemClass = "RULEITEM";
        public string CustomizingVersion = "CUSTOMIZING";
    }

    /// <summary>
    /// Every value here ends in RELATION, so these names share one suffix.
    /// </summary>
    public class RelationNames
    {
        public string SelectiveRelation = "SELECTIVERELATION";
        public string ViewRelation = "VIEWRELATION";
        public string QueryRelation = "QUERYRELATION";
        public string RuleRelation = "RULERELATION";
        public string MetaRuleRelation = "METARULERELATION";
		public string DocumentRelations = "DOCUMENTRELATION";
        public string ViewSortRelation = "VIEWSORTRELATION";
        public string ViewRootQueryRelation = "VIEWROOTQUERYRELATION";
        public string ViewRootRelation = "VIEWROOTRELATION";
    }

    /// <summary>
    /// Unlike the other holders, ALT, LON, LAT, MIN and MAX use mixed case, so case-sensitive
    /// comparisons must match that exact spelling.
    /// </summary>
    public class IdentifierStrings
    {
        public string Serial = "SERIAL";

        public string ALT = "Alt";
        public string LON = "Lon";
        public string LAT = "Lat";

        public string MIN = "Min";
        public string MAX = "Max";
    }

	/// <summary>
	/// Name and Descr hold the same strings as the NAME and DESCR constants that
	/// ScopedContentAbstract reads.
	/// </summary>
	public class PropertyStrings
    {
        public string CTS = "CTS";
        public string UTS = "UTS";
        public string Version = "VERSION";
        public string Name = "NAME";
        public string Descr = "DESCR";
        public string Icon = "ICONID";
        public string TargetType = "TARGETTYPE";
        public string Serialize = "SERIALIZE";
        public string Namespace = "NAMESPACE"; 
        public string DeleteStatus = "DELSTATUS";
        public string Owner = "OWNER";

        public string MetaAttrbute = "METAATTRIBUTE";
        public string Value = "VALUE";
        public string Type = "TYPE";
        public string StringLen = "STRLEN";
        public string MultiLanguage = "MULTILANGUAGE";
        public string Reference = "REFERENCE";
        public string MetaClass = "METACLASS";
        public string IndexKeys = "INDEXKEYS";
        public string IndexCount = "INDEXCOUNT";
        public string UnitItem = "UNITITEM";
        public string FormatString = "FORMAT";
        public string DefaultValue = "DEFAULTVALUE";
        public string InitialValue = "INITIALVALUE";

		public string Inherit = "INHERITANCE";
        /// <summary>
        /// IsRelationData and Relation both hold "RELATION". InitialValue shares "INITIALVALUE"
        /// with C_ACM.InitValue. A lookup by value cannot tell such fields apart.
        /// </summary>
        public string IsRelationData = "RELATION";
        public string ClassType = "CLASSTYPE";
        public string TargetTypeLeft = "TARGETTYPELEFT";
        public string TargetTypeRight = "TARGETTYPERIGHT";
        public string RelationData = "RELATIONDATA";
        public string RelationDataMetaClass = "RELATIONDATAMETACLASS";
        public string DeleteCascade = "DELETECASCADE";
        public string RelLeftUID = "LEFTUID";
        public string RelRightUID = "RIGHTUID";
        public string SortDescending = "DESC";
        /// <summary>
        /// OrderID holds "ORDER". ScopedContentAbstract reads its order from a property literally
        /// named "ORDERID", not from this field.
        /// </summary>
        public string OrderID = "ORDER";
		public string ReferenceLanguage = "REFERENCELANG";
        public string DateTimeFormat = "DATETIMEFORMAT";
        public string SelectiveList = "SELECTIVELIST";
        public string DisplayObject = "DISPLAYOBJECT";
        public string DisplayObjectMetaClass = "METADISPLAYOBJECT";
        public string Relation = "RELATION";
        public string Reverse = "REVERSE";
        public string RootObject = "ROOTOBJECT";
        public string RootQuery = "ROOTQUERY";
        public string DefMetaClass = "DEFMETACLASS";

        public string ReverseRefType = "REVERSEREFTYPE";
        public string SortID = "SORTID";

        /// <summary>
        /// FilterMetaClass holds "FILTEROBJECT" and FilterIndex holds "INDEX", so the field name
        /// and its value differ here. Search for the value when tracing where it is used.
        /// </summary>
        public string FilterMetaClass = "FILTEROBJECT";
        public string FilterValue = "FILTERVALUE";
        public string Operator = "OPERATOR";
        public string IsNull = "ISNULL";
        public string LikeComparison = "LIKECOMPARISON";
        public string LogicalAND = "LOGICALAND";
        public string FilterIndex = "INDEX";

        public string RulePropertyName = "PROPERTYNAME";
        public string RuleCondition = "CONDITION";
        public string IsMetaRule = "ISMETARULE";
        public string IsSystemRule = "ISSYSTEMRULE";

        /// <summary>
        /// SIBaseReference holds "SIBASE" and SIUnit holds "BASEUNIT", which again differ from
        /// their field names.
        /// </summary>
        public string SIBaseReference = "SIBASE";
        public string SIUnit = "BASEUNIT";
        public string SIFactor = "SIFACTOR";
        public string Symbol = "SYMBOL";

        public string VersionMajor = "VERSIONMAJOR";
        public string VersionMinor = "VERSIONMINOR";
        public string VersionRevision = "VERSIONREVISION";
        public string Comment = "COMMENT";
        public string AssemblyFile = "ASSEMBLYFILE";
        public string AssemblyUIFile = "ASSEMBLYUIFILE";
        public string SourceCode = "SOURCECODE";
        public string Released = "RELEASED";
        public string OriginReference = "ORIGIN";

        /// <summary>
        /// FilePath holds "FULLPATH", another field whose value does not repeat its name.
        /// </summary>
        public string FilePath = "FULLPATH";
        public string LocalPath = "LOCALPATH";
        public string LocalDoc = "LOCALDOC";
        public string FileType = "FILETYPE";
    }

    /// <summary>
    /// Names used by the ACM content: relation names, a meta property collection name, access flags
    /// and references. MetaClassReference repeats the "METACLASS" of PropertyStrings.MetaClass, and
    /// ViewReference repeats the "VIEW" of SystemTableNames.ViewClass.
    /// </summary>
    public class C_ACM
    {
        public string ContextsRelationName = "CONTEXTS";
        public string InfrastructureRelationName = "INFRASTRUCTURE";
        public string InfrastructureRelationNameQueries = "INFRASTRUCTUREQ";
        public string ContextScopeRelationName = "CONTEXTSCOPE";
        public string SatelliteRelationName = "SATELLITES";

        public string MetaProperties = "METAPROPERTIES";

        public string ReadOnlyDataAccess = "READONLY";
        public string WriteEnabled = "WRITEENABLED";
        public string CreationEnabled = "CREATIONENABLED";
        public string Priority = "PRIORITY";

        public string InitValue = "INITIALVALUE";
        public string MetaClassReference = "METACLASS";
        public string ViewReference = "VIEW";
    }
}
