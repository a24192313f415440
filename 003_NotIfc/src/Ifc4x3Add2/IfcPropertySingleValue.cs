/*
 * Models a single-value property entity held in an IfcDatabase: a name and specification from the
 * base class, plus optional references to a nominal value and a unit. The public constructor
 * computes a CRC32 content hash and registers the entity. Spawn first builds an unregistered probe
 * with the same hash, reuses an existing entity with equal content if there is one, and only
 * otherwise allocates a new id. The import parser reads four positional tokens and ToString writes
 * them in the same order, so written output can be parsed back. Reference listing, copying,
 * shallow comparison, deep hashing and deep equality all walk Name, Specification, NominalValue
 * and Unit in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcPropertySingleValue : IfcSimpleProperty, IPropertySingleValue
    {
        /// <summary>
        /// AttributeId: 3, IfcValue, optional
        /// </summary>
        public readonly Entry<IfcId> NominalValue;
        /// <summary>
        /// AttributeId: 4, NamedUnit, optional
        /// SupertypeAttributeId: 0
        /// </summary>
        public readonly Entry<IfcId> Unit;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPropertySingleValue;
        }
        /// <summary>
        /// derived
        /// </summary>
        public IValue GetData
        {
            get
            {
                // Resolves the nominal value in three steps: the entry must be set, its id must
                // not be null, and the object returned by Database.GetObject must implement
                // IValue. The `as` cast yields null in the last case, so callers must handle null
                // for an unset entry, a null id or a non-IValue target.
                if (NominalValue.Data == DataEntry.Value)
                {
                    IfcId id = NominalValue.Value;
                    if (!id.IsNull)
                    {
                        return Database.GetObject(NominalValue.Value) as IValue;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// derived
        /// </summary>
        public IfcId UnitIfcId
        {
            get
            {
                // Returns the stored unit id without resolving it. Any entry state other than a
                // set value gives IfcId.Null.
                if (Unit.Data == DataEntry.Value)
                {
                    return Unit.Value;
                }
                else
                {
                    return IfcId.Null;
                }
            }
        }
        /// <summary>
        /// For internal use and import
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="name_1"></param>
        /// <param name="specification_2"></param>
        /// <param name="nominalValue_3"></param>
        /// <param name="unit_4"></param>
        public IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
            : this(database, id, name_1, specification_2, nominalValue_3, unit_4, ComputeContentHash(name_1, specification_2, nominalValue_3, unit_4))
        {
            // Runs after the chained private constructor has stored NominalValue and Unit and
            // handed the computed hash to the base, so the entity is complete when AddToDatabase
            // registers it. Import and AddCopyTo both create entities through this constructor.
            AddToDatabase();
        }
        /// <summary>
        /// for Spawn
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="name_1"></param>
        /// <param name="specification_2"></param>
        /// <param name="nominalValue_3"></param>
        /// <param name="unit_4"></param>
        /// <param name="contentHash"></param>
        private IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4, uint contentHash)
            : base(database, id, name_1, specification_2, contentHash)
        {
            // This constructor never registers the entity, which lets Spawn build a probe with a
            // null database. Callers that want the entity stored must call AddToDatabase
            // themselves.
            NominalValue = nominalValue_3;
            Unit = unit_4;
        }
        public static IfcPropertySingleValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
        {
            // The hash is computed once and given to both the probe and any new entity, so the
            // lookup and the stored entity carry the same hash.
            uint hash = ComputeContentHash(name_1, specification_2, nominalValue_3, unit_4);

            IfcPropertySingleValue temp = new IfcPropertySingleValue(null, IfcId.Null, name_1, specification_2, nominalValue_3, unit_4, hash);
            // The search result is treated as null when no entity with equal content exists; any
            // non-null result is taken as at least one match.
            IEnumerable<IfcId> search = db.ExistingIfcId(temp);
            if (search != null)
            {
                // When several stored entities match, the one with the smallest Id is reused; for
                // example, matches 12 and 40 return entity 12. The cast assumes the match is of
                // this type.
                return (IfcPropertySingleValue)db.GetObject(new IfcId(search.Select((x) => x.Id).Min()));
            }
            // A new entity takes the id after the current maximum, for example 58 when the highest
            // id is 57. It is registered explicitly because the private constructor does not
            // register.
            IfcPropertySingleValue spawn = new IfcPropertySingleValue(db, new IfcId(db.MaxIfcId() + 1), name_1, specification_2, nominalValue_3, unit_4, hash);
            spawn.AddToDatabase();
            return spawn;
        }
        public static (bool, IfcBase) TryPropertySingleValueFromIfcString(IfcDatabase database, IfcId id, QGuid globalGuid, List<string> data)
        {
            bool success = true;
            string s;
            // A missing position is read as "$", the exchange-format token for an unset attribute,
            // so a short attribute list never indexes past the end of data.
            s = data.Count > 0 ? data[0] : "$";
            // Name and Specification are parsed as plain references. On failure a warning is
            // logged, success becomes false, and the attribute falls back to an unset entry so
            // parsing continues with the next position.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertySingleValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> specification_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertySingleValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                specification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            // NominalValue and Unit are select-typed, so their parser also receives the database.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> nominalValue_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertySingleValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                nominalValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> unit_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcPropertySingleValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is constructed, and so registered, even when an attribute failed to
            // parse. The flag only tells the caller that some attributes were replaced by unset
            // entries.
            return (success, new IfcPropertySingleValue(database, id, name_1, specification_2, nominalValue_3, unit_4));
        }
        public override string ToString()
        {
            // Attributes are written in the parser's positions 0 to 3, so the result can be read
            // back by TryPropertySingleValueFromIfcString.
            string str = ImportIO.ToIfcString(this.IfcId) + "= IFCPROPERTYSINGLEVALUE(";
            str += ImportIO.SelectToIfcString(Name, Database) + ",";
            str += ImportIO.SelectToIfcString(Specification, Database) + ",";
            str += ImportIO.SelectToIfcString(NominalValue, Database) + ",";
            str += ImportIO.SelectToIfcString(Unit, Database) + ");";
            return str;
        }
        /// <summary>
        /// List of all "linked" IfcIds, for automatid import
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields the base class's references first, then NominalValue and Unit only when set
            // and not null. The sequence is lazy and is recomputed on each enumeration.
            foreach (IfcId item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (NominalValue.Data == DataEntry.Value)
            {
                IfcId id = NominalValue.Value;
                if (!id.IsNull)
                    yield return NominalValue.Value;
            }
            if (Unit.Data == DataEntry.Value)
            {
                IfcId id = Unit.Value;
                if (!id.IsNull)
                    yield return Unit.Value;
            }
        }
        /// <summary>
        /// Code for making a copy of this entity into another DB
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other"></param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this entity's own id, is translated through map, and the
            // public constructor registers the copy in other.
            IfcId copyIfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> specification_2 = Specification.IfcIdCopy(map);
            Entry<IfcId> nominalValue_3 = NominalValue.IfcIdCopy(map);
            Entry<IfcId> unit_4 = Unit.IfcIdCopy(map);
            new IfcPropertySingleValue(other, copyIfcId, name_1, specification_2, nominalValue_3, unit_4);
        }
        public override bool SameData(IIfcBase item)
        {
            // Shallow and data comparison are the same check for this type.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertySingleValue item2)
            {
                // Compares the stored entries themselves, not the entities they point to.
                // DeepEquals is the comparison that follows references into the database.
                if (Name != item2.Name)
                    return false;
                if (Specification != item2.Specification)
                    return false;
                if (NominalValue != item2.NominalValue)
                    return false;
                if (Unit != item2.Unit)
                    return false;
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
        {
            // Feeds the four entries in attribute order, so equal content always yields the same
            // hash. Spawn relies on this value when looking for an existing equal entity.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, specification_2);
            ImportIO.Add(hash, nominalValue_3);
            ImportIO.Add(hash, unit_4);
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
            // Each attribute contributes a hash of the content it references. Then the add-ons
            // recorded for this id are folded in as a set; the list is null when addOns is null or
            // has no entry for this id.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Specification, addOns);
            crc.AddDeepHash(Database, NominalValue, addOns);
            crc.AddDeepHash(Database, Unit, addOns);
            List<IfcId> a;
            a = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l0) ? l0 : null;
            crc.Add(Database.DeepHashExpressSet(a, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fails on null or on another type. It then compares each attribute across the two
            // databases in attribute order, and finally compares each side's add-on list looked up
            // by its own id, returning false at the first difference.
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcPropertySingleValue item2))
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
            if (!Database.DeepEquals(NominalValue, thisAddOns, item2.Database, item2.NominalValue, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Unit, thisAddOns, item2.Database, item2.Unit, itemAddOns))
            {
                return false;
            }
            List<IfcId> l0;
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
