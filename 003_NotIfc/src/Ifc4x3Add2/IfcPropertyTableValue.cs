/*
 * Models a table property entity that pairs a list of defining values with a list of defined
 * values. On top of the base name and specification it also holds an optional expression, two
 * optional unit references and an optional curve interpolation enum. Entities are created either
 * through the public constructor, which hashes and registers them, or through Spawn, which reuses
 * a stored entity with equal content before allocating a new id. Import reads eight positional
 * tokens and ToString writes them back in the same order. The two lists and the enum are handled
 * differently from single references when hashing, comparing, copying and listing references.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcPropertyTableValue : IfcSimpleProperty
    {
        /// <summary>
        /// AttributeId: 3, ListIfcValue, optional
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> DefiningValues;
        /// <summary>
        /// AttributeId: 4, ListIfcValue, optional
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> DefinedValues;
        /// <summary>
        /// AttributeId: 5, IfcText, optional
        /// </summary>
        public readonly Entry<IfcId> Expression;
        /// <summary>
        /// AttributeId: 6, IfcUnit, optional
        /// SupertypeAttributeId: 0
        /// </summary>
        public readonly Entry<IfcId> DefiningUnit;
        /// <summary>
        /// AttributeId: 7, IfcUnit, optional
        /// SupertypeAttributeId: 0
        /// </summary>
        public readonly Entry<IfcId> DefinedUnit;
        /// <summary>
        /// AttributeId: 8, IfcCurveInterpolationEnum, optional
        /// </summary>
        public readonly Entry<IfcCurveInterpolationEnum> CurveInterpolation;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPropertyTableValue;
        }
        /// <summary>
        /// For internal use and import
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="name_1"></param>
        /// <param name="specification_2"></param>
        /// <param name="definingValues_3"></param>
        /// <param name="definedValues_4"></param>
        /// <param name="expression_5"></param>
        /// <param name="definingUnit_6"></param>
        /// <param name="definedUnit_7"></param>
        /// <param name="curveInterpolation_8"></param>
        public IfcPropertyTableValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8)
            : this(database, id, name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, ComputeContentHash(name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8))
        {
            // Runs after the private constructor has stored all six table attributes and passed
            // the hash to the base, so the entity is complete when AddToDatabase registers it.
            // Import and AddCopyTo create entities this way.
            AddToDatabase();
        }
        /// <summary>
        /// for Spawn
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="name_1"></param>
        /// <param name="specification_2"></param>
        /// <param name="definingValues_3"></param>
        /// <param name="definedValues_4"></param>
        /// <param name="expression_5"></param>
        /// <param name="definingUnit_6"></param>
        /// <param name="definedUnit_7"></param>
        /// <param name="curveInterpolation_8"></param>
        /// <param name="contentHash"></param>
        private IfcPropertyTableValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8, uint contentHash)
            : base(database, id, name_1, specification_2, contentHash)
        {
            // The list entries are stored by reference as given. This constructor does not
            // register the entity, which lets Spawn build an unregistered probe with a null
            // database.
            DefiningValues = definingValues_3;
            DefinedValues = definedValues_4;
            Expression = expression_5;
            DefiningUnit = definingUnit_6;
            DefinedUnit = definedUnit_7;
            CurveInterpolation = curveInterpolation_8;
        }
        public static IfcPropertyTableValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8)
        {
            // The hash is computed once and reused for both the probe and any new entity, so
            // lookup and storage agree.
            uint hash = ComputeContentHash(name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8);

            IfcPropertyTableValue temp = new IfcPropertyTableValue(null, IfcId.Null, name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, hash);
            // A null search result means no stored entity has equal content; a non-null result is
            // taken as at least one match.
            IEnumerable<IfcId> search = db.ExistingIfcId(temp);
            if (search != null)
            {
                // Among several matches the smallest Id wins; for example, matches 7 and 31 return
                // entity 7. The cast assumes the match is a table value.
                return (IfcPropertyTableValue)db.GetObject(new IfcId(search.Select((x) => x.Id).Min()));
            }
            // A new entity gets the id after the current maximum, for example 58 after 57. It is
            // registered explicitly because the private constructor skips registration.
            IfcPropertyTableValue spawn = new IfcPropertyTableValue(db, new IfcId(db.MaxIfcId() + 1), name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, hash);
            spawn.AddToDatabase();
            return spawn;
        }
        public static (bool, IfcBase) TryPropertyTableValueFromIfcString(IfcDatabase database, IfcId id, QGuid globalGuid, List<string> data)
        {
            bool success = true;
            string s;
            // A missing position is read as "$", the exchange-format token for an unset attribute,
            // so fewer than eight tokens never index past the end of data.
            s = data.Count > 0 ? data[0] : "$";
            // Name and Specification are plain references. Each failure logs a warning, clears
            // success and substitutes an unset entry, so parsing always reaches the last position.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> specification_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                specification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            // Both value lists are select-typed lists parsed with the database. On failure they
            // fall back to an unset entry holding ImportIO.EmptyIfcIdCollection rather than a null
            // collection.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> definingValues_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                definingValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> definedValues_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                definedValues_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 4 ? data[4] : "$";
            // Expression is parsed as a plain reference, while the two unit attributes that follow
            // are select-typed and need the database.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> expression_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                expression_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> definingUnit_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                definingUnit_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> definedUnit_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                definedUnit_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            // The enum falls back to an unset entry holding IfcCurveInterpolationEnum.NULL when
            // its token does not parse.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcCurveInterpolationEnum> curveInterpolation_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertyTableValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcCurveInterpolationEnum> from {s}");
                curveInterpolation_8 = new Entry<IfcCurveInterpolationEnum>(DataEntry.Null, IfcCurveInterpolationEnum.NULL);
            }
            // The entity is built and registered even when some attributes failed to parse; the
            // flag reports that substitutions happened.
            return (success, new IfcPropertyTableValue(database, id, name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8));
        }
        public override string ToString()
        {
            // Positions match the parser's 0 to 7, so the output can be read back by
            // TryPropertyTableValueFromIfcString. CurveInterpolation goes through ToIfcString
            // because it is an enum, not a reference.
            string str = ImportIO.ToIfcString(this.IfcId) + "= IFCPROPERTYTABLEVALUE(";
            str += ImportIO.SelectToIfcString(Name, Database) + ",";
            str += ImportIO.SelectToIfcString(Specification, Database) + ",";
            str += ImportIO.SelectToIfcString(DefiningValues, Database) + ",";
            str += ImportIO.SelectToIfcString(DefinedValues, Database) + ",";
            str += ImportIO.SelectToIfcString(Expression, Database) + ",";
            str += ImportIO.SelectToIfcString(DefiningUnit, Database) + ",";
            str += ImportIO.SelectToIfcString(DefinedUnit, Database) + ",";
            str += ImportIO.ToIfcString(CurveInterpolation) + ");";
            return str;
        }
        /// <summary>
        /// List of all "linked" IfcIds, for automatid import
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first. Each list is read only when it is set and its collection
            // is not null, and null ids inside it are skipped; for example, a list holding ids 5,
            // a null id and 9 yields 5 and 9. CurveInterpolation holds no reference, so it adds
            // nothing.
            foreach (IfcId item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (DefiningValues.Data == DataEntry.Value && DefiningValues.Value != null)
            {
                foreach (IfcId item in DefiningValues.Value.Where((id) => !id.IsNull))
                {
                    yield return item;
                }
            }
            if (DefinedValues.Data == DataEntry.Value && DefinedValues.Value != null)
            {
                foreach (IfcId item in DefinedValues.Value.Where((id) => !id.IsNull))
                {
                    yield return item;
                }
            }
            if (Expression.Data == DataEntry.Value)
            {
                IfcId id = Expression.Value;
                if (!id.IsNull)
                    yield return Expression.Value;
            }
            if (DefiningUnit.Data == DataEntry.Value)
            {
                IfcId id = DefiningUnit.Value;
                if (!id.IsNull)
                    yield return DefiningUnit.Value;
            }
            if (DefinedUnit.Data == DataEntry.Value)
            {
                IfcId id = DefinedUnit.Value;
                if (!id.IsNull)
                    yield return DefinedUnit.Value;
            }
        }
        /// <summary>
        /// Code for making a copy of this entity into another DB
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other"></param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All references, including this entity's own id, are translated through map, and the
            // public constructor registers the copy in other.
            IfcId copyIfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> specification_2 = Specification.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> definingValues_3 = DefiningValues.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> definedValues_4 = DefinedValues.IfcIdCopy(map);
            Entry<IfcId> expression_5 = Expression.IfcIdCopy(map);
            Entry<IfcId> definingUnit_6 = DefiningUnit.IfcIdCopy(map);
            Entry<IfcId> definedUnit_7 = DefinedUnit.IfcIdCopy(map);
            // The enum holds no id, so it is carried over unchanged.
            Entry<IfcCurveInterpolationEnum> curveInterpolation_8 = CurveInterpolation;
            new IfcPropertyTableValue(other, copyIfcId, name_1, specification_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8);
        }
        public override bool SameData(IIfcBase item)
        {
            // Shallow and data comparison are the same check for this type.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertyTableValue item2)
            {
                // Compares stored entries only, without following references. The two lists go
                // through ContentEquals, while single entries and the enum use !=.
                if (Name != item2.Name)
                    return false;
                if (Specification != item2.Specification)
                    return false;
                if (!DefiningValues.ContentEquals(item2.DefiningValues))
                    return false;
                if (!DefinedValues.ContentEquals(item2.DefinedValues))
                    return false;
                if (Expression != item2.Expression)
                    return false;
                if (DefiningUnit != item2.DefiningUnit)
                    return false;
                if (DefinedUnit != item2.DefinedUnit)
                    return false;
                if (CurveInterpolation != item2.CurveInterpolation)
                    return false;
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8)
        {
            // The attributes are fed in attribute order, with the two lists going through
            // ImportExtensions.Add. Spawn's lookup depends on this hash being identical for equal
            // content.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, specification_2);
            ImportExtensions.Add(hash, definingValues_3);
            ImportExtensions.Add(hash, definedValues_4);
            ImportIO.Add(hash, expression_5);
            ImportIO.Add(hash, definingUnit_6);
            ImportIO.Add(hash, definedUnit_7);
            // The enum contributes its state byte, and its value byte only when set. Two unset
            // entries therefore hash the same whatever value they carry.
            hash.Add((byte)curveInterpolation_8.Data);
            if (curveInterpolation_8.Data == DataEntry.Value)
                hash.Add((byte)curveInterpolation_8.Value);
            return hash.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches to no other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Each reference attribute, lists included, contributes a hash of the content it
            // points to in Database.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Specification, addOns);
            crc.AddDeepHash(Database, DefiningValues, addOns);
            crc.AddDeepHash(Database, DefinedValues, addOns);
            crc.AddDeepHash(Database, Expression, addOns);
            crc.AddDeepHash(Database, DefiningUnit, addOns);
            crc.AddDeepHash(Database, DefinedUnit, addOns);
            // The enum is hashed in the same two-byte way as in ComputeContentHash.
            crc.Add((byte)CurveInterpolation.Data);
            if (CurveInterpolation.Data == DataEntry.Value)
                crc.Add((byte)CurveInterpolation.Value);
            List<IfcId> a;
            // The add-on list for this id is null when addOns is null or has no entry for it, and
            // it is folded in as a set.
            a = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l0) ? l0 : null;
            crc.Add(Database.DeepHashExpressSet(a, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fails on null or on another type, then compares each reference attribute across the
            // two databases in attribute order, returning false at the first difference.
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcPropertyTableValue item2))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Specification, thisAddOns, item2.Database, item2.Specification, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(DefiningValues, thisAddOns, item2.Database, item2.DefiningValues, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(DefinedValues, thisAddOns, item2.Database, item2.DefinedValues, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Expression, thisAddOns, item2.Database, item2.Expression, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(DefiningUnit, thisAddOns, item2.Database, item2.DefiningUnit, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(DefinedUnit, thisAddOns, item2.Database, item2.DefinedUnit, itemAddOns))
            {
                return false;
            }
            // The enum needs no database lookup, so its entries are compared directly.
            if (CurveInterpolation != item2.CurveInterpolation)
            {
                return false;
            }
            List<IfcId> l0;
            // Each side's add-ons are looked up by its own id, with null when absent, and compared
            // as sets.
            l0 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l1) ? l1 : null;
            List<IfcId> r0;
            r0 = itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out List<IfcId> r1) ? r1 : null;
            if (!Database.DeepEqualsExpressSet(l0, thisAddOns, item2.Database, r0, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
