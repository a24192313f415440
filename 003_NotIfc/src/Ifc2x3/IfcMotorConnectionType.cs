using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// A 2x3 type object with a PredefinedType. Its content hash covers every attribute except
    /// GlobalId and OwnerHistory.
    /// </summary>
    public sealed class IfcMotorConnectionType : IfcEnergyConversionDeviceType
    {
        // IfcMotorConnectionTypeEnum PredefinedType
        public readonly Entry<IfcMotorConnectionTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcMotorConnectionType; }
        /// <summary>
        /// Computes the content hash before the chained constructor runs, then adds the finished
        /// object to the database.
        /// </summary>
        public IfcMotorConnectionType(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, // IfcGloballyUniqueId GlobalId
			Entry<IfcId> ownerHistory_2, // IfcOwnerHistory OwnerHistory
			Entry<IfcId> name_3, // IfcLabel Name
			Entry<IfcId> description_4, // IfcText Description
			Entry<IfcId> applicableOccurrence_5, // IfcLabel ApplicableOccurrence
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // SET[1:?] OF IfcPropertySetDefinition HasPropertySets
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // LIST [0:?] OF IfcRepresentationMap RepresentationMaps
			Entry<IfcId> tag_8, // IfcLabel Tag
			Entry<IfcId> elementType_9, // IfcLabel ElementType
			Entry<IfcMotorConnectionTypeEnum> predefinedType_10 // IfcMotorConnectionTypeEnum PredefinedType
        ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
			// Runs after the private constructor has set PredefinedType, so the object is complete
			// when added.
			AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not add itself to any database.
        /// </summary>
        IfcMotorConnectionType(
        	IfcDatabase database, IfcId id,
			QGuid globalId_1, // IfcGloballyUniqueId GlobalId
			Entry<IfcId> ownerHistory_2, // IfcOwnerHistory OwnerHistory
			Entry<IfcId> name_3, // IfcLabel Name
			Entry<IfcId> description_4, // IfcText Description
			Entry<IfcId> applicableOccurrence_5, // IfcLabel ApplicableOccurrence
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // SET[1:?] OF IfcPropertySetDefinition HasPropertySets
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // LIST [0:?] OF IfcRepresentationMap RepresentationMaps
			Entry<IfcId> tag_8, // IfcLabel Tag
			Entry<IfcId> elementType_9, // IfcLabel ElementType
			Entry<IfcMotorConnectionTypeEnum> predefinedType_10, // IfcMotorConnectionTypeEnum PredefinedType
			uint contentHash
		) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
            PredefinedType = predefinedType_10;
        }
        public static IfcMotorConnectionType Spawn(
        	IfcDatabase db,
			QGuid globalId_1, // IfcGloballyUniqueId GlobalId
			Entry<IfcId> ownerHistory_2, // IfcOwnerHistory OwnerHistory
			Entry<IfcId> name_3, // IfcLabel Name
			Entry<IfcId> description_4, // IfcText Description
			Entry<IfcId> applicableOccurrence_5, // IfcLabel ApplicableOccurrence
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // SET[1:?] OF IfcPropertySetDefinition HasPropertySets
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // LIST [0:?] OF IfcRepresentationMap RepresentationMaps
			Entry<IfcId> tag_8, // IfcLabel Tag
			Entry<IfcId> elementType_9, // IfcLabel ElementType
			Entry<IfcMotorConnectionTypeEnum> predefinedType_10 // IfcMotorConnectionTypeEnum PredefinedType
        )
        {
			// A guid may appear once per database; a duplicate throws instead of creating a second
			// object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcMotorConnectionType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum. Example: with a maximum of 120 the
            // object gets id 121.
            return new IfcMotorConnectionType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// data[0] is not read here; the guid comes in separately. A failed field is logged,
        /// replaced by Null and the object is still built, with false in the result.
        /// </summary>
        public static (bool, IfcBase) TryMotorConnectionTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
			var parseSuccess = true;
			string str;
			// A missing trailing field reads as "$", the STEP unset marker, so short records parse
			// as unset attributes.
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 5 ? data[5] : "$";
			// A failed list falls back to Null with an empty collection rather than a null
			// reference.
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			str = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<Ifc2x3.IfcMotorConnectionTypeEnum> predefinedType_10)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcMotorConnectionTypeEnum> from " + str); predefinedType_10 = new Entry<IfcMotorConnectionTypeEnum>(NotIfc.DataEntry.Null, IfcMotorConnectionTypeEnum.NULL); }
            // Built even when parsing failed, so the object is added to the database either way.
            return (parseSuccess, new IfcMotorConnectionType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
		
        /// <summary>
        /// Writes one STEP record. Label and text attributes are held as ids and are written
        /// through SelectToIfcString with this database.
        /// </summary>
        public override string ToString()
        {
            // 'No '= IFCMOTORCONNECTIONTYPE(globalId,ownerHistory,name,description,applicableOccurrence,hasPropertySets,representationMaps,tag,elementType,predefinedType);'
            return this.IfcId.ToIfcString() + "= IFCMOTORCONNECTIONTYPE("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ OwnerHistory.ToIfcString() + ","
			+ ImportIO.SelectToIfcString(Name, this.Database) + ","
			+ ImportIO.SelectToIfcString(Description, this.Database) + ","
			+ ImportIO.SelectToIfcString(ApplicableOccurrence, this.Database) + ","
			+ HasPropertySets.ToIfcString() + ","
			+ RepresentationMaps.ToIfcString() + ","
			+ ImportIO.SelectToIfcString(Tag, this.Database) + ","
			+ ImportIO.SelectToIfcString(ElementType, this.Database) + ","
			+ PredefinedType.ToIfcString() + ");";
        }

		/// <summary>
		/// PredefinedType is an enum, not a reference, so this type adds no ids of its own.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Ids are translated through map, while GlobalId and PredefinedType are copied as they
        /// are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_1 = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map); // IfcOwnerHistory OwnerHistory
            var name_3 = Name.IfcIdCopy(map); // IfcLabel Name
            var description_4 = Description.IfcIdCopy(map); // IfcText Description
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map); // IfcLabel ApplicableOccurrence
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map); // SET[1:?] OF IfcPropertySetDefinition HasPropertySets
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map); // LIST [0:?] OF IfcRepresentationMap RepresentationMaps
            var tag_8 = Tag.IfcIdCopy(map); // IfcLabel Tag
            var elementType_9 = ElementType.IfcIdCopy(map); // IfcLabel ElementType
			new IfcMotorConnectionType(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
		
		/// <summary>
		/// GlobalId and OwnerHistory are checked here and the rest by SameContent, matching the
		/// split used by the content hash.
		/// </summary>
		public override bool SameData(IIfcBase item)
        {
			if (item is null)
				return false;
			if (!(item is IfcMotorConnectionType other))
				return false;
			if (!GlobalId.Equals(other.GlobalId))
				return false;
			if (!OwnerHistory.Equals(other.OwnerHistory))
				return false;
			return this.SameContent(other);
        }

		public override bool SameContent(IIfcBase item)
        {
			if (item is null)
				return false;
			if (!(item is IfcMotorConnectionType other))
				return false;
			if (!Name.Equals(other.Name))
				return false;
			if (!Description.Equals(other.Description))
				return false;
			if (!ApplicableOccurrence.Equals(other.ApplicableOccurrence))
				return false;
			// HasPropertySets is declared as a SET and uses the set comparison; RepresentationMaps
			// is a LIST and uses plain ContentEquals.
			if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
				return false;
			if (!RepresentationMaps.ContentEquals(other.RepresentationMaps))
				return false;
			if (!Tag.Equals(other.Tag))
				return false;
			if (!ElementType.Equals(other.ElementType))
				return false;
			if (!PredefinedType.Equals(other.PredefinedType))
				return false;
            return true;
        }
        
        /// <summary>
        /// Must cover the same attributes, compared the same way, as SameContent, or equal content
        /// could hash differently.
        /// </summary>
        static uint ComputeContentHash(
			Entry<IfcId> name_3, // IfcLabel Name
			Entry<IfcId> description_4, // IfcText Description
			Entry<IfcId> applicableOccurrence_5, // IfcLabel ApplicableOccurrence
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // SET[1:?] OF IfcPropertySetDefinition HasPropertySets
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // LIST [0:?] OF IfcRepresentationMap RepresentationMaps
			Entry<IfcId> tag_8, // IfcLabel Tag
			Entry<IfcId> elementType_9, // IfcLabel ElementType
			Entry<IfcMotorConnectionTypeEnum> predefinedType_10 // IfcMotorConnectionTypeEnum PredefinedType
        )
        {
            var hashBuilder = new Crc32();
			ImportIO.Add(hashBuilder, name_3);
			ImportIO.Add(hashBuilder, description_4);
			ImportIO.Add(hashBuilder, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hashBuilder, hasPropertySets_6);
			ImportExtensions.Add(hashBuilder, representationMaps_7);
			ImportIO.Add(hashBuilder, tag_8);
			ImportIO.Add(hashBuilder, elementType_9);
			// The entry state goes in first and the enum byte only for a Value entry, so Null and
			// inherited entries hash by state alone.
			hashBuilder.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hashBuilder.Add((byte)predefinedType_10.Value);
            return hashBuilder.Inverse;
        }
        /// <summary>
        /// This type attaches to no other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
    
        /// <summary>
        /// Follows the same attribute order as DeepEquals; the add-ons grouped under this id are
        /// hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(h, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(h, (IfcDataStorage)Database, ElementType, addOns);
            h.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				h.Add((byte)PredefinedType.Value);
			// Null when there is no add-on map or no entry for this id.
			var groupings =
			addOns is null || !addOns.TryGetValue(IfcId, out var tmp0) ? null : tmp0;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, groupings, addOns, true));
            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item is null)
				return false;
			if (!(item is IfcMotorConnectionType other))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns))
				return false;
			// An enum holds no references, so a direct comparison is enough.
			if (!PredefinedType.Equals(other.PredefinedType))
				return false;
			var groupings =
			thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var tmp0) ? null : tmp0;
			var itemGroupings =
			itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out var tmp1) ? null : tmp1;
			// Add-on groups are compared as sets, so their order does not matter here.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, groupings, thisAddOns, other.Database, itemGroupings, itemAddOns, true))
				return false;
			return true;
        }
    
    }
}
