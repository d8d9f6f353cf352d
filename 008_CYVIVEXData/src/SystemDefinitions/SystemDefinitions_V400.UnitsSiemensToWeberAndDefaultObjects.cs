/*
 * Seeds the metadata store with several SI-derived units, the unit items that convert to them, a
 * default view/context/application trio, and the system string table. Each Define method looks up
 * a Unit through the unit meta class by a fixed Guid. It fills in the name, namespace, symbols,
 * and texts for the default, English and German slots, then saves it. Some methods then create
 * UnitItems that point back to that saved Unit with a conversion factor and offset.
 * DefineCustomDefaultObjects fills in each default object only when its name is empty, and builds
 * them in the order view, context, application, because each one links to the one before.
 * InitializeSystemStrings copies stored key/value objects into the environment's string table.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using CYVIVEX.Kernel;
    using static CYVIVEX.Kernel.SystemStrings;
    using CYVIVEX.Content.ACM;

    /// <summary>
    /// System definition version 4.0
    /// </summary>
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Defines the siemens.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineSiemens(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // The siemens Unit is keyed by a fixed Guid, so every run addresses the same object.
            // If the returned instance is not a Unit, the as-cast yields null and the next
            // assignment throws a NullReferenceException.
            Unit siemens = unitMetaClass.GetOrCreateInstance(Guid.Parse("C6DB42B1-7226-4931-8136-22967D3EF5B0")) as Unit;
            siemens.Name = "SIEMENS";
            // Every derived unit in this class uses "SI.Derived" with IsSIUnit false, except
            // square metre, which is placed under "Extended".
            siemens.Namespace = "SI.Derived";
            siemens.IsSIUnit = false;
            siemens.TrySetValue("QSYMBOL", "G");
            siemens.TrySetValue("DSYMBOL", "M^-1 L^-2 T^3 I^2");
            siemens.TrySetValue("SYMBOL", "S");
            // DESCRIPTION is written three times: once without an index, then once at each
            // language index. This way a lookup by default, English or German each finds a value,
            // even where the texts are identical.
            siemens.TrySetValue(SystemStrings.DESCRIPTION, "Siemens");
            siemens.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Siemens");
            siemens.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Siemens");
            siemens.TrySetValue("QUANTITY", "Electrical conductance");
            siemens.TrySetValue("QUANTITY", indexEn, "Electrical conductance");
            // Only the German slot differs from the English text, so "Elektrischer Leitwert" is
            // stored at indexDe alone.
            siemens.TrySetValue("QUANTITY", indexDe, "Elektrischer Leitwert");
            siemens.Save();
        }
        /// <summary>
        /// Defines the sievert.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineSievert(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Sievert gets the same treatment as siemens: a fixed Guid, the SI.Derived namespace
            // and three-slot texts. It has no unit item.
            Unit sievert = unitMetaClass.GetOrCreateInstance(Guid.Parse("5E623C41-96FE-4B0A-9975-49A247E438E7")) as Unit;
            sievert.Name = "SIEVERT";
            sievert.Namespace = "SI.Derived";
            sievert.IsSIUnit = false;
            sievert.TrySetValue("QSYMBOL", "H");
            // Equivalent dose is energy per mass: M L^2 T^-2 divided by M leaves L^2 T^-2.
            sievert.TrySetValue("DSYMBOL", "L^2 T^-2");
            sievert.TrySetValue("SYMBOL", "Sv");
            sievert.TrySetValue(SystemStrings.DESCRIPTION, "Sievert");
            sievert.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Sievert");
            sievert.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Sievert");
            sievert.TrySetValue("QUANTITY", "Equivalent dose");
            sievert.TrySetValue("QUANTITY", indexEn, "Equivalent dose");
            sievert.TrySetValue("QUANTITY", indexDe, "Äquivalentdosis");
            sievert.Save();
        }
        /// <summary>
        /// Defines the square metre.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineSquareMetre(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Square metre is the target Unit for both Area items created below. It is saved first
            // so those items can reference it.
            Unit squaremetre = unitMetaClass.GetOrCreateInstance(Guid.Parse("ffeef33c-5201-4f50-80f8-b5bdb17836fe")) as Unit;
            squaremetre.Name = "SQUAREMETRE";
            squaremetre.Namespace = "Extended";
            squaremetre.IsSIUnit = false;
            squaremetre.TrySetValue("QSYMBOL", "A");
            squaremetre.TrySetValue("DSYMBOL", "L^2");
            squaremetre.TrySetValue("SYMBOL", "m²");
            squaremetre.TrySetValue(SystemStrings.DESCRIPTION, "Square metre");
            squaremetre.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Square metre");
            squaremetre.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Quadratmeter");
            squaremetre.TrySetValue("QUANTITY", "Area");
            squaremetre.TrySetValue("QUANTITY", indexEn, "Area");
            squaremetre.TrySetValue("QUANTITY", indexDe, "Flächeninhalt");
            squaremetre.Save();

            // This item shares the Unit's name and converts one-to-one: factor 1.0 and offset 0.0
            // leave an amount in m² unchanged.
            UnitItem squaremetreItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("9589DABE-4E4E-4406-86EE-589594224757")) as UnitItem;
            squaremetreItem.Name = "SQUAREMETRE";
            squaremetreItem.Namespace = "Area";
            squaremetreItem.Symbol = "m²";
            squaremetreItem.TrySetValue(SystemStrings.DESCRIPTION, "Square metre");
            squaremetreItem.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Square metre");
            squaremetreItem.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Quadratmeter");
            // SIUnit takes the Unit object set up above, not its Guid. So the Unit must already be
            // created in the same call.
            squaremetreItem.SIUnit = squaremetre;
            squaremetreItem.SIFactor = 1.0;
            squaremetreItem.SIOffset = 0.0;
            squaremetreItem.Save();
            // Hectare is a second Area item that resolves to the same square metre Unit.
            UnitItem hectareItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("c63b939d-4c7e-4822-a098-395dab91a6ea")) as UnitItem;
            hectareItem.Name = "HECTARE";
            hectareItem.Namespace = "Area";
            hectareItem.Symbol = "ha";
            hectareItem.TrySetValue(SystemStrings.DESCRIPTION, "Hectare");
            hectareItem.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Hectare");
            hectareItem.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Hektar");
            hectareItem.SIUnit = squaremetre;
            // 1 ha is 100 m by 100 m, which is 10,000 m². With this factor and a zero offset, 2.5
            // ha corresponds to 25,000 m².
            hectareItem.SIFactor = 1.0E+4;
            hectareItem.SIOffset = 0.0;
            hectareItem.Save();

        }

        /// <summary>
        /// Defines the steradian.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineSteradian(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Steradian is dimensionless and gets no unit item.
            Unit steradian = unitMetaClass.GetOrCreateInstance(Guid.Parse("fd983b5f-5e8c-4d73-a3e8-a61ebfccfd9b")) as Unit;
            steradian.Name = "STERADIAN";
            steradian.Namespace = "SI.Derived";
            steradian.IsSIUnit = false;
            steradian.TrySetValue("QSYMBOL", "Ω");
            // Unlike the other units, this DSYMBOL is written as a ratio that cancels to 1, not in
            // exponent form.
            steradian.TrySetValue("DSYMBOL", "L^2/L^2 = 1");
            steradian.TrySetValue("SYMBOL", "sr");
            steradian.TrySetValue(SystemStrings.DESCRIPTION, "Steradian");
            steradian.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Steradian");
            steradian.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Steradiant");
            steradian.TrySetValue("QUANTITY", "Solid angle");
            steradian.TrySetValue("QUANTITY", indexEn, "Solid angle");
            steradian.TrySetValue("QUANTITY", indexDe, "Raumwinkel");
            steradian.Save();
        }
        /// <summary>
        /// Defines the tesla.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineTesla(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Tesla is weber per square metre: M L^2 I^-1 T^-2 divided by L^2 gives M I^-1 T^-2.
            Unit tesla = unitMetaClass.GetOrCreateInstance(Guid.Parse("CAE3AB09-BFE4-465B-87B7-5BBC6D162469")) as Unit;
            tesla.Name = "TESLA";
            tesla.Namespace = "SI.Derived";
            tesla.IsSIUnit = false;
            tesla.TrySetValue("QSYMBOL", "B");
            tesla.TrySetValue("DSYMBOL", "M I^-1 T^-2");
            tesla.TrySetValue("SYMBOL", "T");
            tesla.TrySetValue(SystemStrings.DESCRIPTION, "Tesla");
            tesla.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Tesla");
            tesla.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Tesla");
            tesla.TrySetValue("QUANTITY", "Magnetic flux density");
            tesla.TrySetValue("QUANTITY", indexEn, "Magnetic flux density");
            tesla.TrySetValue("QUANTITY", indexDe, "Magnetische Flussdichte");
            tesla.Save();
        }

        /// <summary>
        /// Defines the volt.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineVolt(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Volt is saved before its item so voltItem can reference it as its SIUnit.
            Unit volt = unitMetaClass.GetOrCreateInstance(Guid.Parse("436ee75d-f360-4d6b-b7fb-4d55e9556bd8")) as Unit;
            volt.Name = "VOLT";
            volt.Namespace = "SI.Derived";
            volt.IsSIUnit = false;
            volt.TrySetValue("QSYMBOL", "U");
            volt.TrySetValue("DSYMBOL", "M L^2 I^-1 T^-3");
            volt.TrySetValue("SYMBOL", "V");
            volt.TrySetValue(SystemStrings.DESCRIPTION, "Volt");
            volt.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Volt");
            volt.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Volt");
            volt.TrySetValue("QUANTITY", "Voltage");
            volt.TrySetValue("QUANTITY", indexEn, "Voltage");
            volt.TrySetValue("QUANTITY", indexDe, "Elektrische Spannung");
            volt.Save();

            // The volt item sits in the "Electric" namespace with an identity conversion of factor
            // 1.0 and offset 0.0.
            UnitItem voltItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("181cf054-ee54-4d5d-b058-d989cfd9e076")) as UnitItem;
            voltItem.Name = "VOLT";
            voltItem.Namespace = "Electric";
            voltItem.Symbol = "V";
            voltItem.TrySetValue(SystemStrings.DESCRIPTION, "Volt");
            voltItem.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Volt");
            voltItem.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Volt");
            voltItem.SIUnit = volt;
            voltItem.SIFactor = 1.0;
            voltItem.SIOffset = 0.0;
            voltItem.Save();

        }
        /// <summary>
        /// Defines the watt.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineWatt(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Watt is the target Unit for the two Power items that follow.
            Unit watt = unitMetaClass.GetOrCreateInstance(Guid.Parse("5e12adb0-bf27-4207-8896-e394f2761a81")) as Unit;
            watt.Name = "WATT";
            watt.Namespace = "SI.Derived";
            watt.IsSIUnit = false;
            watt.TrySetValue("QSYMBOL", "P");
            watt.TrySetValue("DSYMBOL", "M L^2 T^-3");
            watt.TrySetValue("SYMBOL", "W");
            watt.TrySetValue(SystemStrings.DESCRIPTION, "Watt");
            watt.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Watt");
            watt.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Watt");
            watt.TrySetValue("QUANTITY", "Power");
            watt.TrySetValue("QUANTITY", indexEn, "Power");
            watt.TrySetValue("QUANTITY", indexDe, "Leistung");
            watt.Save();
            // The watt item converts one-to-one to the watt Unit.
            UnitItem wattItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("bc19e772-89dd-4824-865a-a7ff396ce79b")) as UnitItem;
            wattItem.Name = "WATT";
            wattItem.Namespace = "Power";
            wattItem.Symbol = "W";
            wattItem.TrySetValue(SystemStrings.DESCRIPTION, "Watt");
            wattItem.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Watt");
            wattItem.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Watt");
            wattItem.SIUnit = watt;
            wattItem.SIFactor = 1.0;
            wattItem.SIOffset = 0;
            wattItem.Save();
            // The volt-ampere item also points at the watt Unit with factor 1.0 and offset 0. A
            // value of 5 VA therefore converts to the number 5 in watt.
            UnitItem va = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("295e3e7b-8c97-4e34-9dab-98ba852a3e45")) as UnitItem;
            va.Name = "VOLTAMPERE";
            va.Namespace = "Power";
            va.Symbol = "VA";
            va.TrySetValue(SystemStrings.DESCRIPTION, "Volt-ampere");
            va.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Volt-ampere");
            va.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Voltampere");
            va.SIUnit = watt;
            va.SIFactor = 1.0;
            va.SIOffset = 0;
            va.Save();
        }

        /// <summary>
        /// Defines the weber.
        /// </summary>
        /// <param name="unitMetaClass">The unit meta class.</param>
        /// <param name="unitItemMetaClass">The unit item meta class.</param>
        /// <param name="indexEn">The index en.</param>
        /// <param name="indexDe">The index de.</param>
        protected static void DefineWeber(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Weber is defined like the other derived units here and has no unit item.
            Unit weber = unitMetaClass.GetOrCreateInstance(Guid.Parse("d82e57cc-3acb-4a99-9f61-c7310755f280")) as Unit;
            weber.Name = "WEBER";
            weber.Namespace = "SI.Derived";
            weber.IsSIUnit = false;
            weber.TrySetValue("QSYMBOL", "Ф");
            // Weber is volt times second: volt's T^-3 plus one T gives T^-2, so M L^2 I^-1 T^-2.
            weber.TrySetValue("DSYMBOL", "M L^2 I^-1 T^-2");
            weber.TrySetValue("SYMBOL", "Wb");
            weber.TrySetValue(SystemStrings.DESCRIPTION, "Weber");
            weber.TrySetValue(SystemStrings.DESCRIPTION, indexEn, "Weber");
            weber.TrySetValue(SystemStrings.DESCRIPTION, indexDe, "Weber");
            weber.TrySetValue("QUANTITY", "Magnetic flux");
            weber.TrySetValue("QUANTITY", indexEn, "Magnetic flux");
            weber.TrySetValue("QUANTITY", indexDe, "Magnetischer Fluss");
            weber.Save();
        }
        /// <summary>
        /// Defines the custom default objects.
        /// </summary>
        /// <param name="env">The env.</param>
        protected void DefineCustomDefaultObjects(CYVIVEXEnvironment env)
        {
            // The view, context and application are each looked up by a fixed UID constant, so
            // repeated runs address the same three objects.
            View view = CustomViewMetaClass.GetOrCreateInstance(DEFAULT_VIEW_UID) as View;
            // An empty name marks an instance that has not been filled in yet. An instance that
            // already has a name is left as it is, so later edits are not overwritten on rerun.
            if (string.IsNullOrEmpty(view.Name))
            {
                view.Namespace = TEMPLATE_NAMESPACE;
                view.Name = "VIE_01";
                view.Description = "Default View";
                view.Save();
            }
            // The context is handled after the view because it links to it. If the view already
            // existed, a newly filled context still receives that existing view.
            Context context = CustomContextMetaClass.GetOrCreateInstance(DEFAULT_CONTEXT_UID) as Context;
            if (string.IsNullOrEmpty(context.Name))
            {
                context.Namespace = TEMPLATE_NAMESPACE;
                context.Name = "CXT_01";
                context.Description = "Default Context";
                // The view variable is set whether or not its branch ran, so this assignment
                // always has the looked-up view.
                context.View = view;
                context.Save();
            }
            // The application is handled last because its relation targets the context obtained
            // above.
            ApplicationContext app = CustomApplicationMetaClass.GetOrCreateInstance(DEFAULT_APP_UID) as ApplicationContext;
            if (string.IsNullOrEmpty(app.Name))
            {
                app.Namespace = TEMPLATE_NAMESPACE;
                app.Name = "APP_01";
                app.Description = "Default Application";
                // The RESOLVE relation to the context is added only inside the empty-name branch.
                // So it is attached when the application is first filled in, not again on later
                // runs.
                app.AddRelation(env.GetSystemRelation(SystemObjects.RESOLVE), context);
                app.Save();
            }
        }
        /// <summary>
        /// Gets Systemruntype.
        /// </summary>
        /// <param name="metaClass">The metaClass to get runType for.</param>
        public string SystemRuntypeName(MetaClass metaClass)
        {
            // Returns null for every metaClass; the parameter is not read.
            return null;
        }

        /// <summary>
        /// Initializes the system strings.
        /// </summary>
        /// <param name="mc">The system string meta class.</param>
        /// <param name="environment">The environment.</param>
        protected void InitializeSystemStrings(SystemStringMetaClass mc, CYVIVEXEnvironment environment)
        {
            // Reads all stored objects of the system string meta class through the environment's
            // data factory.
            CYVIVEXList<BaseClass> list = environment.CYVIVEXDataFactory().GetBaseObjects (mc);
            foreach (BaseClass c in list)
            {
                // KEY is read as an int and cast to the SystemStrings enum. A C# enum cast accepts
                // any int, including values without a named member, so no error is raised at this
                // step.
                int sysStr = c.GetValue<int>("KEY");
                string text = c.GetValue<String>("VALUE");
                // Each stored VALUE is handed to the environment under its enum key, in the order
                // the list returns them.
                environment.AddSystemString((SystemStrings)sysStr, text);
            }
        }
    }
}
