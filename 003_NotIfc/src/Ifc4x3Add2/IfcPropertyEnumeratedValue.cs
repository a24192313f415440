/*
 * Models a property whose values come from an enumerated list, stored in an IfcDatabase with Name,
 * Specification, a list of value ids and an optional reference id. As with the other entity
 * classes, objects are parsed from STEP attributes, copied across databases with ids remapped, or
 * produced by Spawn, which returns an existing equal object when the database reports one. A CRC32
 * content hash over the four attributes is fixed at construction. GetData resolves the stored
 * value ids into IValue objects through the owning database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcPropertyEnumeratedValue
    /// 
    /// IfcPropertyEnumeratedValue is a subtype of IfcSimpleProperty, used to provide information on a property 
    /// that references a predefined enumerated (discrete) list of values.
    ///
    /// NOTE  IfcPropertyDefinition:HasProperties classifies one or more properties as belonging to the selected property definition.
    /// </summary>
    public sealed class IfcPropertyEnumeratedValue : IfcSimpleProperty, IPropertyEnumeratedValue
    {
        /// <summary>
        /// EnumerationValues holds a collection of ids rather than a single id, so it is hashed,
        /// compared, parsed and remapped with collection-aware overloads.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;
        public readonly Entry<IfcId> EnumerationReference;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPropertyEnumeratedValue;
        }
        /// <summary>
        /// Returns null unless the entry holds a value with a non-null list. Otherwise each id is
        /// looked up in Database, and an id whose object is not an IValue becomes a null element in
        /// the array.
        /// </summary>
        public IValue[] GetData => EnumerationValues.Data == DataEntry.Value && EnumerationValues.Value != null ? EnumerationValues.Value.Select(ifcId => Database.GetObject(ifcId) as IValue).ToArray() : null;
        /// <summary>
        /// Computes the content hash from the four attributes and registers the object in the
        /// database; the parser and AddCopyTo go through this path.
        /// </summary>
        public IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2,
            Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4)
            : this(database, id, name_1, specification_2, enumerationValues_3, enumerationReference_4,
                  ComputeContentHash(name_1, specification_2, enumerationValues_3, enumerationReference_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, so Spawn can use it with a null database for the probe
        /// passed to ExistingIfcId.
        /// </summary>
        private IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2,
            Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4, uint contentHash)
            : base(database, id, name_1, specification_2, contentHash)
        {
            EnumerationValues = enumerationValues_3;
            EnumerationReference = enumerationReference_4;
        }

        public static IfcPropertyEnumeratedValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> specification_2,
            Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4)
        {
            uint hash = ComputeContentHash(name_1, specification_2, enumerationValues_3, enumerationReference_4);
            // The probe carries the precomputed hash and the candidate attributes; the database is
            // queried for objects with matching content.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPropertyEnumeratedValue(null, NotIfc.IfcId.Null, name_1, specification_2, enumerationValues_3, enumerationReference_4, hash));
            if (existing != null)
            {
                // With several matches, the smallest id wins. For example, ids 12 and 5 give the
                // object with id 5.
                return (IfcPropertyEnumeratedValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New objects get the current maximum id plus one.
            var created = new IfcPropertyEnumeratedValue(db, new IfcId(db.MaxIfcId() + 1), name_1, specification_2, enumerationValues_3, enumerationReference_4, hash);
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// Parses the four positional attributes. An attribute absent from the data list is read as
        /// "$", the STEP unset token. A parse failure logs an error and substitutes a Null entry,
        /// and the object is still built.
        /// </summary>
        public static (bool, IfcBase) TryPropertyEnumeratedValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;

            string stringValue = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> specification_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                specification_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = 2 < data.Count ? data[2] : "$";
            // The value list is parsed as a select against the database, unlike the single-id
            // attributes.
            if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<ReadOnlyCollection<IfcId>> enumerationValues_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
                // The fallback holds EmptyIfcIdCollection rather than a null list, so code reading
                // Value after a failed parse gets an empty collection.
                enumerationValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            stringValue = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> enumerationReference_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                enumerationReference_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            return (success, new IfcPropertyEnumeratedValue(database, id, name_1, specification_2, enumerationValues_3, enumerationReference_4));
        }

        /// <summary>
        /// Only EnumerationReference is written as a plain id; the other three attributes go
        /// through SelectToIfcString with the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYENUMERATEDVALUE(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Specification, Database) + "," +
                ImportIO.SelectToIfcString(EnumerationValues, Database) + "," +
                ImportIO.ToIfcString(EnumerationReference) + ");";
        }

        /// <summary>
        /// Yields base references, then every non-null id in the value list in list order, then the
        /// reference id if present.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var r in base.ReferencedIfcIds())
            {
                yield return r;
            }
            if (EnumerationValues.Data == DataEntry.Value && EnumerationValues.Value != null)
                foreach (var ifcId in EnumerationValues.Value.Where(id => !id.IsNull))
                    yield return ifcId;
            if (EnumerationReference.Data == DataEntry.Value)
            {
                IfcId ifcid = EnumerationReference.Value;
                if (!ifcid.IsNull)
                    yield return EnumerationReference.Value;
            }
        }

        /// <summary>
        /// Remaps the own id, both single ids and each id inside the value list through the map,
        /// and builds the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> specification_2 = Specification.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> enumerationValues_3 = EnumerationValues.IfcIdCopy(map);
            Entry<IfcId> enumerationReference_4 = EnumerationReference.IfcIdCopy(map);
            new IfcPropertyEnumeratedValue(other, id, name_1, specification_2, enumerationValues_3, enumerationReference_4);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertyEnumeratedValue same)
            {
                // The value list is compared with ContentEquals rather than ==, the only attribute
                // compared that way.
                return Name == same.Name && Specification == same.Specification && EnumerationValues.ContentEquals(same.EnumerationValues) && EnumerationReference == same.EnumerationReference;
            }
            return false;
        }

        /// <summary>
        /// Hash input order is Name, Specification, value list, reference; changing it changes all
        /// stored hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3,
            Entry<IfcId> enumerationReference_4)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_1);
            crc.Add(specification_2);
            crc.Add(enumerationValues_3);
            crc.Add(enumerationReference_4);
            return crc.Inverse;
        }

        /// <summary>
        /// This property is never attached to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Deep-hashes all four attributes, then the add-on objects listed under this id in addOns.
        /// A null map, or no entry for this id, gives a null list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Specification, addOns);
            crc.AddDeepHash(Database, EnumerationValues, addOns);
            crc.AddDeepHash(Database, EnumerationReference, addOns);
            var addOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Requires the same type, deep equality of each attribute across the two databases, and
        /// equal add-on lists. Each side's list is taken from its own map under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.Specification, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EnumerationValues, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.EnumerationValues, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EnumerationReference, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.EnumerationReference, itemAddOns))
                return false;
            var ifcPropertyEnumeratedValueThisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ifcPropertyEnumeratedValueThisList) ? ifcPropertyEnumeratedValueThisList : null;
            var ifcPropertyEnumeratedValueItemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(ifcPropertyEnumeratedValue.IfcId, out var ifcPropertyEnumeratedValueItemList) ? ifcPropertyEnumeratedValueItemList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, ifcPropertyEnumeratedValueThisAddOnsList, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValueItemAddOnsList, itemAddOns, true))
                return false;
            return true;
        }
    }
}
