/*
 * Seeds the version 4.0.0 system data. It copies the code library from the installed release
 * record with the highest KernelVersion into a newly created one, registers the system
 * relationship types, and writes the measurement-unit catalogue. Unit setup first looks up the
 * English and German language indexes, then calls one Define method per physical unit. Each of
 * these fetches a Unit instance by a fixed GUID, fills in its name, namespace, symbols and
 * bilingual texts, and saves it. Where a method also creates UnitItem instances, each one points
 * back to that Unit through SIUnit with a conversion factor and offset.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Liste von Systemdefinitionen der CYVIVEX-Version 4.0.0.
    /// </summary>
    partial class SystemDefinitions_V400: SystemDefinitionsBase
    {
        /// <summary>
        /// Übertrage die Codelibrary aus der vorhandenen Version
        /// </summary>
        /// <param name="releaseInfoMetaClass">Metaklasse, von der die Instanzen berechnet werden sollen.</param>
        /// <param name="ri">Release-Info.</param>
        private static void TransferCodeLibrary(MetaClass releaseInfoMetaClass, ReleaseInfo ri)
        {
            // Only set the SourceCodeId if this ReleaseInfo-Instance is no replacement. If so, the installed SourceCode will not be overwritten.
            if (ri.IsNewInstance)
            {
                // Suche die höchste bisher installierte Version.
                ReleaseInfo current = null;
                // Walks every ReleaseInfo instance and keeps the one with the highest
                // KernelVersion. Cast<ReleaseInfo> throws InvalidCastException if any instance of
                // the meta class is not a ReleaseInfo, and no copy happens in that case.
                foreach(ReleaseInfo releaseInfo in releaseInfoMetaClass.Instances().Cast<ReleaseInfo>())
                {
                    // The null test seeds the search with the first instance. Because the
                    // comparison is strict, a tie on KernelVersion keeps the instance met first.
                    // Example: versions 3.1, 3.2, 3.2 in that order leave the first 3.2 as
                    // current.
                    if ((current == null) || (releaseInfo.KernelVersion > current.KernelVersion))
                    {
                        current = releaseInfo;
                    }
                }

                // If the current release info is not null (there has to be at least one because of the upgrading process) transfer its code library.
                if (current != null)
                {
                    // Only the SourceCode value of the chosen release is copied onto ri; nothing
                    // else is taken over. If the meta class yields no instances, current stays
                    // null and ri keeps whatever SourceCode it already had.
                    ri.SourceCode = current.SourceCode;
                }
            }
        }
        #region [Define] Relations
        /// <summary>
        /// Registers each system relationship type by calling one DefineSystemRelationship_ helper
        /// per relation data meta class, in a fixed sequence. Most helpers receive only the
        /// environment and their relation data meta class, while the team, replication,
        /// context-scope and scope-property helpers also receive further meta classes. Because the
        /// method is virtual, a derived definition set can replace this whole list.
        /// </summary>
        protected virtual void DefineSystemRelations(CYVIVEXEnvironment env)
        {
            #region M[0-9] RuleItemRelation
            DefineSystemRelationship_Rule2RuleItem(env, this.RuleItemRelationDataMetaClass);
            #endregion
            #region M[10-19] MetaClassRuleRelation
            DefineSystemRelationship_MetaClass2Rule(env, this.MetaClassRuleRelationDataMetaClass);
            #endregion
            #region M[20-29] MetaClassMetaPropertyRelationData
            DefineSystemRelationship_MetaClass2MetaProperty(env, this.MetaClassMetaPropertyRelationDataMetaClass);
            #endregion
            #region M[30-39] ClassificationRelation
            DefineSystemRelationship_MetaClass2Classification(env, this.ClassificationRelationDataMetaClass);
            #endregion
            #region M[40-49] QueryItemRelation
            DefineSystemRelationship_Query2QueryItem(env, this.QueryItemRelationDataMetaClass);
            #endregion
            #region M[50-59] SelectiveItemRelation
            DefineSystemRelationship_SelectiveList2SelectiveItem(env, this.SelectiveItemRelationDataMetaClass);
            #endregion
            #region M[60-69] PresetUserGroupRelation
            DefineSystemRelationship_Preset2UserGroup(env, this.PresetUserGroupRelationDataMetaClass);
            #endregion
            #region M[70-79] TeamMemberRelation
            // Besides the relation data meta class, this helper is given TeamSessionMetaClass as
            // an extra argument.
            DefineSystemRelationship_Team2Member(env, this.TeamMemberRelationDataMetaClass, this.TeamSessionMetaClass);
            #endregion
            #region M[80-89] ReplicationPropertiesRelation
            // The three replication helpers all receive ReplicationConfigurationMetaClass. The
            // reference variant also gets InstanceReplicationConfigurationMetaClass, and the
            // relation variant gets RelationReplicationConfigurationMetaClass.
            DefineSystemRelationship_Replication2Property(env, this.ReplicationPropertiesRelationDataMetaClass, this.ReplicationConfigurationMetaClass);
            #endregion
            #region M[90-99] ReplicationReferenceRelation
            DefineSystemRelationship_Replication2ReferenceReplication(env, this.ReplicationReferenceRelationDataMetaClass, this.ReplicationConfigurationMetaClass, this.InstanceReplicationConfigurationMetaClass);
            #endregion
            #region M[100-109] ReplicationRelationRelation
            DefineSystemRelationship_Replication2RelationReplication(env, this.ReplicationRelationRelationDataMetaClass, this.ReplicationConfigurationMetaClass, this.RelationReplicationConfigurationMetaClass);
            #endregion
            #region M[110-119] MetaClassWorkflowRelation
            DefineSystemRelationship_MetaClass2Workflow(env, this.MetaClassWorkflowRelationDataMetaClass);
            #endregion
            #region M[120-129] UiActionWorkflowRelation
            DefineSystemRelationship_UIAction2Workflow(env, this.UiActionWorkflowRelationDataMetaClass);
            #endregion
            #region M[130-139] UiActionParameterRelation
            DefineSystemRelationship_UIAction2Parameter(env, this.UiActionParameterRelationDataMetaClass);
            #endregion
            #region M[140-149] UserGroupLoginRelation
            DefineSystemRelationship_UserGroup2Login(env, this.UserGroupLoginRelationDataMetaClass);
            #endregion
            #region M[150-159] DocumentRelation
            DefineSystemRelationship_BaseClass2Document(env, this.DocumentRelationDataMetaClass);
            #endregion
            #region M[160-169] ContextScopeRelation
            // Here the template meta class is passed before the relation data meta class. The
            // scope-to-property call below uses the same argument order.
            DefineSystemRelationship_Context2Scope(env, this.ContextScopeRelationDataTemplateMetaClass, this.ContextScopeRelationDataMetaClass);
            #endregion
            #region M[170-179] ScopeClassificationRelation
            DefineSystemRelationship_Scope2Classification(env, this.ScopeClassificationRelationDataMetaClass);
            #endregion
            #region M[180-189] ScopeMetaPropertyRelation
            DefineSystemRelationship_Scope2MetaProperty(env, this.ScopeMetaPropertyRelationDataTemplateMetaClass, this.ScopeMetaPropertyRelationDataMetaClass);
            #endregion
            #region M[190-199] ApplicationContextRelation
            DefineSystemRelationship_Application2Context(env, this.ApplicationContextRelationDataMetaClass);
            #endregion
            #region M[200-209] ApplicationInfrastructureQueryRelation
            DefineSystemRelationship_Context2InfrastructureQuery(env, this.InfrastructureQueryRelationDataMetaClass);
            #endregion
            #region M[210-219] ApplicationInfrastructureObjectRelation
            DefineSystemRelationship_Context2InfrastructureObject(env, this.InfrastructureRelationDataMetaClass);
            #endregion
            #region M[220-229] ViewRootRelation
            DefineSystemRelationship_View2RootObject(env, this.ViewRootRelationDataMetaClass);
            #endregion
            #region M[230-239] ViewRootQueryRelation
            DefineSystemRelationship_View2RootObjectQuery(env, this.ViewRootQueryRelationDataMetaClass);
            #endregion
            #region M[240-249] ViewItemRelation
            DefineSystemRelationship_View2Item(env, this.ViewItemRelationDataMetaClass);
            #endregion
            #region M[300-309] MetaProxyMetaPropertyRelation
            DefineSystemRelationship_MetaProxy2MetaProperty(env, this.MetaProxyMetaPropertyRelationDataMetaClass);
            #endregion
            #region M[310-319] InterfaceAdminMetaProxyRelation
            DefineSystemRelationship_InterfaceAdmin2MetaProxy(env, this.InterfaceAdminMetaProxyRelationDataMetaClass);
            #endregion
            #region M[320-329] InterfaceExecutionProxyRelation
            DefineSystemRelationship_InterfaceExecution2Proxy(env, this.InterfaceExecutionProxyRelationDataMetaClass);
            #endregion
            #region M[330-339] MetaPropertyClassificationRelation
            DefineSystemRelationship_MetaProperty2Classification(env, this.MetaPropertyClassificationRelationDataMetaClass);
            #endregion
        }
        #endregion
        #region [Define] Units
        /// <summary>
        /// Builds the unit catalogue. It resolves the English and German language indexes once,
        /// then hands the same two meta classes and both indexes to every Define method. Each
        /// Define method saves its own instances, so this method returns nothing and keeps no state
        /// of its own.
        /// </summary>
        protected void DefineUnits(CYVIVEXEnvironment env, UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass)
        {
            int indexEn;
            // indexEn receives whatever value the call writes to its out parameter. That value
            // then selects the English slot for every description and quantity text written below.
            env.LanguageManager.TryGetLanguageIndex("EN", out indexEn);
            int indexDe;
            // Same lookup for German; indexDe selects the German slot in every Define method.
            env.LanguageManager.TryGetLanguageIndex("DE", out indexDe);

            #region Definiere SI-Grundeinheiten
            DefineAmpere(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            #endregion
            #region Definiere abgeleitete SI-Einheiten
            // The calls in this region run in alphabetical order of the unit names. Adding a unit
            // means adding a further Define method with the same four parameters and a call here.
            DefineBecquerel(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineCandela(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineCoulomb(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineCubicMetre(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineCubicMetrePerSecond(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineDioptre(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineFarad(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineGray(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineHenry(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineHertz(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineJoule(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineKatal(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineKelvin(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineKiloGram(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineLumen(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineLux(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineMetre(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineMetrePerSecond(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineMole(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineNewton(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineOhm(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefinePascal(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineQuotient(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineRadian(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineRotationalFrequency(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineSecond(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineSiemens(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineSievert(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineSquareMetre(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineSteradian(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineTesla(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineVolt(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineWatt(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            DefineWeber(unitMetaClass, unitItemMetaClass, indexEn, indexDe);
            #endregion
        }
        #region [Define] Unit Definitions for SI-Base-Units
        /// <summary>
        /// Defines the ampere as a Unit in SI.Base plus one UnitItem for it. The Unit holds its
        /// symbols and its description and quantity texts, each in a default form and per language.
        /// The UnitItem carries factor 1.0 and offset 0.0, so its values equal values in the base
        /// unit.
        /// </summary>
        protected static void DefineAmpere(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Ampere
            var instAmpere = unitMetaClass.GetOrCreateInstance(Guid.Parse("08f254af-d0b3-4fc9-a479-b0fc815bfc8b")) as Unit;
            // The fixed GUID means every run requests the same Unit instance rather than a new
            // one. The as cast gives null if the instance is not a Unit, and this first assignment
            // would then throw NullReferenceException.
            instAmpere.Name = "AMPERE";
            instAmpere.Namespace = "SI.Base";
            // IsSIUnit is true here and for candela; the other units defined in this file set it
            // to false.
            instAmpere.IsSIUnit = true;
            // QSYMBOL, DSYMBOL and SYMBOL are written by string key through TrySetValue, unlike
            // Name and Namespace, which are typed properties. For ampere DSYMBOL is the single
            // letter I. Compound units below combine such letters with exponents, for example T^-1
            // or L^3 T^-1.
            instAmpere.TrySetValue<string>("QSYMBOL", "I");
            instAmpere.TrySetValue<string>("DSYMBOL", "I");
            instAmpere.TrySetValue<string>("SYMBOL", "A");
            // Each text is written three times: once without a language index, then once each for
            // indexEn and indexDe. Where English and German differ, as in the QUANTITY texts
            // below, the German slot gets its own wording while the default matches English.
            instAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, "Ampere");
            instAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Ampere");
            instAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Ampere");
            instAmpere.TrySetValue<string>("QUANTITY", "Current");
            instAmpere.TrySetValue<string>("QUANTITY", indexEn, "Current");
            instAmpere.TrySetValue<string>("QUANTITY", indexDe, "Stromstärke");
            // The Unit is saved before the UnitItem is built, and the UnitItem then refers to this
            // saved object.
            instAmpere.Save();

            // Ampere
            var instUnitAmpere = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("7a7a96a0-1251-40fc-b3bf-de6d19109c9b")) as UnitItem;
            // The UnitItem reuses the name AMPERE but has its own GUID and a different Namespace,
            // Electric, so name alone does not identify which record is meant.
            instUnitAmpere.Name = "AMPERE";
            instUnitAmpere.Namespace = "Electric";
            instUnitAmpere.Symbol = "A";
            instUnitAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, "Ampere");
            instUnitAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Ampere");
            instUnitAmpere.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Ampere");
            // SIUnit links this item to the Unit saved above. Factor 1.0 and offset 0.0 make one
            // ampere of this item equal one ampere of the Unit.
            instUnitAmpere.SIUnit = instAmpere;
            instUnitAmpere.SIFactor = 1.0;
            instUnitAmpere.SIOffset = 0.0;
            instUnitAmpere.Save();
        }
        #endregion
        #region [Define] Unit Definitions for SI-Derived-Units
        /// <summary>
        /// Defines only the Unit record for becquerel. Unlike ampere, this method creates no
        /// UnitItem, so nothing created here points to this Unit through SIUnit.
        /// </summary>
        protected static void DefineBecquerel(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Becquerel
            var instBecquerel = unitMetaClass.GetOrCreateInstance(Guid.Parse("b8e56e5d-34b7-4d3b-b0e8-c004f45dfa26")) as Unit;
            instBecquerel.Name = "BECQUEREL";
            instBecquerel.Namespace = "SI.Derived";
            instBecquerel.IsSIUnit = false;
            instBecquerel.TrySetValue<string>("QSYMBOL", "A");
            // DSYMBOL uses a caret and a signed exponent, T^-1, the same notation the compound
            // units below use for powers.
            instBecquerel.TrySetValue<string>("DSYMBOL", "T^-1");
            instBecquerel.TrySetValue<string>("SYMBOL", "Bq");
            instBecquerel.TrySetValue<string>(SystemStrings.DESCRIPTION, "Becquerel");
            instBecquerel.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Becquerel");
            instBecquerel.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Becquerel");
            instBecquerel.TrySetValue<string>("QUANTITY", "Radioactivity");
            instBecquerel.TrySetValue<string>("QUANTITY", indexEn, "Radioactivity");
            instBecquerel.TrySetValue<string>("QUANTITY", indexDe, "Radioaktivität");
            instBecquerel.Save();
        }
        /// <summary>
        /// Builds only a Unit record for candela, with no UnitItem. Its Namespace is SI.Base and
        /// IsSIUnit is true, the same settings as ampere.
        /// </summary>
        protected static void DefineCandela(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Candela
            var instCandela = unitMetaClass.GetOrCreateInstance(Guid.Parse("0ad08379-c001-453f-82ab-a2d89feb3564")) as Unit;
            instCandela.Name = "CANDELA";
            instCandela.Namespace = "SI.Base";
            instCandela.IsSIUnit = true;
            // Subscripts in symbols are written with an underscore, as in I_v.
            instCandela.TrySetValue<string>("QSYMBOL", "I_v");
            instCandela.TrySetValue<string>("DSYMBOL", "J");
            instCandela.TrySetValue<string>("SYMBOL", "cd");
            instCandela.TrySetValue<string>(SystemStrings.DESCRIPTION, "Candela");
            instCandela.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Candela");
            instCandela.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Candela");
            instCandela.TrySetValue<string>("QUANTITY", "Luminous intensity");
            instCandela.TrySetValue<string>("QUANTITY", indexEn, "Luminous intensity");
            instCandela.TrySetValue<string>("QUANTITY", indexDe, "Lichtstärke");
            instCandela.Save();
        }
        /// <summary>
        /// Defines only the Unit record for coulomb. Its DSYMBOL, I T, joins two dimension letters
        /// with a space to express their product.
        /// </summary>
        protected static void DefineCoulomb(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Coulomb
            var instCoulomb = unitMetaClass.GetOrCreateInstance(Guid.Parse("12cdbb47-e9bd-41cf-b642-2dcb7b11759b")) as Unit;
            instCoulomb.Name = "COULOMB";
            instCoulomb.Namespace = "SI.Derived";
            instCoulomb.IsSIUnit = false;
            instCoulomb.TrySetValue<string>("QSYMBOL", "Q");
            instCoulomb.TrySetValue<string>("DSYMBOL", "I T");
            instCoulomb.TrySetValue<string>("SYMBOL", "C");
            instCoulomb.TrySetValue<string>(SystemStrings.DESCRIPTION, "Coulomb");
            instCoulomb.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Coulomb");
            instCoulomb.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Coulomb");
            instCoulomb.TrySetValue<string>("QUANTITY", "Electric charge");
            instCoulomb.TrySetValue<string>("QUANTITY", indexEn, "Electric charge");
            instCoulomb.TrySetValue<string>("QUANTITY", indexDe, "Elektrische Ladung");
            instCoulomb.Save();
        }
        /// <summary>
        /// Defines cubic metre as a Unit in the Extended namespace and two UnitItems that both
        /// point to it. Cubic metre itself has factor 1.0 and litre has factor 0.001.
        /// </summary>
        protected static void DefineCubicMetre(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Cubic metre
            var instCubicmetre = unitMetaClass.GetOrCreateInstance(Guid.Parse("55d44292-712e-4f7a-9b22-89b2e19259cb")) as Unit;
            instCubicmetre.Name = "CUBICMETRE";
            instCubicmetre.Namespace = "Extended";
            instCubicmetre.IsSIUnit = false;
            instCubicmetre.TrySetValue<string>("QSYMBOL", "V");
            instCubicmetre.TrySetValue<string>("DSYMBOL", "L^3");
            // The unit symbol uses the superscript character ³, whereas DSYMBOL writes the same
            // power as ^3.
            instCubicmetre.TrySetValue<string>("SYMBOL", "m³");
            instCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, "Cubic metre");
            instCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Cubic metre");
            instCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Kubikmeter");
            instCubicmetre.TrySetValue<string>("QUANTITY", "Volume");
            instCubicmetre.TrySetValue<string>("QUANTITY", indexEn, "Volume");
            instCubicmetre.TrySetValue<string>("QUANTITY", indexDe, "Volumen");
            instCubicmetre.Save();

            // Cubic metre (unit)
            var instUnitCubicmetre = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("29198c6b-0ab6-4cfd-a785-589132490445")) as UnitItem;
            // The UnitItem's namespace is Volume, which groups it with the litre item below rather
            // than with the Unit's Extended namespace.
            instUnitCubicmetre.Name = "CUBICMETRE";
            instUnitCubicmetre.Namespace = "Volume";
            instUnitCubicmetre.Symbol = "m³";
            instUnitCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, "Cubic metre");
            instUnitCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Cubic metre");
            instUnitCubicmetre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Kubikmeter");
            // With factor 1.0 and offset 0.0, this item measures in exactly the Unit's own scale.
            instUnitCubicmetre.SIUnit = instCubicmetre;
            instUnitCubicmetre.SIFactor = 1.0;
            instUnitCubicmetre.SIOffset = 0.0;
            instUnitCubicmetre.Save();

            // Litre (unit)
            var instUnitLitre = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("46fdb9f8-fe8b-4fa5-859f-20400d74d9f8")) as UnitItem;
            // Litre has no Unit of its own; it shares the cubic-metre Unit as its SIUnit.
            instUnitLitre.Name = "LITRE";
            instUnitLitre.Namespace = "Volume";
            instUnitLitre.Symbol = "l";
            instUnitLitre.TrySetValue<string>(SystemStrings.DESCRIPTION, "Litre");
            instUnitLitre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Litre");
            instUnitLitre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Liter");
            instUnitLitre.SIUnit = instCubicmetre;
            // One litre is a thousandth of a cubic metre. Example: 250 l × 0.001 = 0.25 m³.
            instUnitLitre.SIFactor = 0.001;
            instUnitLitre.SIOffset = 0.0;
            instUnitLitre.Save();

        }
        /// <summary>
        /// Defines cubic metre per second as a Unit and four Flow UnitItems that all refer to it.
        /// Their factors are 1.0 for m³/s, 0.000277778 for m³/h, 0.001 for l/s and 0.001/60 for
        /// l/min, and all four keep a zero offset.
        /// </summary>
        protected static void DefineCubicMetrePerSecond(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // CubicMetrePerSecond
            var instCubicmetrepersecond = unitMetaClass.GetOrCreateInstance(Guid.Parse("19026eef-d4c0-4313-ab81-df58908a3b54")) as Unit;
            // The Unit is named CUBICMETREPERSECOND, while the matching UnitItem below is named
            // CUBICMETRESECOND. Lookups by name must use each record's own spelling.
            instCubicmetrepersecond.Name = "CUBICMETREPERSECOND";
            instCubicmetrepersecond.Namespace = "Extended";
            instCubicmetrepersecond.IsSIUnit = false;
            // QSYMBOL Q is also used by coulomb, so this key alone does not tell the two units
            // apart.
            instCubicmetrepersecond.TrySetValue<string>("QSYMBOL", "Q");
            instCubicmetrepersecond.TrySetValue<string>("DSYMBOL", "L^3 T^-1");
            instCubicmetrepersecond.TrySetValue<string>("SYMBOL", "m³/s");
            instCubicmetrepersecond.TrySetValue<string>(SystemStrings.DESCRIPTION, "Cubic metre per second");
            instCubicmetrepersecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Cubic metre per second");
            instCubicmetrepersecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Kubikmeter pro Sekunde");
            instCubicmetrepersecond.TrySetValue<string>("QUANTITY", "Volumetric flow rate");
            instCubicmetrepersecond.TrySetValue<string>("QUANTITY", indexEn, "Volumetric flow rate");
            instCubicmetrepersecond.TrySetValue<string>("QUANTITY", indexDe, "Volumenstrom");
            instCubicmetrepersecond.Save();

            // CubicMetreSecond
            var instUnitCubicmetresecond = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("31b17417-a931-4219-8581-01c0b6bc37a9")) as UnitItem;
            instUnitCubicmetresecond.Name = "CUBICMETRESECOND";
            instUnitCubicmetresecond.Namespace = "Flow";
            instUnitCubicmetresecond.Symbol = "m³/s";
            instUnitCubicmetresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, "Cubic metre per second");
            instUnitCubicmetresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Cubic metre per second");
            instUnitCubicmetresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Kubikmeter pro Sekunde");
            instUnitCubicmetresecond.SIUnit = instCubicmetrepersecond;
            instUnitCubicmetresecond.SIFactor = 1.0;
            instUnitCubicmetresecond.SIOffset = 0.0;
            instUnitCubicmetresecond.Save();

            // CubicMetreHour
            var instUnitCubicmetrehour = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("0ee5f53d-e613-4b06-a5e2-4d463e3840ff")) as UnitItem;
            instUnitCubicmetrehour.Name = "CUBICMETREHOUR";
            instUnitCubicmetrehour.Namespace = "Flow";
            instUnitCubicmetrehour.Symbol = "m³/h";
            instUnitCubicmetrehour.TrySetValue<string>(SystemStrings.DESCRIPTION, "Cubic metre per hour");
            instUnitCubicmetrehour.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Cubic metre per hour");
            instUnitCubicmetrehour.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Kubikmeter pro Stunde");
            instUnitCubicmetrehour.SIUnit = instCubicmetrepersecond;
            // 0.000277778 is 1/3600 rounded to nine decimal places, since an hour has 3600
            // seconds. Example: 3600 m³/h × 0.000277778 = 1.0000008 m³/s, so the rounding shows in
            // the seventh decimal.
            instUnitCubicmetrehour.SIFactor = 0.000277778;
            instUnitCubicmetrehour.SIOffset = 0.0;
            instUnitCubicmetrehour.Save();

            // LitreSecond
            var instUnitLitresecond = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("fdea0064-c8af-4b28-bcb4-54207cd90772")) as UnitItem;
            instUnitLitresecond.Name = "LITRESECOND";
            instUnitLitresecond.Namespace = "Flow";
            instUnitLitresecond.Symbol = "l/s";
            instUnitLitresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, "Litre per second");
            instUnitLitresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Litre per second");
            instUnitLitresecond.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Liter pro Sekunde");
            instUnitLitresecond.SIUnit = instCubicmetrepersecond;
            // One litre per second is 0.001 m³/s, the same factor as litre to cubic metre, because
            // the time base is unchanged.
            instUnitLitresecond.SIFactor = 0.001;
            instUnitLitresecond.SIOffset = 0.0;
            instUnitLitresecond.Save();

            // LitreMin
            var instUnitLitremin = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("87f80010-68fa-419b-b394-5326ecab9836")) as UnitItem;
            instUnitLitremin.Name = "LITREMIN";
            instUnitLitremin.Namespace = "Flow";
            instUnitLitremin.Symbol = "l/min";
            instUnitLitremin.TrySetValue<string>(SystemStrings.DESCRIPTION, "Litre per minute");
            instUnitLitremin.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Litre per minute");
            instUnitLitremin.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Liter pro Minute");
            instUnitLitremin.SIUnit = instCubicmetrepersecond;
            // One litre per minute is 0.001 m³ over 60 seconds, about 0.0000166667 m³/s, here
            // computed as 0.001 / 60. Example: 60 l/min × 0.001 / 60 = 0.001 m³/s.
            instUnitLitremin.SIFactor = 0.001 / 60.0;
            instUnitLitremin.SIOffset = 0.0;
            instUnitLitremin.Save();

        }
        /// <summary>
        /// Defines dioptre as a Unit in SI.Derived and a single UnitItem in the Optics namespace
        /// with factor 1.0.
        /// </summary>
        protected static void DefineDioptre(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Dioptre
            var instDioptre = unitMetaClass.GetOrCreateInstance(Guid.Parse("162e4284-df51-4471-8c04-bd31e126ae74")) as Unit;
            instDioptre.Name = "DIOPTRE";
            instDioptre.Namespace = "SI.Derived";
            instDioptre.IsSIUnit = false;
            instDioptre.TrySetValue<string>("QSYMBOL", "D");
            // DSYMBOL L^-1 marks a reciprocal length, matching the English QUANTITY text. The
            // German QUANTITY text is Brechkraft rather than a word-for-word translation of it.
            instDioptre.TrySetValue<string>("DSYMBOL", "L^-1");
            instDioptre.TrySetValue<string>("SYMBOL", "dpt");
            instDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, "Dioptre");
            instDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Dioptre");
            instDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Dioptrie");
            instDioptre.TrySetValue<string>("QUANTITY", "Reciprocal length");
            instDioptre.TrySetValue<string>("QUANTITY", indexEn, "Reciprocal length");
            instDioptre.TrySetValue<string>("QUANTITY", indexDe, "Brechkraft");
            instDioptre.Save();

            // Dioptre (unit)
            var instUnitDioptre = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("0dd9db3b-0e17-4ab4-b939-221828d4d64b")) as UnitItem;
            instUnitDioptre.Name = "DIOPTRE";
            instUnitDioptre.Namespace = "Optics";
            instUnitDioptre.Symbol = "dpt";
            instUnitDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, "Dioptre");
            instUnitDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Dioptre");
            instUnitDioptre.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Dioptrie");
            instUnitDioptre.SIUnit = instDioptre;
            instUnitDioptre.SIFactor = 1.0;
            instUnitDioptre.SIOffset = 0.0;
            instUnitDioptre.Save();
        }
        /// <summary>
        /// Defines only the Unit record for farad, with no UnitItem. Its DSYMBOL combines four
        /// dimension letters with signed exponents, M^-1 L^-2 T^4 I^2, separated by spaces.
        /// </summary>
        protected static void DefineFarad(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Farad
            var instFarad = unitMetaClass.GetOrCreateInstance(Guid.Parse("4030fe07-42a6-4b54-b394-47db32b8e127")) as Unit;
            instFarad.Name = "FARAD";
            instFarad.Namespace = "SI.Derived";
            instFarad.IsSIUnit = false;
            // QSYMBOL here is C, the same string coulomb stores under SYMBOL. The two are separate
            // keys, so the values do not collide within one record.
            instFarad.TrySetValue<string>("QSYMBOL", "C");
            instFarad.TrySetValue<string>("DSYMBOL", "M^-1 L^-2 T^4 I^2");
            instFarad.TrySetValue<string>("SYMBOL", "F");
            instFarad.TrySetValue<string>(SystemStrings.DESCRIPTION, "Farad");
            instFarad.TrySetValue<string>(SystemStrings.DESCRIPTION, indexEn, "Farad");
            instFarad.TrySetValue<string>(SystemStrings.DESCRIPTION, indexDe, "Farad");
            instFarad.TrySetValue<string>("QUANTITY", "Capacitance");
            instFarad.TrySetValue<string>("QUANTITY", indexEn, "Capacitance");
            instFarad.TrySetValue<string>("QUANTITY", indexDe, "Elektrische Kapazität");
            instFarad.Save();
        }
      
        #endregion
        #endregion
    }
}
