/*
 * Models an appliance type held in an IfcDatabase, with every entry fixed at construction. The
 * public constructor hashes all fields except GlobalId and OwnerHistory into a CRC32, hands the
 * hash to the base constructor, then registers the object with AddToDatabase; Spawn, the string
 * parser and AddCopyTo all build through it. HasPropertySets goes through the ExpressSet helpers
 * and RepresentationMaps through the plain collection helpers. ComputeContentHash, SameContent,
 * DeepHash and DeepEquals keep that same pairing, so hashing and comparison treat each collection
 * the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// NotIfc implementation for IfcMobileTelecommunicationsApplianceType<br/>
	/// In EXPRESS specification:
	/// <code>ENTITY IfcMobileTelecommunicationsApplianceType
	///  SUBTYPE OF (IfcFlowTerminalType)</code>
	/// </summary>
	public sealed class IfcMobileTelecommunicationsApplianceType : IfcFlowTerminalType
	{ 
		/// <summary>
		/// Enum entry with a DataEntry tag; ComputeContentHash and DeepHash read its value only
		/// when the tag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcMobileTelecommunicationsApplianceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcMobileTelecommunicationsApplianceType;
		}
		/// <summary>
		/// The hash is computed from the eight content arguments before the private constructor
		/// runs, and AddToDatabase follows only after PredefinedType has been set.
		/// </summary>
		public IfcMobileTelecommunicationsApplianceType(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_10
			)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, 
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
				)  
		{ 
			// Registration lives here rather than in the private constructor, so every object
			// built through this constructor ends up in its database.
			AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash because the base constructor needs it before this body can
		/// run.
		/// </summary>
		private IfcMobileTelecommunicationsApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{ 
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a type with a fresh id in db; the caller supplies every attribute except the id.
		/// </summary>
		public static IfcMobileTelecommunicationsApplianceType Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_10
			)
		{
			// A guid that already maps to an id in db aborts creation before an id is chosen.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception($"IfcMobileTelecommunicationsApplianceType.Spawn : database already contains guid {globalId_1.IfcGuid}"); }
			// The new id is MaxIfcId()+1: a database whose highest id is 99 gives this type id
			// 100.
			return new IfcMobileTelecommunicationsApplianceType(
				db, 
				new IfcId(db.MaxIfcId()+1), 
				globalId_1, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9, 
				predefinedType_10
				);
		}
		
		/// <summary>
		/// Parses data[1] to data[9] into the nine attributes after GlobalId, which arrives already
		/// parsed. Each failure is logged as a warning and replaced by a null entry, and the object
		/// is built and registered whatever allConverted ends up as.
		/// </summary>
		public static (bool success, IfcBase value) TryMobileTelecommunicationsApplianceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allConverted = true;
			// Absent positions are read as "$", the unset marker: with data.Count of 6, positions
			// 6 to 9 come out unset instead of raising an index error.
			var dataString = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				name_3 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				description_4 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> applicableOccurrence_5))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 5 ? data[5] : "$";
			// HasPropertySets and RepresentationMaps parse into read-only id collections rather
			// than single ids.
			if(!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataString}");
				// On failure the entry is tagged Null but its value is
				// ImportIO.EmptyIfcIdCollection, so code that reads the value still receives a
				// collection object.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			dataString = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataString}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			dataString = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> elementType_9))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 9 ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_10))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsApplianceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum> from {dataString}");
				predefinedType_10 = new Entry<IfcMobileTelecommunicationsApplianceTypeEnum>(DataEntry.Null, IfcMobileTelecommunicationsApplianceTypeEnum.NULL);
			}
			// allConverted only reports that something was replaced; the object is created and
			// added to the database either way.
			return (allConverted, new IfcMobileTelecommunicationsApplianceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
 
		/// <summary>
		/// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
		/// SelectToIfcString with the Database; the other entries, both collections included, go
		/// through ToIfcString.
		/// </summary>
		public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCMOBILETELECOMMUNICATIONSAPPLIANCETYPE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)});"; }
		/// <summary>
		/// PredefinedType holds no id, so the base ids cover every reference this class has.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates each id-valued entry through map, including every id inside both collections,
		/// and builds the copy in other. GlobalId and PredefinedType carry over unchanged.
		/// </summary>
		public override void AddCopyTo(
			Dictionary<IfcId, IfcId> map, // maps the source id to the dest id 
			IfcDatabase other)
		{
			var id_1 = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			// Building through the public constructor is what adds the copy to other.
			var copy = new IfcMobileTelecommunicationsApplianceType(other, id_1, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
		}

		/// <summary>
		/// Checks GlobalId and OwnerHistory first, then defers to SameContent for the rest.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item is IfcMobileTelecommunicationsApplianceType itemT)
			{
				if(this.GlobalId != itemT.GlobalId) { return false; }
				if(this.OwnerHistory != itemT.OwnerHistory) { return false; }
				return SameContent(itemT);
			}
			return false;
		}
		
		/// <summary>
		/// Checks the eight fields that ComputeContentHash covers, in the same order, and returns
		/// false at the first mismatch.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcMobileTelecommunicationsApplianceType itemT)
			{
				if(this.Name != itemT.Name) { return false; }
				if(this.Description != itemT.Description) { return false; }
				if(this.ApplicableOccurrence != itemT.ApplicableOccurrence) { return false; }
				// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
				// ContentEquals, matching the helpers each collection gets in the hash.
				if(!ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, itemT.HasPropertySets)) { return false; }
				if(!ImportExtensions.ContentEquals(this.RepresentationMaps, itemT.RepresentationMaps)) { return false; }
				if(this.Tag != itemT.Tag) { return false; }
				if(this.ElementType != itemT.ElementType) { return false; }
				return this.PredefinedType == itemT.PredefinedType;
			}
			return false;
		}
	  
		/// <summary>
		/// Adds the seven id and collection entries, then the PredefinedType tag byte and, only
		/// when that tag is DataEntry.Value, its value byte, and returns the CRC's Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The tag goes in always, so unset and set entries add different bytes, while the
			// value of an unset entry has no effect.
			hash.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value)
			{
				hash.Add((byte)predefinedType_10.Value);
			}

			return hash.Inverse;
		}

		/// <summary>
		/// Empty, so this type is never treated as an add-on of another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes each referenced entity by its content through Database rather than by id, keeping
		/// the ExpressSet helper for HasPropertySets. It then mixes in the hash of the add-ons
		/// registered under this IfcId.
		/// </summary>
		public override uint DeepHash(
			Dictionary<IfcId, List<IfcId>> addOns, // list of the entities that reference the key
			bool callAsAddOn
			)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte)PredefinedType.Value);
			}
            
			// A null addOns or a missing key leaves l null, and DeepHashExpressSet receives that
			// null.
			List<IfcId>? l = null;
			if(addOns != null)
			{
				addOns.TryGetValue(IfcId, out l);
			}
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Walks the fields in DeepHash's order and returns false at the first difference. Each
		/// side resolves references through its own Database, so the two types may belong to
		/// different databases.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, // list of the entities that reference the key
			IIfcBase item, 
			Dictionary<IfcId, List<IfcId>> itemAddOns, // list of the entities that reference the key
			bool callAsAddOn
			)
		{
			if(item == null) { return false; }
			if(!(item is IfcMobileTelecommunicationsApplianceType itemT)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemT.Database, itemT.ApplicableOccurrence, itemAddOns)) { return false; }
			// HasPropertySets is compared with the ExpressSet variant and RepresentationMaps with
			// the plain one, mirroring DeepHash so that equal objects are hashed by the same
			// rules.
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemT.Database, itemT.HasPropertySets, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemT.Database, itemT.RepresentationMaps, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemT.Database, itemT.ElementType, itemAddOns)) { return false; }
			if(!(this.PredefinedType == itemT.PredefinedType)) { return false; }
			List<IfcId>? l = null;
			if(thisAddOns != null) { thisAddOns.TryGetValue(IfcId, out l); }
			// The item's add-ons are looked up under its own IfcId, which need not equal this one.
			List<IfcId>? m = null;
			if(itemAddOns != null) { itemAddOns.TryGetValue(itemT.IfcId, out m); }
			return SharedDeepComparison.DeepEqualsExpressSet(Database, l, thisAddOns, itemT.Database, m, itemAddOns, true);
		}
	}
}
