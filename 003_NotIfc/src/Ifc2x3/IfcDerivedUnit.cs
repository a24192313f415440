/*
 * Represents a derived unit: a list of derived-unit-element ids, a unit-type enum and a
 * user-defined-type reference, exposed through the IIfcUnit and IDerivedUnit interfaces.
 * UnitElements resolves the element ids through the database into unit and exponent pairs, and
 * DerivedUnitType converts the stored enum into the Obtevia.Units enum. Objects come from the
 * public constructor, which registers at once, from Spawn, which first looks for an equal stored
 * object, or from the string parser. The element list is hashed and compared with set helpers in
 * both the content and the deep paths, while the enum is treated as a plain value and the single
 * reference goes through the deep-comparison helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Obtevia;
using Obtevia.Units;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Objectified IfcDerivedUnit.
    /// </summary>
    public sealed class IfcDerivedUnit : IfcBase, IIfcUnit, IDerivedUnit
    {
        /// <inheritdoc />
        public override IfcClassId ClassId() => IfcClassId.IfcDerivedUnit;

        /// <summary>
        /// The element list is held as an Entry around a read-only id collection; when it is unset,
        /// the parser supplies ImportIO.EmptyIfcIdCollection.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
        public readonly Entry<IfcDerivedUnitEnum> UnitType;
        public readonly Entry<IfcId> UserDefinedType;

        public IEnumerable<(INamedUnit, int)> UnitElements
        {
            get
            {
                // An unset or otherwise non-Value list yields an empty sequence rather than null.
                if (Elements.Data != DataEntry.Value) return Array.Empty<(INamedUnit, int)>();
                // Each id is resolved and only IfcDerivedUnitElement objects are kept, others are
                // dropped; within a pair the unit is null when it is unset or not an INamedUnit,
                // and the exponent is 0 when unset, e.g. a set unit with exponent -2 gives (that
                // unit, -2).
                return Elements.Value
                               .Select(Database.GetObject)
                               .OfType<IfcDerivedUnitElement>()
                               .Select(e => (e.Unit.Data == DataEntry.Value ? Database.GetObject(e.Unit.Value) as INamedUnit : null, e.Exponent.Data == DataEntry.Value ? e.Exponent.Value : 0));
            }
        }


        /// <summary>
        /// An unset UnitType gives the default value of the Obtevia.Units enum instead of calling
        /// MicroIfcConversion.Convert.
        /// </summary>
        public Obtevia.Units.IfcDerivedUnitEnum DerivedUnitType => UnitType.Data == DataEntry.Value
                                                         ? MicroIfcConversion.Convert(UnitType.Value)
                                                         : default;

        public IfcDerivedUnit(IfcDatabase database, IfcId id
            , Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
            : this(database, id, elements_1, unitType_2, userDefinedType_3, ComputeContentHash(elements_1, unitType_2, userDefinedType_3))
        {
            // Registration follows the chained private constructor, so fields and content hash are
            // set before the object is added.
            AddToDatabase();
        }


        private IfcDerivedUnit(IfcDatabase database, IfcId id
            , Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, uint contentHash)
            : base(database, id, contentHash)
        {
            Elements = elements_1;
            UnitType = unitType_2;
            UserDefinedType = userDefinedType_3;
        }

        public static IfcDerivedUnit Spawn(IfcDatabase db
            , Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
        {
            var c = ComputeContentHash(elements_1, unitType_2, userDefinedType_3);
            // The probe is built with a null database and IfcId.Null; it carries hash c so that
            // ExistingIfcId can match it against stored units.
            var ids = db.ExistingIfcId(new IfcDerivedUnit(null, IfcId.Null,
                elements_1, unitType_2, userDefinedType_3, c));
            if (ids != null)
            {
                return (IfcDerivedUnit)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            // Without a match the new unit gets the id after the current maximum, e.g. 58 when
            // MaxIfcId returns 57, and is then added explicitly.
            var item = new IfcDerivedUnit(db, new IfcId(db.MaxIfcId() + 1),
                elements_1, unitType_2, userDefinedType_3, c);
            item.AddToDatabase();
            return item;
        }

        public static (bool, IfcBase) TryDerivedUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string valueString;
            // A missing field is read as "$", the STEP unset marker, so short records still run
            // through all three parsers.
            valueString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<ReadOnlyCollection<IfcId>> elements_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                   $"IfcDerivedUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {valueString}");
                // A failed list parse falls back to a Null entry around the shared empty
                // collection, so later code that reads Value gets an empty list rather than null.
                elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            valueString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcDerivedUnitEnum> unitType_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcDerivedUnitEnum> from {valueString}");
                unitType_2 = new Entry<IfcDerivedUnitEnum>(DataEntry.Null, IfcDerivedUnitEnum.NULL);
            }
            valueString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> userDefinedType_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDerivedUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                userDefinedType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcDerivedUnit(database, id
                , elements_1, unitType_2, userDefinedType_3));
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var s = ImportIO.ToIfcString(this.IfcId) + "= IFCDERIVEDUNIT(";
            s += ImportIO.ToIfcString(Elements) + ",";
            s += ImportIO.ToIfcString(UnitType) + ",";
            s += ImportIO.SelectToIfcString(UserDefinedType, this.Database);
            s += ");";
            return s;
        }

        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The list is walked only when its Data state is Value and it is not null, and null
            // ids inside it are skipped before the user-defined-type reference is checked.
            if (Elements.Data == DataEntry.Value && Elements.Value != null)
            {
                foreach (var id in Elements.Value.Where(id => !id.IsNull))
                    yield return id;
            }
            if (UserDefinedType.Data == DataEntry.Value)
            {
                var id = UserDefinedType.Value;
                if (!id.IsNull)
                {
                    yield return UserDefinedType.Value;
                }
            }
        }

        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var iid = this.IfcId.IfcIdCopy(map);
            var elements_1 = Elements.IfcIdCopy(map);
            var userDefinedType_3 = UserDefinedType.IfcIdCopy(map);
            // The list and the reference go through the id map; UnitType is an enum and is passed
            // unchanged.
            new IfcDerivedUnit(other, iid, elements_1, UnitType, userDefinedType_3);
        }

        /// <inheritdoc />
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <inheritdoc />
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcDerivedUnit other)
            {
                // The list is compared with ContentEqualsExpressSet and hashed with AddExpressSet,
                // so equality and hash both use the set helpers; changing one without the other
                // could let equal units hash differently.
                return Elements.ContentEqualsExpressSet(other.Elements)
                 && UnitType == other.UnitType
                 && UserDefinedType == other.UserDefinedType;
            }
            else
            {
                return false;
            }
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3)
        {
            var h = new Crc32();
            ImportExtensions.AddExpressSet(h, elements_1);
            // The enum adds its Data state byte and, only when a value is present, its value byte,
            // the same scheme DeepHash uses.
            h.Add((byte) unitType_2.Data);
            if (unitType_2.Data == DataEntry.Value)
            {
                h.Add((byte) unitType_2.Value);
            }
            ImportIO.Add(h, userDefinedType_3);
            return h.Inverse;
        }


        #region deepcomparison

        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        } // always

        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            // The list is hashed through AddDeepHashExpressSet with the add-on map, keeping the
            // set handling of the content hash in the deep path as well.
            ImportDeepComparison.AddDeepHashExpressSet(h, this.Database, Elements, addOns);
            h.Add((byte) UnitType.Data);
            if (UnitType.Data == DataEntry.Value)
            {
                h.Add((byte) UnitType.Value);
            }
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, UserDefinedType, addOns);

            var addOned_methods = (addOns != null && addOns.TryGetValue(IfcId, out var addOned)
                                           ? addOned
                                           : null);
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOned_methods, addOns, true));

            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDerivedUnit other)) return false;
            // The element sets are compared first, then the enum directly, then the reference; the
            // method returns false at the first difference.
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.Elements, thisAddOns, other.Database, other.Elements, itemAddOns)) return false;
            if (this.UnitType != other.UnitType) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, UserDefinedType, thisAddOns, (IfcDataStorage) other.Database, other.UserDefinedType, itemAddOns)) { return false; }

            var this_addOned_methods = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_addOned)
                                            ? this_addOned
                                            : null);

            var other_addOned_methods = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var other_addOned)
                                             ? other_addOned
                                             : null);
            // The add-on lists of both sides are compared last, each looked up under its own
            // object's id and passed as null when the map has no entry.
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, this_addOned_methods, thisAddOns, other.Database, other_addOned_methods, itemAddOns, true)) return false;

            return true;
        }

        #endregion

    }
}
