/*
 * Represents the IFC4X3_ADD2 cooling tower type entity inside an IfcDatabase and converts it to
 * and from one STEP line. Objects arrive through the STEP reader
 * (TryCoolingTowerTypeFromIfcString), through Spawn for new objects, or through AddCopyTo when
 * copying between databases. Each of these paths ends in the public constructor, which computes a
 * content hash and registers the object. Equality is layered: SameData adds identity (GlobalId,
 * OwnerHistory) to SameContent, and SameContent checks the same attributes that feed the content
 * hash. DeepHash and DeepEquals go through ImportDeepComparison with the database and also take in
 * add-on objects keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Definition from IFC4X3_ADD2:
	/// The type object <em>IfcCoolingTowerType</em> defines commonly shared information for occurrences of cooling towers. If this type is assigned to a specific
	/// cooling tower, then this overrides any object type that may have been assigned to the cooling tower occurrence.
	/// 
	/// <em>IfcCoolingTowerType</em> is a subtype of <em>IfcEnergyConversionDeviceType</em> which is an <em>IfcDistributionFlowElementType</em>, which is a subtype of
	/// <em>IfcDistributionElementType</em>, that may be assigned to a project to set up an express pattern that then may be used for multiple occurrences of element
	/// instances. Thus the attribute set of the element type corresponds to those attributes that are constant for each instance occurrence.
	/// </summary>
	/// <remarks>
	///<para>
	/// A cooling tower is used to cool a hot water stream by removing heat from the water stream and discharging the heat to the atmosphere using the airflow through
	/// the tower. The design of the cooling tower can be of draw type, natural or mechanical, and the flow of air through the tower can be counter or cross.
	///</para>
	///<para>
	/// Definition of the installed state of a cooling tower is based on the <em>IfcDistributionFlowElement</em>.HasPorts-<em>IfcDistributionPort</em>=
	/// <em>IfcDistributionChamberElement</em> relationship.
	///</para>
	/// </remarks>
	public sealed class IfcCoolingTowerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The enum value carries its own DataEntry flag and holds no reference, so
		/// ReferencedIfcIds and AddCopyTo pass it through unchanged.
		/// </summary>
		public readonly Entry<IfcCoolingTowerTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcCoolingTowerType; }

		/// <param name=PredefinedType>
		/// Predefined generic types for a cooling tower that are specific to this standard.
		/// </param>
		public IfcCoolingTowerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
		/// <summary>
		/// Only stores values and hands the precomputed hash to the base; it never calls
		/// AddToDatabase. The public constructor chains here first and then registers, so it is the
		/// only way objects of this class enter a database.
		/// </summary>
		private IfcCoolingTowerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType=predefinedType_10;
		}
		/// <summary>
		/// Does not search for an existing object with equal content; the GlobalId check is its
		/// only uniqueness rule.
		/// </summary>
		public static IfcCoolingTowerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10)
		{
			// Throws instead of returning the existing object, so callers must supply a GlobalId
			// the database does not hold yet.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCoolingTowerType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// The new id is one above the database's current maximum, so a maximum of 120 gives
			// 121; the public constructor then adds the object to db.
			return new IfcCoolingTowerType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Builds the object from the split STEP attribute list. Index 0 holds the GlobalId, which
		/// arrives separately as globalId_1, so reading starts at index 1 and follows the order
		/// that ToString writes.
		/// </summary>
		public static (bool valid, IfcBase obj) TryCoolingTowerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// IFCROOT(GlobalId, OwnerHistory, Name, Description);
			// IFCOBJECTDEFINITION();
			// IFCTYPEOBJECT(ApplicableOccurrence, HasPropertySets);
			// IFCTYPEPRODUCT(RepresentationMaps, Tag);
			// IFCELEMENTTYPE(ElementType);
			// IFCDISTRIBUTIONELEMENTTYPE();
			// IFCDISTRIBUTIONFLOWELEMENTTYPE();
			// IFCENERGYCONVERSIONDEVICETYPE();
			// IFCCOOLINGTOWERTYPE(PredefinedType);
			string s = ""; bool ok = true;
			// Every attribute follows one pattern. An index past the end of data reads as "$", the
			// STEP unset marker. A parse failure logs an error, clears ok and substitutes a Null
			// entry, so parsing goes on and every bad attribute is reported, not just the first.
			s=1<data.Count ? data[1] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); ownerHistory_2=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s=2<data.Count ? data[2] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> name_3)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); name_3=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s=3<data.Count ? data[3] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> description_4)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); description_4=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s=4<data.Count ? data[4] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); applicableOccurrence_5=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Collection attributes fall back to ImportIO.EmptyIfcIdCollection with a Null flag
			// rather than to a null collection.
			s=5<data.Count ? data[5] : "$"; if(!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s=6<data.Count ? data[6] : "$"; if(!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s=7<data.Count ? data[7] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> tag_8)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); tag_8=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s=8<data.Count ? data[8] : "$"; if(!s.TryFromIfcString(out Entry<IfcId> elementType_9)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s); elementType_9=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// PredefinedType falls back to the enum's NULL member together with a Null flag.
			s=9<data.Count ? data[9] : "$"; if(!s.TryFromIfcString(out Entry<IfcCoolingTowerTypeEnum> predefinedType_10)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTowerType "+ id.ToIfcString()+" : Cannot parse Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum> from "+s); predefinedType_10=new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL); }
			// The object is built and registered even when ok is false; the flag only tells the
			// caller that some attributes were replaced by Null entries.
			return (ok, new IfcCoolingTowerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Writes the id, then "= IFCCOOLINGTOWERTYPE(" and the attributes in the order parsed
			// above. Name, Description, ApplicableOccurrence, Tag and ElementType go through
			// SelectToIfcString with the database, while OwnerHistory, both collections and
			// PredefinedType are written from the entry alone.
			return IfcId.ToIfcString()+"= IFCCOOLINGTOWERTYPE("+global::ImportIO.ToIfcString(GlobalId)+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+
				","+Description.SelectToIfcString(Database)+","+ApplicableOccurrence.SelectToIfcString(Database)+","+HasPropertySets.ToIfcString()+","+RepresentationMaps.ToIfcString()+
				","+Tag.SelectToIfcString(Database)+","+ElementType.SelectToIfcString(Database)+","+PredefinedType.ToIfcString()+");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The only attribute added at this level is the enum PredefinedType, so the base list
			// already covers every reference.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Recreates this object in other with every id-bearing attribute remapped through map.
		/// GlobalId and PredefinedType are copied as they are, and the constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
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
			new IfcCoolingTowerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if(item==null) return false;
			var other = item as IfcCoolingTowerType;
			// SameData is SameContent plus identity: objects with equal content but a different
			// GlobalId or OwnerHistory are not the same data.
			if(other==null || GlobalId!=other.GlobalId || OwnerHistory!=other.OwnerHistory) return false;
			return SameContent(other);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item==null) return false;
			var other = item as IfcCoolingTowerType;
			// Checks exactly the attributes that ComputeContentHash hashes, so objects equal here
			// also get equal content hashes. HasPropertySets uses the ExpressSet comparison and
			// RepresentationMaps the plain one, matching the hash calls, and both places must
			// change together.
			if(other==null || Name!=other.Name || Description!=other.Description || ApplicableOccurrence!=other.ApplicableOccurrence || !HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) || !RepresentationMaps.ContentEquals(other.RepresentationMaps) || Tag!=other.Tag || ElementType!=other.ElementType || PredefinedType!=other.PredefinedType) return false;
			return true;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so the hash describes content only and agrees with
		/// SameContent.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(applicableOccurrence_5);
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			hash.Add(tag_8);
			hash.Add(elementType_9);
			// Hashing the DataEntry flag first keeps entries apart whose flags differ even when
			// their Value fields match; the value byte is added only when a value is present.
			hash.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data==DataEntry.Value) hash.Add((byte)predefinedType_10.Value); // up to int
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This object is an add-on to no other object.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			// Each reference goes through ImportDeepComparison with the database and the add-on
			// map, not as a raw id value. GlobalId and OwnerHistory stay out, as in the content
			// hash.
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data==DataEntry.Value) hash.Add((byte)PredefinedType.Value); // up to int
			// Add add ons
			var thisAddOns = addOns==null || !addOns.TryGetValue(IfcId, out var addOnId) ? null : addOnId;
			// The add-on list is hashed as a set and folded in, so attached add-ons change this
			// object's deep hash.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			// Return merged hash
			return hash.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash attribute by attribute. Each side brings its own database and add-on
		/// map, so the two objects may live in different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item==null) return false;
			var other = item as IfcCoolingTowerType;
			if(other==null) return false;
			// Compare data
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// PredefinedType holds no reference, so plain entry equality is enough.
			if(PredefinedType!=other.PredefinedType) return false;
			// Add add on comparison
			var thisAddOnId = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var thisAddOnId2) ? thisAddOnId2 : null;
			var otherAddOnId = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnId2) ? otherAddOnId2 : null;
			// Matching attributes are not enough on their own: the add-on lists of both objects
			// must also match as sets.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnId, thisAddOns, other.Database, otherAddOnId, itemAddOns, true);
		}
	}
}
