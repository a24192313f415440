using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Provides a type <c>IfcConnectedFaceSet</c>
	/// </summary>
	public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		/// <summary>
		///CfsFaces: The set of faces which constitutes the set of connected faces.The faces of a connected set are related to each other through their edges. An edge may only be referenced by either 1 or 2 faces (the statement 'TwoFaceEdge' checks for any occurence of more than 2).
		///NOTE: Formal proposition 'TwoFaceEdge' revised to check for edge re-use, and warnings raised in checker, for the IFC4 release.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> CfsFaces;

		/// <summary>
		/// The assigned class
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectedFaceSet;
		}

		/// <summary>
		/// IfcConnectedFaceSet constructor
		/// Has the same checksum as any other with the same parameters (in the same database)
		/// </summary>
		/// <param name="database">IfcDatabase to register with</param>
		/// <param name="id">File id</param>
		public IfcConnectedFaceSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1) : this(database, id, cfsFaces_1, ComputeContentHash(cfsFaces_1))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores the faces without hashing or registering, so Spawn can build an unregistered
		/// probe with a null database and a precomputed hash.
		/// </summary>
		protected IfcConnectedFaceSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1, uint contentHash) : base(database, id, contentHash)
		{
			CfsFaces = cfsFaces_1;
		}

		/// <summary>IfcConnectedFaceSet spawn function</summary>
		/// <param name="db">IfcDatabase to spawn in</param>	
		/// <param name="cfsFaces_1">Input Entry<ReadOnlyCollection<IfcId>>.</param>
		/// <returns>New or existing object</returns>
		public static IfcConnectedFaceSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
		{
			var contentHash = ComputeContentHash(cfsFaces_1);
			// The probe has no database and a null id; it only carries the hash and data for
			// ExistingIfcId to match against.
			var foundList = db.ExistingIfcId(new IfcConnectedFaceSet(null, IfcId.Null, cfsFaces_1, contentHash));
			if (null != foundList)
			{
				// When several entries share this content, the one with the smallest id is
				// returned, so repeated calls give the same object.
				return (IfcConnectedFaceSet)db.GetObject(new IfcId(foundList.Select(x => x.Id).Min()));
			}
			// A new id is one past the current maximum; the hash computed for the probe is reused
			// instead of being recomputed.
			var spawned = new IfcConnectedFaceSet(db, new IfcId(db.MaxIfcId() + 1), cfsFaces_1, contentHash);
			spawned.AddToDatabase();
			return spawned;
		}

		/// <summary>
		/// TryConnectedFaceSetFromIfcString FromIfcString
		/// </summary>
		/// <param name="database">IfcDatabase</param>
		/// <param name="id">Id</param>
		/// <param name="data">List of comma separated strings</param>
		/// <returns>true if success (and define my)</returns>
		public static (bool, IfcBase) TryConnectedFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;
            // A missing field is read as "$", the exchange format's unset marker, so short data
            // lists still parse.
            var s = 0 < data.Count ? data[0] : "$";
			Entry<ReadOnlyCollection<IfcId>> cfsFaces_d;
			if (!s.TryFromIfcString(out cfsFaces_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectedFaceSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// On a parse failure the entry becomes Null with an empty id list, so the object
				// is still built and registered, and the caller sees false.
				cfsFaces_d = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var myIfcBase = new IfcConnectedFaceSet(database, id, cfsFaces_d);
			return (success, myIfcBase);
		}


		/// <summary>ToString</summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCONNECTEDFACESET(" + CfsFaces.ToIfcString() + ");";
		}

		// Specification inserts

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// A single-item array keeps the loop shape used for entities with several set-valued
			// attributes.
			var entrys = new [] { CfsFaces };
			foreach (var forEntry in entrys)
			{
				if (forEntry.Data == DataEntry.Value)
				{
					var list = forEntry.Value;
					if (null != list)
					{
						// Null ids inside the set are skipped, so only real references reach
						// callers walking the model graph.
						foreach (var forId in list.Where(id => !id.IsNull))
						{
							yield return forId;
						}
					}
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id and every face id are remapped through map; the public constructor registers
			// the copy in other, so the local is not needed.
			var spawned = new IfcConnectedFaceSet(other, IfcId.IfcIdCopy(map), CfsFaces.IfcIdCopy(map));
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (null == item) return false;
			var ifcBase = item as IfcConnectedFaceSet;
			if (null == ifcBase) return false;
			if (IfcClassId.IfcConnectedFaceSet != ifcBase.ClassId()) return false;

			// Compared as a set, so the same faces in a different order still count as equal
			// content.
			if (!CfsFaces.ContentEqualsExpressSet(ifcBase.CfsFaces)) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
		{
			var c = new Crc32();
			ImportExtensions.AddExpressSet(c, cfsFaces_1);
			// The hash covers only the face set, which matches the fields SameContent compares, so
			// equal content gives the same hash.
			return c.Inverse;
		}




	
	// Add On
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc32 = new Crc32();
		// Referenced faces are hashed by their deep content, not by id, so equal models in
		// different databases can hash alike.
		ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, CfsFaces, addOns);
		// Add-ons attached to this entity are looked up by its own id; no entry, or a null map,
		// means no add-ons are hashed.
		var found = false; List<IfcId> addOnList = null; if (null != addOns) { found = addOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		// The add-on hash is folded in after the attributes, so the same attributes with different
		// add-ons give a different deep hash.
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addonCheck, addOns, true));
		return crc32.Inverse;
	}
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (null == item) return false;
		var ifcBase = item as IfcConnectedFaceSet;
		if (null == ifcBase) return false;
		if (IfcClassId.IfcConnectedFaceSet != ifcBase.ClassId()) return false;
		// The face sets are compared across two databases, each resolved with its own add-on map.
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, ifcBase.Database, ifcBase.CfsFaces, itemAddOns))
		{
				return false;
		}
		var found = false; List<IfcId> addOnList = null; if (null != thisAddOns) { found = thisAddOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		var foundItem = false; List<IfcId> addOnListItem = null; if (null != itemAddOns) { foundItem = itemAddOns.TryGetValue(ifcBase.IfcId, out addOnListItem); }
		var addonCheckItem = foundItem ? addOnListItem : null;
		// Add-on lists are looked up separately in each map by each side's own id, then compared
		// as sets.
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addonCheck, thisAddOns, ifcBase.Database, addonCheckItem, itemAddOns, true)) return false;
		return true;
	}
}
}
