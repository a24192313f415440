namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using Obtevia;
	using static NotIfc.ImportExtensions;
	using static global::ImportIO;
	using static SharedExtensions;

	/// <summary>
	/// A group of products that has an arbitrary purpose defined by the user. It could for example be used for servicing, zoning, or circuits or any other purpose.
	/// </summary>
	[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
	public class IfcGroup : IfcObject
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcGroup;
		}

		/// <summary>
		/// creator of group
		/// </summary>
		/// <param name="name_3">
		/// the name of the object, type of attribute defines whether value is optional.
		/// </param>
		public IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Protected so that subtypes can pass their own hash. This overload does not register the
		/// entity.
		/// </summary>
		protected IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
		}

		/// <summary>
		/// creator of group
		/// </summary>
		/// <param name="globalId_1">
		/// Globally unique identifier of the entity instance that is handled in its life cycle management. It is required to use the standardized IFC GUID encoding (see 45.6.5.10.2) to it exchanged in STEP data transfer files (ISO 10303-21) and as part of IFC XML (ISO 10303-28). In the exchange structure using ISO 10303-21 the attribute GlobalId is also the STEP entity instance name. Example: RnqBpJ1kYzteQWzo8fZIDU.
		/// </param>
		/// <param name="name_3">
		/// the name of the object, type of attribute defines whether value is optional.
		/// </param>
		/// <returns>
		///  IfcGroup
		/// </returns>
		public static IfcGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
		{
			// Duplicate GUIDs are rejected with an exception rather than reusing the existing
			// entity, because the GUID is the identity.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
		}

		/// <param name="database">
		/// Destination IfcDatabase
		/// </param>
		/// <param name="data">
		/// Data from an IFC file
		/// </param>
		/// <param name="globalId_1">
		/// Globally unique identifier of the entity instance that is handled in its life cycle management. It is required to use the standardized IFC GUID encoding (see 45.6.5.10.2) to it exchanged in STEP data transfer files (ISO 10303-21) and as part of IFC XML (ISO 10303-28). In the exchange structure using ISO 10303-21 the attribute GlobalId is also the STEP entity instance name. Example: RnqBpJ1kYzteQWzo8fZIDU.
		/// </param>
		/// <returns>
		/// IfcGroup
		/// </returns>
		public static (bool, IfcBase) TryGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allOk = true;
			string s;
			// Index 0 holds the GlobalId, which the caller has already parsed and passed in, so
			// attribute parsing starts at index 1.
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				// A failed attribute becomes unset and the group is still created and registered.
				// The returned flag carries the failure.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var ret = new IfcGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5);

			return (allOk, ret);
		}

		public override string ToString()
		{
			// Name, Description and ObjectType are select values and need the database to print
			// typed literals.
			return IfcId.ToIfcString() +
				"= IFCGROUP(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) +
				");";
		}

		/// <summary>
		/// Adds enumuration of IfcIds that are reference from this entity
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var c in base.ReferencedIfcIds())
				yield return c;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The GlobalId is kept unchanged in the target database. Copying into a database that
			// already holds this GUID gives two entities with one GUID.
			var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
			new IfcGroup(other, id, GlobalId, ownerHistory, name_3, description_4, objectType_5);
		}
		/// <summary>
		/// Data equality adds identity (GlobalId, OwnerHistory) on top of content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (false
				    || item == null
					|| !(item is IfcGroup cast)
					|| GlobalId != cast.GlobalId
					|| OwnerHistory != cast.OwnerHistory
				)
			{
				return false;
			}

			return SameContent(cast);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (false
				    || item == null
					|| !(item is IfcGroup cast)
					|| IfcClassId.IfcGroup != cast.ClassId()
					|| Name != cast.Name
					|| Description != cast.Description
					|| ObjectType != cast.ObjectType
				)
			{
				return false;
			}

			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) 
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// GlobalId and OwnerHistory are left out, so deep equality compares meaning, not identity.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);

			var addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOn)) ? _addOn : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcGroup cast))
				return false;
			// As in SameContent, subtypes never deep-equal a plain group.
			if (IfcClassId.IfcGroup != cast.ClassId())
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns))
				return false;

			var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOn)) ? _thisAddOn : null;
			var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out List<IfcId> _itemAddOn)) ? _itemAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, cast.Database, itemAddOn, itemAddOns, true);
		}

		/// <summary>
		/// Derived inverse attribute that returns the objects that are grouped by this group.
		/// </summary>
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
		public IEnumerable<IfcRelAssignsToGroup> IsGroupedBy =>
			from i in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup)
			let x = (IfcRelAssignsToGroup)i
			where x.RelatingGroup.Data == DataEntry.Value && x.RelatingGroup.Value == IfcId
			select x;

	}
}
