/*
 * Writes unit definitions into the data store, covering velocity, amount of substance, force,
 * resistance, pressure, dimensionless quotient, angle, rotational frequency and time. Each method
 * first fetches or creates a Unit record under a fixed Guid, fills in its name, namespace, SI
 * flag, symbol attributes and descriptive texts, and saves it. Most methods then write one or more
 * UnitItem records that point back to that Unit through SIUnit and carry a linear conversion as
 * SIFactor and SIOffset. The language indexes indexEn and indexDe come from the caller and pick
 * which localized slot each indexed TrySetValue call fills.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Builds the velocity Unit and two items tied to it: metre per second with factor 1 and
        /// kilometre per hour with factor 1/3.6.
        /// </summary>
        protected static void DefineMetrePerSecond(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // The Guid is fixed, so each run addresses the same record. If the returned instance
            // is not a Unit, the as cast yields null and the next assignment throws
            // NullReferenceException.
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("5d552597-4630-4a20-a1d9-5789ae3ed7bc")) as Unit;
            unit.Name = "METREPERSECOND";
            unit.Namespace = "SI.Extended";
            unit.IsSIUnit = false;
            // QSYMBOL, DSYMBOL and SYMBOL are stored as loose attributes by string key. DSYMBOL
            // holds the dimension as a product of base dimensions with exponents, so "L T^-1" is
            // length over time.
            unit.TrySetValue("QSYMBOL", "v");
            unit.TrySetValue("DSYMBOL", "L T^-1");
            unit.TrySetValue("SYMBOL", "m/s");
            // The call without an index writes the description with no language slot. The two
            // indexed calls below write the English and German texts at the indexes passed in by
            // the caller.
            unit.TrySetValue(SystemStrings.Description, "Metre per second");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Metre per second");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Meter pro Sekunde");
            unit.TrySetValue("QUANTITY", "Velocity");
            unit.TrySetValue("QUANTITY", indexEn, "Velocity");
            unit.TrySetValue("QUANTITY", indexDe, "Geschwindigkeit");
            // The Unit is saved before any UnitItem below is given it as SIUnit.
            unit.Save();

            // This item has factor 1 and offset 0, so its values are already in the Unit's terms.
            UnitItem unitItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("83d0b9be-1a36-4ebf-a615-8c9fd16c2b19")) as UnitItem;
            unitItem.Name = "METREPERSECOND";
            unitItem.Namespace = "Velocity";
            unitItem.Symbol = "m/s";
            unitItem.TrySetValue(SystemStrings.Description, "Metre per second");
            unitItem.TrySetValue(SystemStrings.Description, indexEn, "Metre per second");
            unitItem.TrySetValue(SystemStrings.Description, indexDe, "Meter pro Sekunde");
            // SIUnit links the item to the Unit built above. Every item in this method shares that
            // same Unit instance.
            unitItem.SIUnit = unit;
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;
            unitItem.Save();

            // The item is a separate record under its own Guid that reuses the velocity Unit as
            // its SIUnit.
            UnitItem unitItemKilometrePerHour = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("f0b77f44-a417-4536-9061-776d352f0577")) as UnitItem;
            unitItemKilometrePerHour.Name = "KILOMETERPERHOUR";
            unitItemKilometrePerHour.Namespace = "Length";
            unitItemKilometrePerHour.Symbol = "km/h";
            unitItemKilometrePerHour.TrySetValue(SystemStrings.Description, "Kilometre per hour");
            unitItemKilometrePerHour.TrySetValue(SystemStrings.Description, indexEn, "Kilometre per hour");
            unitItemKilometrePerHour.TrySetValue(SystemStrings.Description, indexDe, "Kilometer pro Stunde");
            unitItemKilometrePerHour.SIUnit = unit;
            // 1 / 3.6 is computed in double arithmetic because 3.6 is a double, giving about
            // 0.27778. For example, 36 km/h × (1 / 3.6) = 10 m/s.
            unitItemKilometrePerHour.SIFactor = 1 / 3.6;
            unitItemKilometrePerHour.SIOffset = 0;
            unitItemKilometrePerHour.Save();
        }

        /// <summary>
        /// Writes only the Unit record for amount of substance and creates no UnitItem, so
        /// unitItemMetaClass is not used here.
        /// </summary>
        protected static void DefineMole(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            // Unlike most units in this file, this one is marked IsSIUnit = true and placed in the
            // SI.Base namespace.
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("78a6103f-caa3-4ff1-9fd8-8f3f65ea43fa")) as Unit;
            unit.Name = "MOLE";
            unit.Namespace = "SI.Base";
            unit.IsSIUnit = true;
            unit.TrySetValue("QSYMBOL", "n");
            unit.TrySetValue("DSYMBOL", "N");
            unit.TrySetValue("SYMBOL", "mol");
            unit.TrySetValue(SystemStrings.Description, "Mole");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Mole");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Mol");
            unit.TrySetValue("QUANTITY", "Amount of substance");
            unit.TrySetValue("QUANTITY", indexEn, "Amount of substance");
            unit.TrySetValue("QUANTITY", indexDe, "Stoffmenge");
            unit.Save();
        }

        /// <summary>
        /// Builds the force Unit and a single item with factor 1, so a value in N converts to
        /// itself.
        /// </summary>
        protected static void DefineNewton(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("247976f1-5d6a-4037-949d-2f97346d7602")) as Unit;
            unit.Name = "NEWTON";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            // The DSYMBOL "M L T^-2" is mass times length over time squared.
            unit.TrySetValue("QSYMBOL", "F");
            unit.TrySetValue("DSYMBOL", "M L T^-2");
            unit.TrySetValue("SYMBOL", "N");
            unit.TrySetValue(SystemStrings.Description, "Newton");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Newton");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Newton");
            unit.TrySetValue("QUANTITY", "Force");
            unit.TrySetValue("QUANTITY", indexEn, "Force");
            unit.TrySetValue("QUANTITY", indexDe, "Kraft");
            unit.Save();

            UnitItem unitItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("a969dc6a-d9c6-49fa-9b88-70ea501689a6")) as UnitItem;
            unitItem.Name = "NEWTON";
            unitItem.Namespace = "Force";
            unitItem.Symbol = "N";
            unitItem.TrySetValue(SystemStrings.Description, "Newton");
            unitItem.TrySetValue(SystemStrings.Description, indexEn, "Newton");
            unitItem.TrySetValue(SystemStrings.Description, indexDe, "Newton");
            unitItem.SIUnit = unit;
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;
            unitItem.Save();
        }

        /// <summary>
        /// Builds the electrical resistance Unit and one item with factor 1 under the Electric
        /// namespace.
        /// </summary>
        protected static void DefineOhm(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("de5d4dc8-de23-4cdb-87bd-e7aea720044e")) as Unit;
            unit.Name = "OHM";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "R");
            // The symbol is the non-ASCII character Ω, so the storage behind TrySetValue must keep
            // Unicode text intact for it to round-trip.
            unit.TrySetValue("DSYMBOL", "M L^2 I^-2 T^-3");
            unit.TrySetValue("SYMBOL", "Ω");
            unit.TrySetValue(SystemStrings.Description, "Ohm");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Ohm");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Ohm");
            unit.TrySetValue("QUANTITY", "Electrical resistance");
            unit.TrySetValue("QUANTITY", indexEn, "Electrical resistance");
            unit.TrySetValue("QUANTITY", indexDe, "Elektrischer Widerstand");
            unit.Save();

            UnitItem unitItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("7ef531d1-ff50-49a1-b058-e0d77daa4c40")) as UnitItem;
            unitItem.Name = "OHM";
            unitItem.Namespace = "Electric";
            unitItem.Symbol = "Ω";
            unitItem.TrySetValue(SystemStrings.Description, "Ohm");
            unitItem.TrySetValue(SystemStrings.Description, indexEn, "Ohm");
            unitItem.TrySetValue(SystemStrings.Description, indexDe, "Ohm");
            unitItem.SIUnit = unit;
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;
            unitItem.Save();
        }

        /// <summary>
        /// Builds the pressure Unit and one item with factor 1. The quantity symbol is a lowercase
        /// p.
        /// </summary>
        protected static void DefinePascal(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("5ad6321d-986e-4e12-ab40-c2337c6ca80a")) as Unit;
            unit.Name = "PASCAL";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "p");
            unit.TrySetValue("DSYMBOL", "M L^-1 T^-2");
            unit.TrySetValue("SYMBOL", "Pa");
            unit.TrySetValue(SystemStrings.Description, "Pascal");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Pascal");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Pascal");
            unit.TrySetValue("QUANTITY", "Pressure");
            unit.TrySetValue("QUANTITY", indexEn, "Pressure");
            unit.TrySetValue("QUANTITY", indexDe, "Druck");
            unit.Save();

            UnitItem unitItem = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("2b8f71ca-0c86-42e0-83d9-8333a39af640")) as UnitItem;
            unitItem.Name = "PASCAL";
            unitItem.Namespace = "Pressure";
            unitItem.Symbol = "Pa";
            unitItem.TrySetValue(SystemStrings.Description, "Pascal");
            unitItem.TrySetValue(SystemStrings.Description, indexEn, "Pascal");
            unitItem.TrySetValue(SystemStrings.Description, indexDe, "Pascal");
            unitItem.SIUnit = unit;
            unitItem.SIFactor = 1;
            unitItem.SIOffset = 0;
            unitItem.Save();
        }

        /// <summary>
        /// Builds a dimensionless Unit and two fractional items. Both items keep offset 0, so each
        /// conversion is a plain multiply.
        /// </summary>
        protected static void DefineQuotient(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("b3793a9a-ade0-4cf7-8955-6a8efa27ad76")) as Unit;
            unit.Name = "QUOTIENT";
            unit.Namespace = "Extended";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "q");
            // The dimension and the symbol are both the string "1", which marks the quantity as
            // dimensionless.
            unit.TrySetValue("DSYMBOL", "1");
            unit.TrySetValue("SYMBOL", "1");
            unit.TrySetValue(SystemStrings.Description, "Quotient");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Quotient");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Quotient");
            unit.TrySetValue("QUANTITY", "Quotient");
            unit.TrySetValue("QUANTITY", indexEn, "Quotient");
            unit.TrySetValue("QUANTITY", indexDe, "Quotient");
            unit.Save();

            // The item Name here is the symbol itself rather than an upper-case word as elsewhere,
            // so any lookup by Name must use "%".
            UnitItem unitItemPercentage = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("9da94a2e-de94-4ce8-a33f-c24ebd814cc9")) as UnitItem;
            unitItemPercentage.Name = "%";
            unitItemPercentage.Namespace = "Quotient";
            unitItemPercentage.Symbol = "%";
            unitItemPercentage.TrySetValue(SystemStrings.Description, "Percentage");
            unitItemPercentage.TrySetValue(SystemStrings.Description, indexEn, "Percentage");
            unitItemPercentage.TrySetValue(SystemStrings.Description, indexDe, "Prozent");
            unitItemPercentage.SIUnit = unit;
            // With a factor of 0.01, 25 % × 0.01 gives a quotient of 0.25.
            unitItemPercentage.SIFactor = 0.01;
            unitItemPercentage.SIOffset = 0;
            unitItemPercentage.Save();

            UnitItem unitItemPerMille = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("56825691-3309-4969-b4cf-7aca45bef471")) as UnitItem;
            unitItemPerMille.Name = "‰";
            unitItemPerMille.Namespace = "Quotient";
            unitItemPerMille.Symbol = "‰";
            unitItemPerMille.TrySetValue(SystemStrings.Description, "Per mille");
            unitItemPerMille.TrySetValue(SystemStrings.Description, indexEn, "Per mille");
            unitItemPerMille.TrySetValue(SystemStrings.Description, indexDe, "Promille");
            unitItemPerMille.SIUnit = unit;
            // With a factor of 0.001, 5 ‰ × 0.001 gives a quotient of 0.005, one tenth of the
            // percent factor.
            unitItemPerMille.SIFactor = 0.001;
            unitItemPerMille.SIOffset = 0;
            unitItemPerMille.Save();
        }

        /// <summary>
        /// Writes only the angle Unit and no UnitItem. Its dimension is written as the ratio "L/L =
        /// 1".
        /// </summary>
        protected static void DefineRadian(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("fa7885e8-b524-4f0f-8ba6-2e2b7f06b923")) as Unit;
            unit.Name = "RADIAN";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            unit.TrySetValue("QSYMBOL", "α");
            // The DSYMBOL text reduces to 1, so, like the quotient unit, this Unit is
            // dimensionless.
            unit.TrySetValue("DSYMBOL", "L/L = 1");
            unit.TrySetValue("SYMBOL", "rad");
            unit.TrySetValue(SystemStrings.Description, "Radian");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Radian");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Radiant");
            unit.TrySetValue("QUANTITY", "Angle");
            unit.TrySetValue("QUANTITY", indexEn, "Angle");
            unit.TrySetValue("QUANTITY", indexDe, "Winkel");
            unit.Save();
        }

        /// <summary>
        /// Builds the rotational frequency Unit with symbol 1/s and two items: cycles per second
        /// with factor 1 and revolutions per minute with factor 1/60.
        /// </summary>
        protected static void DefineRotationalFrequency(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("c0be5ff6-e929-474e-bcf1-89409ea01a8e")) as Unit;
            unit.Name = "ROTATIONALFREQUENCY";
            unit.Namespace = "SI.Derived";
            unit.IsSIUnit = false;
            // The quantity symbol "n" is the same string used by the amount-of-substance Unit, so
            // QSYMBOL does not identify a unit on its own.
            unit.TrySetValue("QSYMBOL", "n");
            unit.TrySetValue("DSYMBOL", "T^-1");
            unit.TrySetValue("SYMBOL", "1/s");
            unit.TrySetValue(SystemStrings.Description, "Cycle per second");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Cycle per second");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Umdrehungen pro Sekunde");
            unit.TrySetValue("QUANTITY", "Rotational frequency");
            unit.TrySetValue("QUANTITY", indexEn, "Rotational frequency");
            unit.TrySetValue("QUANTITY", indexDe, "Drehzahl");
            unit.Save();

            // The item symbol is "cps", while the Unit's own SYMBOL is "1/s". Both have factor 1,
            // so values match one to one.
            UnitItem unitItemCyclePerSecond = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("882171a2-cc34-49ed-a0f1-ffe33229b67f")) as UnitItem;
            unitItemCyclePerSecond.Name = "CYCLEPERSECOND";
            unitItemCyclePerSecond.Namespace = "RotationalFrequency";
            unitItemCyclePerSecond.Symbol = "cps";
            unitItemCyclePerSecond.TrySetValue(SystemStrings.Description, "Cycle per second");
            unitItemCyclePerSecond.TrySetValue(SystemStrings.Description, indexEn, "Cycle per second");
            unitItemCyclePerSecond.TrySetValue(SystemStrings.Description, indexDe, "Umdrehungen pro Sekunde");
            unitItemCyclePerSecond.SIUnit = unit;
            unitItemCyclePerSecond.SIFactor = 1;
            unitItemCyclePerSecond.SIOffset = 0;
            unitItemCyclePerSecond.Save();

            UnitItem unitItemRevolutionPerMinute = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("bd115f27-fe0f-41fa-8b72-66f14b29171b")) as UnitItem;
            unitItemRevolutionPerMinute.Name = "REVOLUTIONPERMINUTE";
            unitItemRevolutionPerMinute.Namespace = "RotationalFrequency";
            unitItemRevolutionPerMinute.Symbol = "rpm";
            unitItemRevolutionPerMinute.TrySetValue(SystemStrings.Description, "Revolution per minute");
            unitItemRevolutionPerMinute.TrySetValue(SystemStrings.Description, indexEn, "Revolution per minute");
            unitItemRevolutionPerMinute.TrySetValue(SystemStrings.Description, indexDe, "Umdrehungen pro Minute");
            unitItemRevolutionPerMinute.SIUnit = unit;
            // 1.0 / 60 is written with a double literal because 1 / 60 in integer arithmetic would
            // be 0 and every rpm value would convert to 0. For example, 120 rpm × (1.0 / 60) = 2
            // per second.
            unitItemRevolutionPerMinute.SIFactor = 1.0 / 60;
            unitItemRevolutionPerMinute.SIOffset = 0;
            unitItemRevolutionPerMinute.Save();
        }

        /// <summary>
        /// Builds the time Unit, marked as an SI base unit, and five items whose factors give the
        /// seconds per one item unit: s 1, ms 0.001, min 60, h 3600 and d 86400.
        /// </summary>
        protected static void DefineSecond(UnitMetaClass unitMetaClass, UnitItemMetaClass unitItemMetaClass, int indexEn, int indexDe)
        {
            Unit unit = unitMetaClass.GetOrCreateInstance(Guid.Parse("34f7a9e0-3bd3-4173-8fe0-f7e5a7d04523")) as Unit;
            unit.Name = "SECOND";
            unit.Namespace = "SI.Base";
            unit.IsSIUnit = true;
            unit.TrySetValue("QSYMBOL", "t");
            unit.TrySetValue("DSYMBOL", "T");
            unit.TrySetValue("SYMBOL", "s");
            unit.TrySetValue(SystemStrings.Description, "Second");
            unit.TrySetValue(SystemStrings.Description, indexEn, "Second");
            unit.TrySetValue(SystemStrings.Description, indexDe, "Sekunde");
            unit.TrySetValue("QUANTITY", "Time");
            unit.TrySetValue("QUANTITY", indexEn, "Time");
            unit.TrySetValue("QUANTITY", indexDe, "Zeit");
            unit.Save();

            // The second item has factor 1 and acts as the identity conversion for the time Unit.
            UnitItem unitItemSecond = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("10c75879-f0f8-4b68-a277-9c7499c7b914")) as UnitItem;
            unitItemSecond.Name = "SECOND";
            unitItemSecond.Namespace = "Time";
            unitItemSecond.Symbol = "s";
            unitItemSecond.TrySetValue(SystemStrings.Description, "Second");
            unitItemSecond.TrySetValue(SystemStrings.Description, indexEn, "Second");
            unitItemSecond.TrySetValue(SystemStrings.Description, indexDe, "Sekunde");
            unitItemSecond.SIUnit = unit;
            unitItemSecond.SIFactor = 1;
            unitItemSecond.SIOffset = 0;
            unitItemSecond.Save();

            UnitItem unitItemMillisecond = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("059fe86f-5312-493e-a454-f4195e8d266a")) as UnitItem;
            unitItemMillisecond.Name = "MILLISECOND";
            unitItemMillisecond.Namespace = "Time";
            unitItemMillisecond.Symbol = "ms";
            unitItemMillisecond.TrySetValue(SystemStrings.Description, "Millisecond");
            unitItemMillisecond.TrySetValue(SystemStrings.Description, indexEn, "Millisecond");
            unitItemMillisecond.TrySetValue(SystemStrings.Description, indexDe, "Millisekunde");
            unitItemMillisecond.SIUnit = unit;
            // A factor of 0.001 means 1500 ms × 0.001 = 1.5 s.
            unitItemMillisecond.SIFactor = 0.001;
            unitItemMillisecond.SIOffset = 0;
            unitItemMillisecond.Save();

            UnitItem unitItemMinute = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("344bea96-55f0-4e41-b964-4e48c43e70ea")) as UnitItem;
            unitItemMinute.Name = "MINUTE";
            unitItemMinute.Namespace = "Time";
            unitItemMinute.Symbol = "min";
            unitItemMinute.TrySetValue(SystemStrings.Description, "Minute");
            unitItemMinute.TrySetValue(SystemStrings.Description, indexEn, "Minute");
            unitItemMinute.TrySetValue(SystemStrings.Description, indexDe, "Minute");
            unitItemMinute.SIUnit = unit;
            // A factor of 60 means 2 min × 60 = 120 s.
            unitItemMinute.SIFactor = 60;
            unitItemMinute.SIOffset = 0;
            unitItemMinute.Save();
            unitItemMillisecond.Save();

            UnitItem unitItemHour = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("86307971-42bd-46e7-8b10-eeebc68dacdd")) as UnitItem;
            unitItemHour.Name = "HOUR";
            unitItemHour.Namespace = "Time";
            unitItemHour.Symbol = "h";
            unitItemHour.TrySetValue(SystemStrings.Description, "Hour");
            unitItemHour.TrySetValue(SystemStrings.Description, indexEn, "Hour");
            unitItemHour.TrySetValue(SystemStrings.Description, indexDe, "Stunde");
            unitItemHour.SIUnit = unit;
            // A factor of 3600 is 60 × 60, so 1.5 h × 3600 = 5400 s.
            unitItemHour.SIFactor = 3600;
            unitItemHour.SIOffset = 0;
            unitItemHour.Save();

            UnitItem unitItemDay = unitItemMetaClass.GetOrCreateInstance(Guid.Parse("2fe80418-21b9-43ec-b6ca-58e0a66018f2")) as UnitItem;
            unitItemDay.Name = "DAY";
            unitItemDay.Namespace = "Time";
            unitItemDay.Symbol = "d";
            unitItemDay.TrySetValue(SystemStrings.Description, "Day");
            unitItemDay.TrySetValue(SystemStrings.Description, indexEn, "Day");
            unitItemDay.TrySetValue(SystemStrings.Description, indexDe, "Tag");
            unitItemDay.SIUnit = unit;
            // 24 * 60 * 60 is a constant integer expression equal to 86400, well inside the int
            // range, and it is converted to the factor's type on assignment. For example, 2 d ×
            // 86400 = 172800 s.
            unitItemDay.SIFactor = 24 * 60 * 60;
            unitItemDay.SIOffset = 0;
            unitItemDay.Save();
        }
    }
}
