/*
 * Models an actuator type entity with ten positional attributes: the first nine go to the
 * distribution control element type base and the enum PredefinedType is stored here. Entities come
 * from the public constructor, which registers them, from Spawn, which refuses a GUID the database
 * already knows, from the parse method, and from AddCopyTo into another database. Equality has two
 * layers: SameContent and ComputeContentHash cover the attributes from Name onward, while SameData
 * additionally requires equal GlobalId and OwnerHistory. DeepHash and DeepEquals repeat the
 * content layer but follow references and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Ifc2x3 : IfcActuatorType, IfcDistributionControlElementType
    /// </summary>
    public sealed class IfcActuatorType : IfcDistributionControlElementType
    {
        /// <summary>
        /// Enum attribute kept by value; it holds no id, so it adds nothing to ReferencedIfcIds and
        /// is copied unchanged.
        /// </summary>
        public readonly Entry<IfcActuatorTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcActuatorType;
        /// <summary>
        /// Hashes only the content attributes, leaving out GlobalId and OwnerHistory, then
        /// registers the entity; every attribute except PredefinedType is handed to the base
        /// constructor.
        /// </summary>
        public IfcActuatorType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<IfcId /*IfcLabel*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*IfcLabel*/> tag_8, Entry<IfcId /*IfcLabel*/> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10  ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Does not register by itself; the public constructor chains here and calls AddToDatabase
        /// afterwards.
        /// </summary>
        private IfcActuatorType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<IfcId /*IfcLabel*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*IfcLabel*/> tag_8, Entry<IfcId /*IfcLabel*/> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10, uint contentHash  ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Unlike entities without a GUID, there is no reuse of an equal existing entity; the GUID
        /// alone decides whether creation is allowed.
        /// </summary>
        public static IfcActuatorType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2, Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<IfcId /*IfcLabel*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*IfcLabel*/> tag_8, Entry<IfcId /*IfcLabel*/> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10  )
        {
            var guidPresent = db.GetIfcIdForGuid(globalId_1);
            if (guidPresent != null)
            {
                // Throws instead of returning the existing entity, so a caller needs a GUID the
                // database does not yet know or must check GetIfcIdForGuid first.
                throw new Exception("IfcActuatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is one past the current maximum, e.g. 100 gives 101, and the public
            // constructor registers the new entity.
            return new IfcActuatorType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        // parse
        public static ValueTuple<bool,IfcBase> TryActuatorTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1 , List<string> data)
   {
			// The GUID arrives already parsed, so position 0 is not read; data[i] holds attribute
			// i+1, e.g. data[1] is OwnerHistory and data[9] is PredefinedType.
			bool success = true;
            // A missing trailing position is read as "$", e.g. with only five strings positions 5
            // to 9 all use it.
            String p = ((1 < data.Count) ? data[1] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcOwnerHistory*/> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                // A failed attribute is logged, replaced by a null entry and marks success false,
                // but parsing continues with the next attribute.
                ownerHistory_2 = new Entry<IfcId /*IfcOwnerHistory*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((2 < data.Count) ? data[2] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcLabel*/> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                name_3 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((3 < data.Count) ? data[3] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcText*/> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                description_4 = new Entry<IfcId /*IfcText*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((4 < data.Count) ? data[4] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcLabel*/> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                applicableOccurrence_5 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((5 < data.Count) ? data[5] : "$");
            if (!p.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p );
                // Collection attributes fall back to a null entry carrying
                // ImportIO.EmptyIfcIdCollection rather than IfcId.Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            p = ((6 < data.Count) ? data[6] : "$");
            if (!p.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p );
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            p = ((7 < data.Count) ? data[7] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcLabel*/> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                tag_8 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((8 < data.Count) ? data[8] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcLabel*/> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                elementType_9 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((9 < data.Count) ? data[9] : "$");
            if (!p.TryFromIfcString(out Entry<IfcActuatorTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuatorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcActuatorTypeEnum> from " + p );
                // The enum falls back to a null Data together with IfcActuatorTypeEnum.NULL as its
                // value.
                predefinedType_10 = new Entry<IfcActuatorTypeEnum>(DataEntry.Null, IfcActuatorTypeEnum.NULL);
            }
            // Built through the public constructor, so the entity is registered even when success
            // is false.
            var result = new IfcActuatorType( database, id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9,  predefinedType_10 );
            return new ValueTuple<bool, IfcBase>( success, result );
        }
        // export
        /// <summary>convert to string</summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCACTUATORTYPE(" +
                                                GlobalId.ToIfcString() + "," +
                                                OwnerHistory.ToIfcString() + "," +
                                                Name.SelectToIfcString(Database) + "," +
                                                Description.SelectToIfcString(Database) + "," +
                                                ApplicableOccurrence.SelectToIfcString(Database) + "," +
                                                HasPropertySets.ToIfcString() + "," +
                                                RepresentationMaps.ToIfcString() + "," +
                                                Tag.SelectToIfcString(Database) + "," +
                                                ElementType.SelectToIfcString(Database) + "," +
                                                PredefinedType.ToIfcString() +
                                            ");"; 
        /// <summary>
        /// Only the inherited references are yielded, because PredefinedType holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach( var item in base.ReferencedIfcIds()) yield return item;
        }
        /// <summary>
        /// Translates the id itself and every reference attribute, the two collections included,
        /// through map, and builds the copy in other, where the constructor registers it.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var predefinedType_10 = PredefinedType;
            // GlobalId is passed unchanged, so the copy in other carries the same GUID as this
            // entity.
            var result = new IfcActuatorType( other, id,  GlobalId,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9,  predefinedType_10 );
        }
        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must match first, e.g. two entities
        /// with equal content but different owner history ids are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcActuatorType x = item as IfcActuatorType;
                if (x != null)
                {
                    if (( GlobalId == x.GlobalId) &&
                            (OwnerHistory == x.OwnerHistory))
                    {
                        return SameContent(x);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Compares the attributes from Name onward; GlobalId and OwnerHistory are left out,
        /// matching ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcActuatorType x = item as IfcActuatorType;
                if (x != null)
                {
                    // HasPropertySets is compared with the express set method and
                    // RepresentationMaps with ContentEquals. The hash and deep methods use the
                    // matching set and non-set calls for the same two attributes, so changing the
                    // method on one side alone would make them disagree.
                    return (( Name == x.Name) &&
                            (Description == x.Description) &&
                            (ApplicableOccurrence == x.ApplicableOccurrence) &&
                            HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) &&
                            RepresentationMaps.ContentEquals(x.RepresentationMaps) &&
                            (Tag == x.Tag) &&
                            (ElementType == x.ElementType) &&
                            (PredefinedType == x.PredefinedType));
                }
            }
            return false;
        }
        /// <summary>
        /// Feeds the content attributes in SameContent's order; the enum adds its Data byte and,
        /// only when Data is Value, its value byte, so an unset type adds one byte and a set one
        /// two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId /*IfcLabel*/> name_3, Entry<IfcId /*IfcText*/> description_4, Entry<IfcId /*IfcLabel*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*IfcLabel*/> tag_8, Entry<IfcId /*IfcLabel*/> elementType_9, Entry<IfcActuatorTypeEnum> predefinedType_10)
        {
            var result = new Crc32();
            result.Add( name_3 );
            result.Add( description_4 );
            result.Add( applicableOccurrence_5 );
            // Hashed with the set variant to agree with ContentEqualsExpressSet in SameContent.
            result.AddExpressSet( hasPropertySets_6 );
            result.Add( representationMaps_7 );
            result.Add( tag_8 );
            result.Add( elementType_9 );
            result.Add( (byte) predefinedType_10.Data );
            if (predefinedType_10.Data == DataEntry.Value)
            {
                result.Add((byte)predefinedType_10.Value);
            }
            return result.Inverse;
        }

        /// <summary>
        /// This entity attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();}
        /// <summary>
        /// Same attribute order as ComputeContentHash, but references are hashed through the
        /// database together with the add-on map; GlobalId and OwnerHistory stay out here as well.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((Byte)  PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((Byte)  PredefinedType.Value);
            }
            List<IfcId> c, c2;
            // Takes the add-ons stored under this IfcId; with no map or no entry, null is passed
            // on and still folded into the hash.
            c = addOns != null && addOns.TryGetValue(IfcId, out c2) ? c2 : null;
            hash.Add(Database.DeepHashExpressSet(c, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash attribute by attribute across the two databases and returns false at
        /// the first difference; PredefinedType is compared by value, and each side's add-on list
        /// is fetched under its own IfcId before the final set comparison.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) { return false; }
            IfcActuatorType obj = item as IfcActuatorType;
            if (obj == null) { return false; }
            if (this.Database.DeepEquals(this.Name, thisAddOns, obj.Database, obj.Name, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.Description, thisAddOns, obj.Database, obj.Description, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, obj.Database, obj.ApplicableOccurrence, itemAddOns) == false) { return false; }
            if (this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, obj.Database, obj.HasPropertySets, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, obj.Database, obj.RepresentationMaps, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.ElementType, thisAddOns, obj.Database, obj.ElementType, itemAddOns) == false) { return false; }
            if (this.PredefinedType != obj.PredefinedType) { return false; }
            List<IfcId> aa, bb;
            aa = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId,out bb) ? bb : null);
            List<IfcId> cc, dd;
            cc = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out dd)) ? dd : null;
            if (this.Database.DeepEqualsExpressSet(aa, thisAddOns, obj.Database, cc, itemAddOns, true) == false) { return false; }
            return true;
        }
    } // class
} // ns
