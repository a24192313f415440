/*
 * Holds one IFC 2x3 type object inside an IfcDatabase. Its two constructors store the attributes
 * and a CRC32 content hash, and only the public one registers the instance through AddToDatabase.
 * Instances come from Spawn, from TryTypeObjectFromIfcString (positional IFC file parameters) or
 * from AddCopyTo (ids remapped into another database), and ToString renders them as an IFC file
 * line. Comparison works at three depths: SameContent checks the non-identity attributes, SameData
 * also requires matching GlobalId and OwnerHistory, and DeepHash/DeepEquals follow referenced
 * entities and add-on lists through the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public class IfcTypeObject : IfcObjectDefinition
	{
		// Attributes

		public readonly Entry<IfcId> ApplicableOccurrence;
		/// <summary>
		/// Hashed and compared through the ExpressSet variants of the Crc32 and equality helpers.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertySets;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTypeObject;
		}

		/// <summary>
		/// The content hash is built from Name, Description, ApplicableOccurrence and
		/// HasPropertySets only, so two objects differing just in GlobalId or OwnerHistory get the
		/// same hash; registration runs after every field is assigned.
		/// </summary>
		public IfcTypeObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register, so subclasses can chain here with their own hash and call
		/// AddToDatabase exactly once from their own public constructor.
		/// </summary>
		protected IfcTypeObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			ApplicableOccurrence = applicableOccurrence_5;
			HasPropertySets = hasPropertySets_6;
		}

		/// <summary>
		/// Spawn an IfcTypeObject from a database, it's GlobalId and any other attributes.
		/// Throws an exception if the database already contains the GlobalId.
		/// Adds the new IfcTypeObject to the database.
		/// </summary>
		public static IfcTypeObject Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
		{
			// A GlobalId may appear once per database; a repeat throws instead of creating a
			// second entity.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcTypeObject.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, e.g. a database whose highest id is 57
			// gives the new object id 58.
			return new IfcTypeObject(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6);
		}

		/// <summary>
		/// Try to convert a list of IFC-file parameters into an IfcTypeObject.
		/// </summary>
		public static (bool, IfcBase) TryTypeObjectFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			// Placeholder value for the Null entries substituted when a reference attribute fails
			// to parse.
			IfcId xId = IfcId.Null;
			bool succeeded, overallSuccess;

			// Stays true unless some attribute fails; the entity is still built and registered
			// either way, and the flag is only reported to the caller.
			overallSuccess = true;

			// data[0] is not read here because the GlobalId arrives already parsed; positions
			// beyond the list get the unset token "$", so a three-item list yields "$" for indices
			// 3 to 5.
			str = (1 < data.Count) ? data[1] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (2 < data.Count) ? data[2] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (3 < data.Count) ? data[3] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (4 < data.Count) ? data[4] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (5 < data.Count) ? data[5] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeObject " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// Collection fallbacks use the shared empty collection rather than null as the
				// Value.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Goes through the public constructor, so the partly parsed entity is added to the
			// database.
			return (overallSuccess, new IfcTypeObject(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6));
		}

		public override string ToString()
		{
			// Attribute order matches the parsing positions; OwnerHistory and HasPropertySets use
			// plain ToIfcString while the other references go through SelectToIfcString with the
			// Database.
			return IfcId.ToIfcString() + "= IFCTYPEOBJECT(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ApplicableOccurrence.SelectToIfcString(Database) + "," +
				HasPropertySets.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references are yielded first, then this class's own.
			foreach(var id in base.ReferencedIfcIds())
				yield return id;

			if(ApplicableOccurrence.Data == DataEntry.Value)
			{
				var _value = ApplicableOccurrence.Value;
				if(!_value.IsNull)
					yield return  ApplicableOccurrence.Value;
			}
			// A Value entry whose collection is null contributes nothing, and null ids inside it
			// are skipped.
			if(HasPropertySets.Data == DataEntry.Value && HasPropertySets.Value != null)
				foreach(var id in HasPropertySets.Value.Where(id => !id.IsNull))
					yield return id;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this entity's own, is translated through map; GlobalId is kept,
			// and the public constructor registers the copy in other.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId>  ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map); 
;
			var i = new IfcTypeObject(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6);
		}

		public override bool SameData(IIfcBase item)
		{
			// Identity check: same GlobalId and OwnerHistory, then the content comparison.
			if(item != null && item is IfcTypeObject _item)
			if(GlobalId == _item.GlobalId)
			if(OwnerHistory == _item.OwnerHistory)
				return SameContent(_item);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test rejects subclasses: an IfcTypeProduct passes the type check but
			// reports its own ClassId, so it never equals an IfcTypeObject here.
			if(item != null && item is IfcTypeObject _item)
			if(IfcClassId.IfcTypeObject == _item.ClassId())
			if(Name == _item.Name)
			if(Description == _item.Description)
			if(ApplicableOccurrence == _item.ApplicableOccurrence)
			if(HasPropertySets.ContentEqualsExpressSet(_item.HasPropertySets))
				return true;
			return false;
		}

		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
		{
			// Covers the same attributes SameContent compares, so content-equal objects hash
			// alike.
			Crc32 digestStream = new Crc32();
			digestStream.Add(name_3);
			digestStream.Add(description_4);
			digestStream.Add(applicableOccurrence_5);
			digestStream.AddExpressSet(hasPropertySets_6);
			return digestStream.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Mixes in the deep hashes of the referenced attributes, then the deep hash of the add-ons
		/// listed for this IfcId; a missing dictionary or key gives a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 digestStream = new Crc32();
			digestStream.AddDeepHash(Database, Name, addOns);
			digestStream.AddDeepHash(Database, Description, addOns);
			digestStream.AddDeepHash(Database, ApplicableOccurrence, addOns);
			digestStream.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			List<IfcId> addOnsList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
			digestStream.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
			return digestStream.Inverse;
		}

		/// <summary>
		/// Checks the same attributes as DeepHash in the same order, returning false at the first
		/// difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				return false;
			if(!(item is IfcTypeObject _item))
				return false;

			if(IfcClassId.IfcTypeObject != _item.ClassId())
				return false;

			if(!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns))
				return false;
			if(!Database.DeepEquals(Description, thisAddOns, _item.Database, _item.Description, itemAddOns))
				return false;
			if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, _item.Database, _item.ApplicableOccurrence, itemAddOns))
				return false;
			if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, _item.Database, _item.HasPropertySets, itemAddOns))
				return false;
			// Each side looks up its own add-ons by its own IfcId, since the two objects may live
			// in different databases.
			List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOnsList)) ? _thisAddOnsList : null;
			List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out List<IfcId> _itemAddOnsList)) ? _itemAddOnsList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, _item.Database, itemAddOnsList, itemAddOns, true);
		}

		// Derived attributes:

		/// <summary>
		/// The IfcRelDefinesByType relationships in the database whose 
		/// RelatingType is this type object.
		/// </summary>
		public IEnumerable<IfcRelDefinesByType> ObjectTypeOf => (from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType).Select((IfcBase x) => (IfcRelDefinesByType)x) where x.RelatingType.Data == DataEntry.Value && x.RelatingType.Value == IfcId select x);
	}
}
