/*
 * Models one kerb element record that registers itself in an IfcDatabase when constructed, whether
 * it comes from parsed file attributes, a fresh Spawn or a copy from another database. The public
 * constructor computes a CRC32 content hash over the attributes after GlobalId and OwnerHistory,
 * passes it to the base, stores PredefinedType and then registers the instance. ToString writes
 * the attributes back in parse order. SameContent compares exactly the hashed attributes, and
 * SameData also requires matching identity. DeepHash and DeepEquals follow references and the
 * caller's add-on lists.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// Original documentation for IfcKerb
    /// </summary>
    public sealed class IfcKerb : IfcBuiltElement
		{
        /// <inheritdoc />
        public override IfcClassId ClassId() { return IfcClassId.IfcKerb; }

        /// <summary>
        /// Original documentation for PredefinedType
        /// </summary>
        public readonly Entry<IfcKerbTypeEnum> PredefinedType;
        
        /// <summary>
        /// Create a new IfcKerb and insert it in the database
        /// </summary>
        /// <param name="database">The database, the instance should belongs to</param>
			/// <param name="id">The id of this database instance</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="ownerHistory_2">See <see cref="IfcRoot.OwnerHistory"/></param>
			/// <param name="name_3">See <see cref="IfcRoot.Name"/></param>
			/// <param name="description_4">See <see cref="IfcRoot.Description"/></param>
			/// <param name="objectType_5">See <see cref="IfcObject.ObjectType"/></param>
			/// <param name="objectPlacement_6">See <see cref="IfcProduct.ObjectPlacement"/></param>
			/// <param name="representation_7">See <see cref="IfcProduct.Representation"/></param>
			/// <param name="tag_8">See <see cref="IfcElement.Tag"/></param>
			/// <param name="predefinedType_9">See <see cref="PredefinedType"/></param>
        public IfcKerb(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcKerbTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration comes last in the chain, after the base and the private body have run,
            // so the database never sees a kerb without its PredefinedType or hash.
            AddToDatabase();
        }
        
        /// <summary>
        /// Receives the precomputed hash so it can reach the base constructor; any new attribute
        /// must be passed both here and to ComputeContentHash.
        /// </summary>
        private IfcKerb(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcKerbTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        PredefinedType = predefinedType_9;
        }
        
        
        /// <summary>
        /// Prepares an instance of IfcKerb, to be added to the database
        /// </summary>
        /// <param name="db">The database to use</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="ownerHistory_2">See <see cref="IfcRoot.OwnerHistory"/></param>
			/// <param name="name_3">See <see cref="IfcRoot.Name"/></param>
			/// <param name="description_4">See <see cref="IfcRoot.Description"/></param>
			/// <param name="objectType_5">See <see cref="IfcObject.ObjectType"/></param>
			/// <param name="objectPlacement_6">See <see cref="IfcProduct.ObjectPlacement"/></param>
			/// <param name="representation_7">See <see cref="IfcProduct.Representation"/></param>
			/// <param name="tag_8">See <see cref="IfcElement.Tag"/></param>
			/// <param name="predefinedType_9">See <see cref="PredefinedType"/></param>
        /// <returns>A new instance of IfcKerb</returns>
        /// <exception cref="Exception">Thrown when an instance with the specified guid already exists in the database</exception>
        public static IfcKerb Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcKerbTypeEnum> predefinedType_9)
        {
            // Throws before an id is allocated, so nothing is added when the global id is already
            // in use.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
              throw new Exception("IfcKerb.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Takes the next free id above the maximum, for example 8 when MaxIfcId returns 7;
            // construction then adds the kerb to db.
            return new IfcKerb(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        
        /// <summary>
        /// IfcKerb from IFC-file
        /// </summary>
        /// <param name="database">The database to use</param>
			/// <param name="id">The Id used in the IFC-file</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="data">The original data in the IFC-file</param>
			/// <returns>(true, IfcKerb) if successful, (false, dummy) otherwise</returns>
        public static (bool, IfcBase) TryKerbFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Stays true only if all eight attributes parse. Each failure is logged and replaced
            // by a Null fallback, and the kerb is still created and added to the database either
            // way.
            bool ok = true;
			string s;
			// data[0] is skipped because the global id is passed in separately. Missing trailing
			// attributes are read as "$" rather than raising an index error.
			s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					// Falls back to an entry marked Null with IfcId.Null, treated like an unset
					// reference afterwards.
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcKerbTypeEnum> predefinedType_9))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcKerb {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcKerbTypeEnum> from {s}");
					// The enum attribute's fallback uses the NULL member together with the Null
					// marker.
					predefinedType_9 = new Entry<IfcKerbTypeEnum>(DataEntry.Null, IfcKerbTypeEnum.NULL);
            }
			return (ok, new IfcKerb(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        
        /// <inheritdoc/>
        public override string ToString()
        {
            // Attribute order here matches the parsing indexes. Name, Description, ObjectType and
            // Tag use the select writer with the database; the placement, representation, owner
            // history and enum use the plain writer.
            return ImportIO.ToIfcString(IfcId) + "= IFCKERB(" + global::ImportIO.ToIfcString(GlobalId) +"," + ImportIO.ToIfcString(OwnerHistory) +"," + ImportIO.SelectToIfcString(Name, Database) +"," + ImportIO.SelectToIfcString(Description, Database) +"," + ImportIO.SelectToIfcString(ObjectType, Database) +"," + ImportIO.ToIfcString(ObjectPlacement) +"," + ImportIO.ToIfcString(Representation) +"," + ImportIO.SelectToIfcString(Tag, Database) +"," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The enum attribute carries no id, so the base's reference list is complete for this
            // type.
            return base.ReferencedIfcIds();
        }
        
        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and each reference are remapped through map; GlobalId and PredefinedType
            // carry over as they are.
            IfcId _ = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> _2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> _3 = Name.IfcIdCopy(map);
            Entry<IfcId> _4 = Description.IfcIdCopy(map);
            Entry<IfcId> _5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> _6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> _7 = Representation.IfcIdCopy(map);
            Entry<IfcId> _8 = Tag.IfcIdCopy(map);
            // The new kerb adds itself to other during construction, so the result is not stored.
            new IfcKerb(other, _, GlobalId, _2, _3, _4, _5, _6, _7, _8, PredefinedType);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item)
        {
            // Matching content is not enough: GlobalId and OwnerHistory must also be equal.
            if (item is IfcKerb other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            
            return false;
        }
        
        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            // Compares the same seven attributes that ComputeContentHash covers, so equal content
            // implies equal content hashes.
            if (item is IfcKerb other && 
                Name == other.Name &&
                Description == other.Description &&
                ObjectType == other.ObjectType &&
                ObjectPlacement == other.ObjectPlacement &&
                Representation == other.Representation &&
                Tag == other.Tag &&
                PredefinedType == other.PredefinedType
                )
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Builds the CRC32 from every attribute except GlobalId and OwnerHistory, in constructor
        /// order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcKerbTypeEnum> predefinedType_9)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            // The enum value is added only when the entry holds a value, so Null entries with
            // different placeholders still hash the same.
            hash.Add((byte) predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
            {
              hash.Add((byte) predefinedType_9.Value);
            }
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // Kerbs are not add-ons of other records, so the list is empty.
            return Enumerable.Empty<IfcId>();
        }
        
        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            //add-ons to this are compared by IfcRelDefinesByProperties
            //the add-ons specified as arguments here are used to descend into referenced entities
            Crc32 hash = new Crc32();
            // References are hashed in the order DeepEquals later checks them.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
            {
              hash.Add((byte)PredefinedType.Value);
            }

            List<IfcId> ao;
            // Missing dictionary and missing key both lead to a null add-on list for this kerb.
            List<IfcId> myAddOns = (addOns == null) ? null : (addOns.TryGetValue(IfcId, out ao)) ? ao : null;
            // Folds the hash of this kerb's add-ons into the result, so add-ons affect it.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }
        
        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            //add-ons to this are compared by IfcRelDefinesByProperties
            //the add-ons specified as arguments here are used to descend into referenced entities
            if(item is null)
            {
              return false;
            }

            // Only another kerb can be deep-equal to this one.
            if (item is not IfcKerb other)
            {
                return false;
            }

            // Each reference is checked in its own database against the other's, stopping at the
            // first mismatch.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }

            // The enum has no references to follow, so direct entry equality decides it.
            if(PredefinedType != other.PredefinedType)
            {
                return false;
            }

            List<IfcId> ao;
            // Each kerb's add-ons are found under its own id in its own dictionary, since the ids
            // need not agree across databases.
            List<IfcId> myAddOns = (thisAddOns == null) ? null : (thisAddOns.TryGetValue(IfcId, out ao)) ? ao : null;
            List<IfcId> ao2;
            List<IfcId> otherAddOns = (itemAddOns == null) ? null : (itemAddOns.TryGetValue(other.IfcId, out ao2)) ? ao2 : null;
            // All attributes already match here, so only the add-on lists can still make the kerbs
            // differ.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }


    }
}
