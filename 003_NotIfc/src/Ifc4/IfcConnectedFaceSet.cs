/*
 * Represents a set of face references, CfsFaces, stored in an IfcDatabase. These records have no
 * GlobalId, so identity rests on content alone. Spawn and SpawnDeepCopyTo first look for an
 * existing record with the same content and reuse it, creating one only when none matches, while
 * TryConnectedFaceSetFromIfcString builds one from parsed text. The class is not sealed, and the
 * equality checks compare ClassId, so an object whose ClassId differs never equals a plain face
 * set.
 */
namespace NotIfc.Ifc4
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Collections.ObjectModel;
	using global::System.Linq;
	using global::Obtevia;

	public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		public readonly Entry<ReadOnlyCollection<IfcId>> CfsFaces;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectedFaceSet;
		}

		/// <summary>
		/// Hashes cfsFaces and calls AddToDatabase. Unlike Spawn, it does not look for an equal
		/// record first.
		/// </summary>
		public IfcConnectedFaceSet
		(
			IfcDatabase database
,			IfcId id
,			Entry<ReadOnlyCollection<IfcId>> cfsFaces_1
		)
			: this
			(
			database
,			id
,			cfsFaces_1
,			ComputeContentHash
			(
			cfsFaces_1
			)
			)
		{
			AddToDatabase();
		}

		protected IfcConnectedFaceSet
		(
			IfcDatabase database
,			IfcId id
,			Entry<ReadOnlyCollection<IfcId>> cfsFaces_1
,			uint contentHash
		)
			: base(database, id, contentHash)
		{
			CfsFaces = cfsFaces_1;
		}

		/// <summary>
		/// When ExistingIfcId reports matches for the probe, the record with the lowest id is
		/// returned, so with matches 9 and 4 the record with id 4 comes back. Otherwise a new
		/// record is created with id MaxIfcId()+1.
		/// </summary>
		public static IfcConnectedFaceSet Spawn
		(
			IfcDatabase db
,			Entry<ReadOnlyCollection<IfcId>> cfsFaces_1
		)
		{
			uint newContentHash = ComputeContentHash
			(
				cfsFaces_1
			);
			var existing = db.ExistingIfcId(new IfcConnectedFaceSet(null, IfcId.Null, cfsFaces_1, newContentHash));
			if (existing != null)
				return (IfcConnectedFaceSet)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			IfcConnectedFaceSet ifc = new IfcConnectedFaceSet(db, new IfcId(db.MaxIfcId()+1), cfsFaces_1, newContentHash);
			ifc.AddToDatabase();
			return ifc;
		}

		/// <summary>
		/// The face list is data[0] because this type has no GlobalId, and the guid argument is
		/// ignored. A missing or unparsable string gives a Null entry with an empty collection and
		/// a false flag, but the object is still created and registered.
		/// </summary>
		public static (bool, IfcBase) TryConnectedFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			var allOk = true;
			string s_0 = 0 < data.Count ? data[0] : "$";
			if ( ! ImportIO.TryFromIfcString(s_0, out Entry<ReadOnlyCollection<IfcId>> cfsFaces_1))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectedFaceSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_0);
				cfsFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			return (
				allOk
			,	new IfcConnectedFaceSet
				(
				database
,				id
,				cfsFaces_1
				)
			);
		}

		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId)
			+ "= IFCCONNECTEDFACESET("
			+ ImportIO.ToIfcString(CfsFaces) + ");";
		}

		/// <summary>
		/// Yields each non-null face id in list order, duplicates included. A Null entry or a null
		/// collection yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (CfsFaces.Data == DataEntry.Value && CfsFaces.Value != null)
			{
				foreach (var id in CfsFaces.Value)
					if (!id.IsNull)
						yield return id;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId_1 = IfcId.IfcIdCopy(map);
			var newCfsFaces_1 = CfsFaces.IfcIdCopy(map);
			new IfcConnectedFaceSet
			(
				other
,				newIfcId_1
,				newCfsFaces_1
			);
		}

		/// <summary>
		/// Faces are spawned into target first. A deep-equal existing record is then reused, trying
		/// candidates in ascending id order. Otherwise a new record is registered, mapped and given
		/// this record's add-ons.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var cfsFaces_1 = CfsFaces.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint newContentHash = ComputeContentHash
				(
					cfsFaces_1
				);
				var existing = target.ExistingIfcId(new IfcConnectedFaceSet(null, IfcId.Null,cfsFaces_1, newContentHash));
				if (existing != null)
				{
					foreach (var x in existing.OrderBy(x => x.Id))
					{
						var other = (IfcConnectedFaceSet)target.GetObject(x);
						if (DeepEquals(thisAddOns, other, targetAddOns, false)) { map.Add(IfcId,x); return; }
					}
				}
				IfcConnectedFaceSet ifc = new IfcConnectedFaceSet(target, new IfcId(target.MaxIfcId()+1), cfsFaces_1, newContentHash);
				ifc.AddToDatabase();
				map.Add(IfcId, ifc.IfcId);

				if (thisAddOns.TryGetValue(IfcId, out var thisAddOnList))
				{
					if (thisAddOnList != null)
					{
						foreach (var item in thisAddOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
						}
					}
				}

			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// With no GlobalId or owner history, equal data is just equal content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if (!(item is IfcConnectedFaceSet x))
				return false;
			// The is test also accepts subclasses, so this check rejects any object whose ClassId
			// reports a different class.
			if (IfcClassId.IfcConnectedFaceSet != x.ClassId())
				return false;
			if (!CfsFaces.ContentEqualsExpressSet(x.CfsFaces))
				return false;
			return true;
		}

		/// <summary>
		/// Uses the set hash for CfsFaces, matching ContentEqualsExpressSet in SameContent, so
		/// equal contents give equal hashes.
		/// </summary>
		private static uint ComputeContentHash
		(
			Entry<ReadOnlyCollection<IfcId>> cfsFaces_1
		)
		{
			var crc = new Crc32();
			ImportExtensions.AddExpressSet(crc, cfsFaces_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the faces through Database and addOns, then this record's add-on list, in the
		/// same order DeepEquals checks them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, CfsFaces, addOns);
			List<IfcId> thoseAddOns = ((addOns is null) || (!addOns.TryGetValue(IfcId, out thoseAddOns))) ? null : thoseAddOns;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thoseAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcConnectedFaceSet child)) return false;
			// Applies the same ClassId exclusion as SameContent.
			if (IfcClassId.IfcConnectedFaceSet != child.ClassId())
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, child.Database, child.CfsFaces, itemAddOns))
				return false;
			List<IfcId> thisAddOnList = ((thisAddOns is null) || (!thisAddOns.TryGetValue(IfcId, out thisAddOnList))) ? null : thisAddOnList;
			List<IfcId> otherAddOnList = ((itemAddOns is null) || (!itemAddOns.TryGetValue(child.IfcId, out otherAddOnList))) ? null : otherAddOnList;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, child.Database, otherAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
