/*
 * Builds a fixed catalogue of measurement units from Gray to Metre, one static helper per unit.
 * Each helper fetches a record by a hard-coded Guid from the UnitMetaClass it is given, fills in
 * its name, namespace, symbol strings and display and quantity texts, then saves it. DefineKelvin,
 * DefineKiloGram and DefineMetre also fill UnitItem records through the UnitItemMetaClass. Each
 * such item points at its unit through SIUnit and carries an SIFactor and SIOffset for its scale.
 * The caller supplies the two meta classes and the two language indexes and chooses which helpers
 * to call.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Stores and checks the system definitions 
    /// </summary>
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        #region helper

        /// <summary>
        /// Creates or updates only the Gray unit record and gives it no UnitItem. The same shape
        /// repeats in the other unit-only helpers: fetch by a constant Guid, assign fields, call
        /// Save once at the end.
        /// </summary>
        protected static void DefineGray(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // The 'as Unit' cast yields null if the returned object is not a Unit, and the next
            // line would then throw a NullReferenceException rather than skip the unit.
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("33f4093f-98db-49ca-9c88-18f7d1d53f9c")) as Unit;
            unit.Name = "GRAY";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            // QSYMBOL, DSYMBOL and SYMBOL are set with string keys; DSYMBOL holds a
            // space-separated product of dimension letters with ^ exponents, so "L^2 T^-2" is
            // length squared per time squared, the dimension of energy per mass.
            unit.TrySetValue("QSYMBOL", "D");
            unit.TrySetValue("DSYMBOL", "L^2 T^-2");
            unit.TrySetValue("SYMBOL", "Gy");
            // The two-argument call sets the text with no index, and the next two set it again at
            // indexEn and indexDe. In every helper here the unindexed text equals the indexEn
            // text.
            unit.TrySetValue(SystemStrings.DisplayName, "Gray");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Gray");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Gray");
            unit.TrySetValue("QUANTITY", "Ionizing radiation dose");
            unit.TrySetValue("QUANTITY", indexEn, "Ionizing radiation dose");
            unit.TrySetValue("QUANTITY", indexDe, "Energiedosis ionisierender Strahlung");
            // Save comes after all fields are assigned, so the record is stored once with its full
            // set of values.
            unit.Save();
        }

        protected static void DefineHenry(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("4a45b564-b2ba-4012-affe-c63e170d64c8")) as Unit;
            unit.Name = "HENRY";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "L");
            // Exponents can be negative and are written after ^; each dimension letter appears at
            // most once in a string.
            unit.TrySetValue("DSYMBOL", "M L^2 T^-2 I^-2");
            unit.TrySetValue("SYMBOL", "H");
            unit.TrySetValue(SystemStrings.DisplayName, "Henry");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Henry");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Henry");
            unit.TrySetValue("QUANTITY", "Electrical inductance");
            unit.TrySetValue("QUANTITY", indexEn, "Electrical inductance");
            unit.TrySetValue("QUANTITY", indexDe, "Induktivität (Magnetischer Leitwert)");
            unit.Save();
        }

        /// <summary>
        /// Hertz has the shortest dimension string here, a single factor T^-1, so one dimension
        /// letter with an exponent is a valid value.
        /// </summary>
        protected static void DefineHertz(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("9f5c2489-ef98-4840-8c50-71a8142963dc")) as Unit;
            unit.Name = "HERTZ";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "f");
            // A lone factor carries no space; spaces only separate factors, as in the Henry
            // string.
            unit.TrySetValue("DSYMBOL", "T^-1");
            unit.TrySetValue("SYMBOL", "Hz");
            unit.TrySetValue(SystemStrings.DisplayName, "Hertz");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Hertz");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Hertz");
            unit.TrySetValue("QUANTITY", "Frequency");
            unit.TrySetValue("QUANTITY", indexEn, "Frequency");
            unit.TrySetValue("QUANTITY", indexDe, "Frequenz");
            unit.Save();
        }

        /// <summary>
        /// Joule gets the letter E for QSYMBOL and SYMBOL "J". Its dimension M L^2 T^-2 matches
        /// Henry's without the current factor.
        /// </summary>
        protected static void DefineJoule(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("9fa7130e-d11a-441a-8d00-40b14f2ae4a8")) as Unit;
            unit.Name = "JOULE";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "E");
            unit.TrySetValue("DSYMBOL", "M L^2 T^-2");
            unit.TrySetValue("SYMBOL", "J");
            unit.TrySetValue(SystemStrings.DisplayName, "Joule");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Joule");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Joule");
            unit.TrySetValue("QUANTITY", "Energy");
            unit.TrySetValue("QUANTITY", indexEn, "Energy");
            unit.TrySetValue("QUANTITY", indexDe, "Energie");
            unit.Save();
        }

        /// <summary>
        /// Katal is catalytic activity, amount of substance per time.
        /// </summary>
        protected static void DefineKatal(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("305c8a86-f1c1-4511-ad4f-ebae8901b178")) as Unit;
            unit.Name = "KATAL";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "z");
            // N here is the dimension letter for amount of substance, not the newton, so "N T^-1"
            // reads as amount per second.
            unit.TrySetValue("DSYMBOL", "N T^-1");
            unit.TrySetValue("SYMBOL", "kat");
            unit.TrySetValue(SystemStrings.DisplayName, "Katal");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Katal");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Katal");
            unit.TrySetValue("QUANTITY", "Catalytic activity");
            unit.TrySetValue("QUANTITY", indexEn, "Catalytic activity");
            unit.TrySetValue("QUANTITY", indexDe, "Katalytische Aktivität");
            unit.Save();
        }

        /// <summary>
        /// Defines the Kelvin unit and three temperature items that refer to it: KELVIN,
        /// DEGREECELSIUS and DEGREEFAHRENHEIT. All four records are saved together at the end
        /// rather than one by one.
        /// </summary>
        protected static void DefineKelvin(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            #region Unit

            var unit = unitMetaClass.GetOrCreateInstance(new Guid("a8de6287-2441-4d03-9221-34c1571130c6")) as Unit;
            unit.Name = "KELVIN";
            unit.Namespace = "SI.Base";
            // Base units in this file (Kelvin, Kilogram, Metre) are the only ones given Namespace
            // "SI.Base" and IsSIUnit true. Every derived unit gets "SI.Derived" and false.
            unit.IsSIUnit = true;
            unit.TrySetValue("QSYMBOL", "T");
            // A single dimension letter with no exponent marks a base dimension, the same form
            // used for M and L in the kilogram and metre helpers.
            unit.TrySetValue("DSYMBOL", "Θ");
            unit.TrySetValue("SYMBOL", "K");
            unit.TrySetValue(SystemStrings.DisplayName, "Kelvin");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Kelvin");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Kelvin");
            unit.TrySetValue("QUANTITY", "Thermodynamic temperature");
            unit.TrySetValue("QUANTITY", indexEn, "Thermodynamic temperature");
            unit.TrySetValue("QUANTITY", indexDe, "Absolute Temperatur");

            #endregion

            #region UnitItem

            // Unit items use a separate meta class and their own Guids, so an item named KELVIN is
            // a different record from the unit named KELVIN.
            var unitItem = unitItemMetaClass.GetOrCreateInstance(new Guid("f87676cf-71c8-4afe-b03d-1e1ea3d356b5")) as UnitItem;
            unitItem.Name = "KELVIN";
            unitItem.Namespace = "Temperature";
            unitItem.Symbol = "K";
            unitItem.TrySetValue(SystemStrings.DisplayName, "Kelvin");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexEn, "Kelvin");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexDe, "Kelvin");
            // SIUnit takes the unit object built above, before that unit has been saved. Its Save
            // is called first at the end of the method.
            unitItem.SIUnit = unit;
            // With factor 1 and offset 0, this item expresses values directly in the unit, the
            // same role METRE and KILOGRAM items play for their units.
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;

            // Celsius keeps a factor of 1 and differs from Kelvin only by its offset.
            var unitItem2 = unitItemMetaClass.GetOrCreateInstance(new Guid("536d74f2-e7f4-48a8-a52b-a99117a33c39")) as UnitItem;
            unitItem2.Name = "DEGREECELSIUS";
            unitItem2.Namespace = "Temperature";
            unitItem2.Symbol = "°C ";
            unitItem2.TrySetValue(SystemStrings.DisplayName, "Degree Celsius");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexEn, "Degree Celsius");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexDe, "Grad Celsius");
            unitItem2.SIUnit = unit;
            unitItem2.SIFactor = 1;
            // The numbers fit kelvin = value × SIFactor + SIOffset. For example, 20 °C gives 20 ×
            // 1 + 273.15 = 293.15 K.
            unitItem2.SIOffset = 273.15;

            // This Guid literal is upper case; the Guid constructor parses hex digits without
            // regard to case.
            var unitItem3 = unitItemMetaClass.GetOrCreateInstance(new Guid("572FEE14-09CC-4AF9-8A14-0F5619ADB235")) as UnitItem;
            unitItem3.Name = "DEGREEFAHRENHEIT";
            unitItem3.Namespace = "Temperature";
            unitItem3.Symbol = "°F ";
            unitItem3.TrySetValue(SystemStrings.DisplayName, "Degree Fahrenheit");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexEn, "Degree Fahrenheit");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexDe, "Grad Fahrenheit");
            unitItem3.SIUnit = unit;
            // 5d / 9d forces double division. With integer literals, 5 / 9 would be 0 and every
            // Fahrenheit value would map to the offset alone.
            unitItem3.SIFactor = 5d / 9d;
            // The offset is derived from the factor just set: 459.67 × 5/9 ≈ 255.372. Then 32 °F
            // gives 32 × 5/9 + 255.372 ≈ 17.778 + 255.372 = 273.15 K, and 212 °F gives 373.15 K.
            unitItem3.SIOffset = 459.67 * unitItem3.SIFactor;

            #endregion

            // Saves the unit before the three items that refer to it through SIUnit. The other
            // helpers keep the same unit-first order by saving the unit inside its own region.
            unit.Save();
            unitItem.Save();
            unitItem2.Save();
            unitItem3.Save();
        }

        /// <summary>
        /// Defines the Kilogram unit and three mass items: KILOGRAM, GRAM and TON. Unlike
        /// DefineKelvin, each record is saved right after its fields are set.
        /// </summary>
        protected static void DefineKiloGram(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            #region Unit

            var unit = unitMetaClass.GetOrCreateInstance(new Guid("02863a67-12d5-4ec5-961d-c5a09515d020")) as Unit;
            unit.Name = "KILOGRAM";
            unit.Namespace = "SI.Base";
            // The SI mass unit here is the kilogram, not the gram, so every mass factor below is
            // relative to one kilogram.
            unit.IsSIUnit = true;
            unit.TrySetValue("QSYMBOL", "m");
            unit.TrySetValue("DSYMBOL", "M");
            unit.TrySetValue("SYMBOL", "kg");
            unit.TrySetValue(SystemStrings.DisplayName, "Kilogram");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Kilogram");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Kilogramm");
            unit.TrySetValue("QUANTITY", "Mass");
            unit.TrySetValue("QUANTITY", indexEn, "Mass");
            unit.TrySetValue("QUANTITY", indexDe, "Masse");
            // Saved before any item is created, so by the time an item's SIUnit is assigned the
            // unit has already been stored.
            unit.Save();

            #endregion

            #region UnitItem

            // This KILOGRAM item has factor 1 and offset 0, making it the identity conversion
            // within the Mass namespace.
            var unitItem = unitItemMetaClass.GetOrCreateInstance(new Guid("bdeb64f2-f6be-48cb-b96b-856082f34adf")) as UnitItem;
            unitItem.Name = "KILOGRAM";
            unitItem.Namespace = "Mass";
            unitItem.Symbol = "kg";
            unitItem.TrySetValue(SystemStrings.DisplayName, "Kilogram");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexEn, "Kilogram");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexDe, "Kilogramm");
            unitItem.SIUnit = unit;
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;
            unitItem.Save();

            // GRAM scales down to kilograms with no offset.
            var unitItem2 = unitItemMetaClass.GetOrCreateInstance(new Guid("f342582d-0997-41f9-9ec6-4e9479896cee")) as UnitItem;
            unitItem2.Name = "GRAM";
            unitItem2.Namespace = "Mass";
            unitItem2.Symbol = "g";
            unitItem2.TrySetValue(SystemStrings.DisplayName, "Gram");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexEn, "Gram");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexDe, "Gramm");
            unitItem2.SIUnit = unit;
            // 0.001 turns grams into kilograms: 250 g × 0.001 = 0.25 kg.
            unitItem2.SIFactor = 0.001;
            unitItem2.SIOffset = 0;
            unitItem2.Save();

            // The German display text "Tonne" differs from the unindexed and English text "Ton".
            // Only the indexDe value carries the German spelling.
            var unitItem3 = unitItemMetaClass.GetOrCreateInstance(new Guid("e260eab2-36b0-4400-bd92-cbc3c7b3be3b")) as UnitItem;
            unitItem3.Name = "TON";
            unitItem3.Namespace = "Mass";
            unitItem3.Symbol = "t";
            unitItem3.TrySetValue(SystemStrings.DisplayName, "Ton");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexEn, "Ton");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexDe, "Tonne");
            unitItem3.SIUnit = unit;
            // 1000 turns tonnes into kilograms: 2.5 t × 1000 = 2500 kg.
            unitItem3.SIFactor = 1000;
            unitItem3.SIOffset = 0;
            unitItem3.Save();

            #endregion
        }

        /// <summary>
        /// Lumen gets no UnitItem, like the other unit-only helpers, and stores its QSYMBOL with a
        /// subscript written after an underscore.
        /// </summary>
        protected static void DefineLumen(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("30ebcefc-f498-464b-aea0-7acc50691f4b")) as Unit;
            unit.Name = "LUMEN";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            // The underscore form "Ф_v" is also used for Lux's "E_v", so subscripts are plain text
            // after _ rather than special characters.
            unit.TrySetValue("QSYMBOL", "Ф_v");
            // The dimension "J" is the luminous-intensity letter, not the joule's SYMBOL "J" set
            // in DefineJoule; the two live under different keys.
            unit.TrySetValue("DSYMBOL", "J");
            unit.TrySetValue("SYMBOL", "lm");
            unit.TrySetValue(SystemStrings.DisplayName, "Lumen");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Lumen");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Lumen");
            unit.TrySetValue("QUANTITY", "Luminous flux");
            unit.TrySetValue("QUANTITY", indexEn, "Luminous flux");
            unit.TrySetValue("QUANTITY", indexDe, "Lichtstrom");
            unit.Save();
        }

        /// <summary>
        /// Lux is luminous flux per area, so its dimension extends Lumen's with a length factor.
        /// </summary>
        protected static void DefineLux(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            var unit = unitMetaClass.GetOrCreateInstance(new Guid("c7d2e4a1-5b3f-4e86-9a0d-2f61b8c93e57")) as Unit;
            unit.Name = "LUX";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "E_v");
            // "J L^-2" is Lumen's "J" divided by length squared.
            unit.TrySetValue("DSYMBOL", "J L^-2");
            unit.TrySetValue("SYMBOL", "lx");
            unit.TrySetValue(SystemStrings.DisplayName, "Lux");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Lux");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Lux");
            unit.TrySetValue("QUANTITY", "Illuminance");
            unit.TrySetValue("QUANTITY", indexEn, "Illuminance");
            unit.TrySetValue("QUANTITY", indexDe, "Beleuchtungsstärke");
            unit.Save();
        }

        /// <summary>
        /// Defines the Metre unit and seven length items from NANOMETRE to KILOMETRE, each saved
        /// right after its fields are set. All seven items share Namespace "Length" and refer back
        /// to the same unit object.
        /// </summary>
        protected static void DefineMetre(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            #region Unit

            var unit = unitMetaClass.GetOrCreateInstance(new Guid("5efd9c74-78c9-4a2b-a193-0055d089e0c3")) as Unit;
            unit.Name = "METRE";
            unit.Namespace = "SI.Base";
            // IsSIUnit is set on the Unit only; UnitItem records here get no such flag, just
            // SIUnit, SIFactor and SIOffset.
            unit.IsSIUnit = true;
            unit.TrySetValue("QSYMBOL", "l");
            unit.TrySetValue("DSYMBOL", "L");
            unit.TrySetValue("SYMBOL", "m");
            unit.TrySetValue(SystemStrings.DisplayName, "Metre");
            unit.TrySetValue(SystemStrings.DisplayName, indexEn, "Metre");
            unit.TrySetValue(SystemStrings.DisplayName, indexDe, "Meter");
            unit.TrySetValue("QUANTITY", "Length");
            unit.TrySetValue("QUANTITY", indexEn, "Length");
            unit.TrySetValue("QUANTITY", indexDe, "Länge");
            unit.Save();

            #endregion

            #region UnitItem

            // Items are created from the smallest scale to the largest, and all of them have
            // SIOffset 0, so length conversion is a pure multiplication.
            var unitItem = unitItemMetaClass.GetOrCreateInstance(new Guid("31b32855-bccb-45df-947e-640436d26b96")) as UnitItem;
            unitItem.Name = "NANOMETRE";
            unitItem.Namespace = "Length";
            unitItem.Symbol = "nm";
            unitItem.TrySetValue(SystemStrings.DisplayName, "Nanometre");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexEn, "Nanometre");
            unitItem.TrySetValue(SystemStrings.DisplayName, indexDe, "Nanometer");
            unitItem.SIUnit = unit;
            // 1e-9 m per nanometre: 500 nm × 1e-9 = 5e-7 m.
            unitItem.SIFactor = 1e-9;
            unitItem.SIOffset = 0;
            unitItem.Save();

            var unitItem2 = unitItemMetaClass.GetOrCreateInstance(new Guid("8d4d993e-9596-43c9-9dbd-d3dbeb80540a")) as UnitItem;
            unitItem2.Name = "MICROMETRE";
            unitItem2.Namespace = "Length";
            // The symbol uses the micro sign µ, which is a different character from the Greek
            // letter mu and will not match it in a plain string comparison.
            unitItem2.Symbol = "µm";
            unitItem2.TrySetValue(SystemStrings.DisplayName, "Micrometre");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexEn, "Micrometre");
            unitItem2.TrySetValue(SystemStrings.DisplayName, indexDe, "Mikrometer");
            unitItem2.SIUnit = unit;
            unitItem2.SIFactor = 1e-6;
            unitItem2.SIOffset = 0;
            unitItem2.Save();

            var unitItem3 = unitItemMetaClass.GetOrCreateInstance(new Guid("71e92cb6-738b-4376-9ffb-6acc4ab92038")) as UnitItem;
            unitItem3.Name = "MILLIMETRE";
            unitItem3.Namespace = "Length";
            unitItem3.Symbol = "mm";
            unitItem3.TrySetValue(SystemStrings.DisplayName, "Millimetre");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexEn, "Millimetre");
            unitItem3.TrySetValue(SystemStrings.DisplayName, indexDe, "Millimeter");
            unitItem3.SIUnit = unit;
            unitItem3.SIFactor = 0.001;
            unitItem3.SIOffset = 0;
            unitItem3.Save();

            // DECIMETRE is created after MILLIMETRE and before CENTIMETRE. Its larger factor of
            // 0.1 means the creation order is not strictly by size here.
            var unitItem4 = unitItemMetaClass.GetOrCreateInstance(new Guid("decbaf92-171f-48ca-865f-0130591e00ff")) as UnitItem;
            unitItem4.Name = "DECIMETRE";
            unitItem4.Namespace = "Length";
            unitItem4.Symbol = "dm";
            unitItem4.TrySetValue(SystemStrings.DisplayName, "Decimetre");
            unitItem4.TrySetValue(SystemStrings.DisplayName, indexEn, "Decimetre");
            unitItem4.TrySetValue(SystemStrings.DisplayName, indexDe, "Dezimeter");
            unitItem4.SIUnit = unit;
            unitItem4.SIFactor = 0.1;
            unitItem4.SIOffset = 0;
            unitItem4.Save();

            var unitItem5 = unitItemMetaClass.GetOrCreateInstance(new Guid("e97f8a73-1b53-418e-873c-3bddef40fd10")) as UnitItem;
            unitItem5.Name = "CENTIMETRE";
            unitItem5.Namespace = "Length";
            unitItem5.Symbol = "cm";
            unitItem5.TrySetValue(SystemStrings.DisplayName, "Centimetre");
            unitItem5.TrySetValue(SystemStrings.DisplayName, indexEn, "Centimetre");
            unitItem5.TrySetValue(SystemStrings.DisplayName, indexDe, "Centimeter");
            unitItem5.SIUnit = unit;
            unitItem5.SIFactor = 0.01;
            unitItem5.SIOffset = 0;
            unitItem5.Save();

            // This METRE item mirrors the unit with factor 1 and offset 0, so a length stated in
            // metres converts to itself.
            var unitItem6 = unitItemMetaClass.GetOrCreateInstance(new Guid("a23e5393-11b2-4b13-b2bd-ea8151aa3f58")) as UnitItem;
            unitItem6.Name = "METRE";
            unitItem6.Namespace = "Length";
            unitItem6.Symbol = "m";
            unitItem6.TrySetValue(SystemStrings.DisplayName, "Metre");
            unitItem6.TrySetValue(SystemStrings.DisplayName, indexEn, "Metre");
            unitItem6.TrySetValue(SystemStrings.DisplayName, indexDe, "Meter");
            unitItem6.SIUnit = unit;
            unitItem6.SIFactor = 1;
            unitItem6.SIOffset = 0;
            unitItem6.Save();

            // KILOMETRE is the only length item whose factor exceeds 1.
            var unitItem7 = unitItemMetaClass.GetOrCreateInstance(new Guid("5f408e9b-f3ac-4573-b489-e522a6414857")) as UnitItem;
            unitItem7.Name = "KILOMETRE";
            unitItem7.Namespace = "Length";
            unitItem7.Symbol = "km";
            unitItem7.TrySetValue(SystemStrings.DisplayName, "Kilometre");
            unitItem7.TrySetValue(SystemStrings.DisplayName, indexEn, "Kilometre");
            unitItem7.TrySetValue(SystemStrings.DisplayName, indexDe, "Kilometer");
            unitItem7.SIUnit = unit;
            // 1000 m per kilometre: 3 km × 1000 = 3000 m.
            unitItem7.SIFactor = 1000;
            unitItem7.SIOffset = 0;
            unitItem7.Save();

            #endregion
        }
        #endregion
    }
}
