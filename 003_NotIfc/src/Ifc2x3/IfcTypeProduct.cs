/*
 * Holds one IFC 2x3 type product: an IfcTypeObject extended with RepresentationMaps and Tag, read
 * from positions 6 and 7 of an IFC parameter list. Construction, Spawn, parsing, copying and
 * ToString follow the base class pattern, with the two extra attributes appended everywhere. The
 * public constructor computes a six-attribute content hash and hands it down through the protected
 * constructors, so only the most derived public constructor calls AddToDatabase. Equality and
 * hashing chains repeat the inherited attributes and then add the new ones; RepresentationMaps is
 * hashed and compared through the plain list helpers, while HasPropertySets keeps the ExpressSet
 * variants. The ObjectTypeOf lookup is inherited unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public class IfcTypeProduct : IfcTypeObject
	{
		// Attributes

		public readonly Entry<ReadOnlyCollection<IfcId>> RepresentationMaps;
		/// <summary>
		/// A reference entry; ReferencedIfcIds reports it only when it holds a non-null id.
		/// </summary>
		public readonly Entry<IfcId> Tag;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTypeProduct;
		}

		/// <summary>
		/// The hash covers the four inherited content attributes plus RepresentationMaps and Tag,
		/// and excludes GlobalId and OwnerHistory; AddToDatabase runs only after both new fields
		/// are set.
		/// </summary>
		public IfcTypeProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Chains to the base protected constructor, which does not register, so the instance is
		/// added to the database once, from the public constructor.
		/// </summary>
		protected IfcTypeProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash)
		{
			RepresentationMaps = representationMaps_7;
			Tag = tag_8;
		}

		/// <summary>
		/// Spawn an IfcTypeProduct from a database, it's GlobalId and any other attributes.
		/// Throws an exception if the database already contains the GlobalId.
		/// Adds the new IfcTypeProduct to the database.
		/// </summary>
		public static IfcTypeProduct Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8)
		{
			// Rejects a GlobalId already in the database by throwing, before any id is allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcTypeProduct.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is MaxIfcId() + 1, e.g. 120 when the current maximum is 119.
			return new IfcTypeProduct(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8);
		}

		/// <summary>
		/// Try to convert a list of IFC-file parameters into an IfcTypeProduct.
		/// </summary>
		public static (bool, IfcBase) TryTypeProductFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			// Placeholder value for Null fallback entries of single-reference attributes.
			IfcId xId = IfcId.Null;
			bool succeeded, overallSuccess;

			// Cleared by any failed attribute; failures are logged as warnings and do not stop
			// parsing or construction.
			overallSuccess = true;

			// data[0] is skipped because the GlobalId is passed in already parsed; absent trailing
			// positions become "$", so a six-item list gives "$" for RepresentationMaps and Tag.
			str = (1 < data.Count) ? data[1] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (2 < data.Count) ? data[2] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (3 < data.Count) ? data[3] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (4 < data.Count) ? data[4] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, xId);
			}
			str = (5 < data.Count) ? data[5] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// RepresentationMaps falls back to the shared empty collection, like HasPropertySets.
			str = (6 < data.Count) ? data[6] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// Tag is the last position read; anything beyond index 7 is ignored.
			str = (7 < data.Count) ? data[7] : "$";
			succeeded = ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8);
			if (!succeeded)
			{
				overallSuccess = false;
				Messages.Handle(Messages.Type.Warning, "IfcTypeProduct " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, xId);
			}

			// Built through the public constructor, so the entity joins the database even when
			// overallSuccess is false.
			return (overallSuccess, new IfcTypeProduct(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8));
		}

		public override string ToString()
		{
			// Renders the eight attributes in the same order they are parsed; Tag, like Name and
			// Description, goes through SelectToIfcString with the Database.
			return IfcId.ToIfcString() + "= IFCTYPEPRODUCT(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ApplicableOccurrence.SelectToIfcString(Database) + "," +
				HasPropertySets.ToIfcString() + "," +
				RepresentationMaps.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references first, then map references, then Tag.
			foreach(var id in base.ReferencedIfcIds())
				yield return id;

			// A Value entry with a null collection yields nothing, and null ids within it are
			// dropped.
			if(RepresentationMaps.Data == DataEntry.Value && RepresentationMaps.Value != null)
				foreach(var id in RepresentationMaps.Value.Where(id => !id.IsNull))
					yield return id;
			if(Tag.Data == DataEntry.Value)
			{
				var _value = Tag.Value;
				if(!_value.IsNull)
					yield return  Tag.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Remaps every id through map, including this entity's own; GlobalId carries over
			// unchanged, and the public constructor registers the copy in other.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId>  ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map); 
;
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map); 
;
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			var i = new IfcTypeProduct(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8);
		}

		public override bool SameData(IIfcBase item)
		{
			// Requires the same GlobalId and OwnerHistory, then defers to the content comparison.
			if(item != null && item is IfcTypeProduct _item)
			if(GlobalId == _item.GlobalId)
			if(OwnerHistory == _item.OwnerHistory)
				return SameContent(_item);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test keeps a subclass instance from comparing equal even though it
			// passes the type check; RepresentationMaps uses ContentEquals while HasPropertySets
			// uses the ExpressSet comparison.
			if(item != null && item is IfcTypeProduct _item)
			if(IfcClassId.IfcTypeProduct == _item.ClassId())
			if(Name == _item.Name)
			if(Description == _item.Description)
			if(ApplicableOccurrence == _item.ApplicableOccurrence)
			if(HasPropertySets.ContentEqualsExpressSet(_item.HasPropertySets))
			if(RepresentationMaps.ContentEquals(_item.RepresentationMaps))
			if(Tag == _item.Tag)
				return true;
			return false;
		}

		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8)
		{
			// Same attributes as SameContent, so content-equal products share a hash;
			// RepresentationMaps goes through plain Add rather than AddExpressSet.
			Crc32 digestStream = new Crc32();
			digestStream.Add(name_3);
			digestStream.Add(description_4);
			digestStream.Add(applicableOccurrence_5);
			digestStream.AddExpressSet(hasPropertySets_6);
			digestStream.Add(representationMaps_7);
			digestStream.Add(tag_8);
			return digestStream.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this entity is not attached as an add-on to any other.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Folds in the deep hash of each content attribute, then the deep hash of this IfcId's
		/// add-ons; a null dictionary or missing key yields a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 digestStream = new Crc32();
			digestStream.AddDeepHash(Database, Name, addOns);
			digestStream.AddDeepHash(Database, Description, addOns);
			digestStream.AddDeepHash(Database, ApplicableOccurrence, addOns);
			digestStream.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			digestStream.AddDeepHash(Database, RepresentationMaps, addOns);
			digestStream.AddDeepHash(Database, Tag, addOns);
			// Add-ons are found by this entity's own IfcId.
			List<IfcId> addOnsList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
			digestStream.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
			return digestStream.Inverse;
		}

		/// <summary>
		/// Follows the DeepHash order, returning false at the first attribute that differs.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				return false;
			if(!(item is IfcTypeProduct _item))
				return false;

			if(IfcClassId.IfcTypeProduct != _item.ClassId())
				return false;

			if(!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns))
				return false;
			if(!Database.DeepEquals(Description, thisAddOns, _item.Database, _item.Description, itemAddOns))
				return false;
			if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, _item.Database, _item.ApplicableOccurrence, itemAddOns))
				return false;
			if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, _item.Database, _item.HasPropertySets, itemAddOns))
				return false;
			if(!Database.DeepEquals(RepresentationMaps, thisAddOns, _item.Database, _item.RepresentationMaps, itemAddOns))
				return false;
			if(!Database.DeepEquals(Tag, thisAddOns, _item.Database, _item.Tag, itemAddOns))
				return false;
			// Each side reads its add-ons from its own dictionary under its own IfcId, because the
			// two objects may belong to different databases.
			List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOnsList)) ? _thisAddOnsList : null;
			List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out List<IfcId> _itemAddOnsList)) ? _itemAddOnsList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, _item.Database, itemAddOnsList, itemAddOns, true);
		}
	}
}
