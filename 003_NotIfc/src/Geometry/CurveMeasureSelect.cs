/*
 * Holds a curve measure as a single double tagged as either a length measure or a parameter value,
 * or as Null with no value. From reads such a value out of a 4x3 Add2 database by looking up the
 * referenced object and matching its type. Convert goes the other way: it spawns a matching
 * measure object in the database and returns a value entry that points at it. A length measure or
 * parameter value read with From and written with Convert keeps its kind and its number.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public struct CurveMeasureSelect
    {
        public readonly DefinedTypeEnum DefinedType;

        public readonly double Value;

        public bool IsNull => DefinedType == DefinedTypeEnum.Null;
        public bool HasValue => DefinedType != DefinedTypeEnum.Null;

        public static CurveMeasureSelect Null => new(0);

        public CurveMeasureSelect(DefinedTypeEnum definedType, double value)
        {
            // Only the two measure kinds are accepted here, so passing Null throws, and a Null
            // select can be made only through the Null property.
            switch(definedType)
            {
                case DefinedTypeEnum.IfcLengthMeasure:
                case DefinedTypeEnum.IfcParameterValue:
                    DefinedType = definedType;
                    Value = value;
                    break;

                default:
                    throw new ArgumentException(definedType.ToString());
            }
        }

        CurveMeasureSelect(int c)
        {
            DefinedType = DefinedTypeEnum.Null;
            Value = 0;
        }

        /// <summary>
        /// Reads the select back from a 4x3 Add2 attribute, which names an inline length measure or
        /// parameter value; an unset attribute or any other kind gives Null.
        /// </summary>
        public static CurveMeasureSelect From(Ifc4x3Add2.IfcDatabase db, Entry<IfcId> value)
        {
            if (value.HasValue)
            {
                switch (db.GetObject(value.Value))
                {
                    case Ifc4x3Add2.IfcLengthMeasure length: return new CurveMeasureSelect(DefinedTypeEnum.IfcLengthMeasure, length.Value);
                    case Ifc4x3Add2.IfcParameterValue parameter: return new CurveMeasureSelect(DefinedTypeEnum.IfcParameterValue, parameter.Value);
                }
            }
            return Null;
        }

        public Entry<IfcId> Convert(Ifc4x3Add2.IfcDatabase db)
        {
            switch(DefinedType)
            {
                case DefinedTypeEnum.IfcLengthMeasure: return new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.IfcLengthMeasure.Spawn(db, Value).IfcId);
                case DefinedTypeEnum.IfcParameterValue: return new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.IfcParameterValue.Spawn(db, Value).IfcId);
            }
            // Null is the only other state the constructors allow; it writes no object and gives a
            // null entry carrying IfcId.Null.
            return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
    }
}
