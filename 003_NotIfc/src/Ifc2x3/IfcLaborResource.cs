/*
 * Represents one labor-resource record of the Ifc2x3 model as an immutable object that registers
 * itself in an IfcDatabase when built through its public constructor. Records are created by Spawn
 * for new data, by TryLaborResourceFromIfcString for parsed text and by AddCopyTo for copying into
 * another database, and all three go through the public constructor. That constructor computes a
 * content hash before registering the record. ToString writes the record back as one text line,
 * SameData, SameContent and ComputeContentHash work on stored values, and DeepHash and DeepEquals
 * follow referenced records and add-ons through the database.
 */
using Obtevia;
using System.Linq;
using System.Collections.Generic;

using DLong = System.Int64;
using SType = System.String;

namespace NotIfc.Ifc2x3
{	public sealed class IfcLaborResource : IfcConstructionResource
	{
		/// <summary>
		/// The one attribute this class adds to the nine held by the base; it is an id reference,
		/// and ReferencedIfcIds, both hashes and all comparisons include it.
		/// </summary>
		public readonly Entry<IfcId> SkillSet;
		public override IfcClassId ClassId() {  return IfcClassId.IfcLaborResource;  }

		/// <summary>
		/// Hashes the eight content attributes, leaving out GlobalId and OwnerHistory, then passes
		/// everything to the private constructor through this(...).
		/// </summary>
		public IfcLaborResource(IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> resourceIdentifier_6
			, Entry<IfcId> resourceGroup_7
			, Entry<IfcResourceConsumptionEnum> resourceConsumption_8
			, Entry<IfcId> baseQuantity_9
			, Entry<IfcId> skillSet_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, skillSet_10
				 , ComputeContentHash(name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, skillSet_10) )
		{
			// Runs after the private constructor has stored SkillSet, so the database receives a
			// complete record; every object built here is registered, including copies and records
			// from partly failed parses.
			this.AddToDatabase();
		}

		/// <summary>
		/// Takes the content hash as an argument so it is computed once, before the base
		/// constructor runs, and passed down with the inherited attributes.
		/// </summary>
		private IfcLaborResource
			( IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> resourceIdentifier_6
			, Entry<IfcId> resourceGroup_7
			, Entry<IfcResourceConsumptionEnum> resourceConsumption_8
			, Entry<IfcId> baseQuantity_9
			, Entry<IfcId> skillSet_10
			, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, contentHash)
		{
			this.SkillSet = skillSet_10;
		}

		/// <param name="db">Database in which to spawn this IfcLaborResource</param>
		public static IfcLaborResource Spawn(IfcDatabase db
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> resourceIdentifier_6
			, Entry<IfcId> resourceGroup_7
			, Entry<IfcResourceConsumptionEnum> resourceConsumption_8
			, Entry<IfcId> baseQuantity_9
			, Entry<IfcId> skillSet_10)
		{
			// If the GUID is already mapped to an id in db, Spawn throws instead of creating a
			// second record with that GUID.
			if( db.GetIfcIdForGuid(globalId_1).HasValue ) throw new System.Exception("IfcLaborResource.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// New ids continue after the current highest one: if MaxIfcId() returns 41, the record
			// gets id 42.
			return new IfcLaborResource(db, new IfcId( db.MaxIfcId() + 1 ) , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, skillSet_10);
		}

		/// <summary>
		/// Builds a record from the split attribute texts of one parsed line; data[0] is not read,
		/// because the GUID comes in already parsed as globalId_1, so attribute #n is read from
		/// data[n-1]. The returned flag is false when any attribute failed to parse.
		/// </summary>
		public static (bool, IfcBase) TryLaborResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			SType s;
			bool ok = true;
			// --- OwnerHistory ---
			s = ( 1 < data.Count ) ? data[1] : "$"; // do not recall why some attributes are "$" instead of "".
			// A list too short for the index yields "$", the unset marker of the text format, so
			// absent trailing attributes parse as empty entries instead of throwing; a failed
			// parse is reported through Messages, clears ok and is replaced by a Null entry so
			// construction can go on.
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- Name ---
			s = ( 2 < data.Count ) ? data[2] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- Description ---
			s = ( 3 < data.Count ) ? data[3] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ObjectType ---
			s = ( 4 < data.Count ) ? data[4] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ResourceIdentifier ---
			s = ( 5 < data.Count ) ? data[5] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> resourceIdentifier_6) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); resourceIdentifier_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ResourceGroup ---
			s = ( 6 < data.Count ) ? data[6] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> resourceGroup_7) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); resourceGroup_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ResourceConsumption ---
			s = ( 7 < data.Count ) ? data[7] : "$"; // do not recall why some attributes are "$" instead of "".
			// The enum attribute falls back to IfcResourceConsumptionEnum.NULL instead of
			// IfcId.Null.
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcResourceConsumptionEnum> resourceConsumption_8) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.{nameof(IfcResourceConsumptionEnum)}> from "+s); resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum>( DataEntry.Null, IfcResourceConsumptionEnum.NULL ); }
			// --- BaseQuantity ---
			s = ( 8 < data.Count ) ? data[8] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_9) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); baseQuantity_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- SkillSet ---
			s = ( 9 < data.Count ) ? data[9] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> skillSet_10) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLaborResource)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); skillSet_10 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// The record is built and registered even when ok is false, with Null entries where
			// parsing failed; the caller acts on the flag.
			return (ok, new IfcLaborResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, skillSet_10) );
		}

		/// <summary>
		/// Writes the record's own id, "= ", the upper-case entity keyword and the ten attributes,
		/// comma-separated in the order the parser reads them, then ");". Attributes that can hold
		/// select values go through SelectToIfcString with the database, while OwnerHistory,
		/// ResourceConsumption and BaseQuantity use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
				return $"{ImportIO.ToIfcString(IfcId)}= " + "IFCLABORRESOURCE(" 	// ConstructionResource
						+ global::ImportIO.ToIfcString(GlobalId)+"," // #1
						+ ImportIO.ToIfcString(this.OwnerHistory)+"," // #2
						+ ImportIO.SelectToIfcString(this.Name, Database)+"," // #3
						+ ImportIO.SelectToIfcString(this.Description, Database)+"," // #4
						+ ImportIO.SelectToIfcString(this.ObjectType, Database)+"," // #5
						+ ImportIO.SelectToIfcString(this.ResourceIdentifier, Database)+"," // #6
						+ ImportIO.SelectToIfcString(this.ResourceGroup, Database)+"," // #7
						+ ImportIO.ToIfcString(this.ResourceConsumption)+"," // #8
						+ ImportIO.ToIfcString(this.BaseQuantity)+"," // #9
						+ ImportIO.SelectToIfcString(this.SkillSet, Database)+"" // #10
					 + ");";
		}

		// referenced ids first, then item copy
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId toRet in base.ReferencedIfcIds()) yield return toRet;
			// SkillSet is listed only when its entry holds a value and that id is not null.
			if( this.SkillSet.Data == DataEntry.Value ) { IfcId oId = this.SkillSet.Value; if( !oId.IsNull ) yield return SkillSet.Value; }
		}

		/// <summary>
		/// Rebuilds this record in another database, translating its own id and every id-valued
		/// attribute through map; GlobalId and ResourceConsumption are passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId thisId_0;
			thisId_0 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2;
			ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3;
			name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4;
			description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5;
			objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> resourceIdentifier_6;
			resourceIdentifier_6 = ResourceIdentifier.IfcIdCopy(map);
			Entry<IfcId> resourceGroup_7;
			resourceGroup_7 = ResourceGroup.IfcIdCopy(map);
			Entry<IfcId> baseQuantity_9;
			baseQuantity_9 = BaseQuantity.IfcIdCopy(map);
			Entry<IfcId> skillSet_10;
			skillSet_10 = SkillSet.IfcIdCopy(map);
			// The result is not kept, because the public constructor has already added it to
			// other.
			new IfcLaborResource(other, thisId_0,
				GlobalId, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, ResourceConsumption, baseQuantity_9, skillSet_10);
		}

		/// <summary>
		/// GlobalId and OwnerHistory are checked here; everything else is checked by SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if( item == null ) return false;
			if( !(item is IfcLaborResource other) ) return false;
			if( this.GlobalId != other.GlobalId ) return false;
			if( this.OwnerHistory != other.OwnerHistory ) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares the same eight attributes that ComputeContentHash reads, which leaves GlobalId
		/// and OwnerHistory to SameData.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if( item == null ) return false;
			if( !(item is IfcLaborResource other) ) return false;
			if( this.Name != other.Name ) return false;
			if( this.Description != other.Description ) return false;
			if( this.ObjectType != other.ObjectType ) return false;
			if( this.ResourceIdentifier != other.ResourceIdentifier ) return false;
			if( this.ResourceGroup != other.ResourceGroup ) return false;
			if( this.ResourceConsumption != other.ResourceConsumption ) return false;
			if( this.BaseQuantity != other.BaseQuantity ) return false;
			if( this.SkillSet != other.SkillSet ) return false;
			return true;
		}

		/// <summary>
		/// CRC-32 over the eight content attributes in schema order; changing the order of the Add
		/// calls changes every resulting hash.
		/// </summary>
		private static uint ComputeContentHash
			( Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> resourceIdentifier_6
			, Entry<IfcId> resourceGroup_7
			, Entry<IfcResourceConsumptionEnum> resourceConsumption_8
			, Entry<IfcId> baseQuantity_9
			, Entry<IfcId> skillSet_10)
		{
			Crc32 crc_0 = new Crc32();
			// attributes :
			crc_0.Add(name_3);
			crc_0.Add(description_4);
			crc_0.Add(objectType_5);
			crc_0.Add(resourceIdentifier_6);
			crc_0.Add(resourceGroup_7);
			// The enum's state byte is hashed first and its value only when the state is Value, so
			// a Null entry adds one byte, a valued entry adds two, and any value a Null entry
			// carries is ignored.
			crc_0.Add((byte)resourceConsumption_8.Data);
			if(resourceConsumption_8.Data==DataEntry.Value) crc_0.Add((byte)resourceConsumption_8.Value);
			crc_0.Add(baseQuantity_9);
			crc_0.Add(skillSet_10);
			return crc_0.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this record is attached as an add-on to no other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Follows the same attribute order as ComputeContentHash, but reference attributes are
		/// hashed through the database by what they point to, using addOns; the enum is hashed
		/// directly, and the add-ons attached to this record's id are hashed last as one set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc_0 = new Crc32();
			// attributes :
			crc_0.AddDeepHash(this.Database, this.Name, addOns);
			crc_0.AddDeepHash(this.Database, this.Description, addOns);
			crc_0.AddDeepHash(this.Database, this.ObjectType, addOns);
			crc_0.AddDeepHash(this.Database, this.ResourceIdentifier, addOns);
			crc_0.AddDeepHash(this.Database, this.ResourceGroup, addOns);
			crc_0.Add((byte)this.ResourceConsumption.Data);
			if(this.ResourceConsumption.Data==DataEntry.Value) crc_0.Add((byte)this.ResourceConsumption.Value);
			crc_0.AddDeepHash(this.Database, this.BaseQuantity, addOns);
			crc_0.AddDeepHash(this.Database, this.SkillSet, addOns);
			// add ons :
			List<IfcId> _lAddOns_0 = (addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> _ad_0)) ? _ad_0 : null;
			crc_0.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, _lAddOns_0, addOns, true));
			return crc_0.Inverse;
		}

		/// <summary>
		/// Compares two records that may live in different databases, following each reference in
		/// its own database with its own add-on map, in DeepHash's attribute order; the first
		/// difference returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// base check :
			if( item == null ) return false;
			if( !(item is IfcLaborResource other) ) return false;
			// attributes :
			if( !ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.ResourceIdentifier, thisAddOns, other.Database, other.ResourceIdentifier, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.ResourceGroup, thisAddOns, other.Database, other.ResourceGroup, itemAddOns) ) return false;
			if( this.ResourceConsumption != other.ResourceConsumption ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.SkillSet, thisAddOns, other.Database, other.SkillSet, itemAddOns) ) return false;
			// add ons :
			List<IfcId> _lAddOns_0 = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _this_0)) ? _this_0 : null;
			List<IfcId> _rAddOns_0 = (itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> _item_0)) ? _item_0 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, _lAddOns_0, thisAddOns, other.Database, _rAddOns_0, itemAddOns, true);
		}
	}
}
