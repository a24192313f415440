/*
 * Models an IFC4 subedge: an edge with start, end and parent-edge references, held in an
 * IfcDatabase and deduplicated by content. Objects enter a database in one of three ways: through
 * the public constructor, which adds them; through Spawn, which reuses an equal object if one
 * exists; or through TrySubedgeFromIfcString when reading STEP. ComputeContentHash feeds the
 * database lookup by content. SameContent compares shallowly, while DeepHash and DeepEquals follow
 * references and add-on lists. SpawnDeepCopyTo copies referenced objects into another database
 * before this one and records this object's source-to-target id pair in a shared map.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	///<summary>Representation of <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcsubedge.htm">IfcSubedge</see> (without inverse references) stored in an <see cref="IfcDatabase"/></summary>
	public sealed class IfcSubedge : IfcEdge
	{
		/// <value>Value of the attribute with name <c>ParentEdge</c></value>
		public readonly Entry<IfcId> ParentEdge;
		public override IfcClassId ClassId() => IfcClassId.IfcSubedge;
		
		/// <summary>
		/// Public entry point that computes the content hash itself and adds the new object to
		/// database.
		/// </summary>
		public IfcSubedge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3) : this(database, id, edgeStart_1, edgeEnd_2, parentEdge_3, ComputeContentHash(edgeStart_1, edgeEnd_2, parentEdge_3)) { this.AddToDatabase(); }
		/// <summary>
		/// Builds the object without adding it to any database, which lets Spawn and
		/// SpawnDeepCopyTo create throwaway probes with a null database and IfcId.Null.
		/// </summary>
		IfcSubedge (IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3, uint contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
		{
			this.ParentEdge = parentEdge_3;
		}
		/// <summary>
		/// Returns an existing object with the same content if the database has one, otherwise
		/// creates and adds a new one.
		/// </summary>
		public static IfcSubedge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3)
		{
			var contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, parentEdge_3);
			// The probe exists only for the content lookup and is never added to db.
			var existing = db.ExistingIfcId(new IfcSubedge(null, IfcId.Null, edgeStart_1, edgeEnd_2, parentEdge_3, contentHash));
			// When several equal objects exist, the one with the smallest id is returned; for
			// matches #7 and #3 the result is #3.
			if (existing != null) 
				return (IfcSubedge) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one past the current maximum, so with a maximum of 41 the object gets
			// #42; it is added explicitly because this constructor does not add it.
			var ret = new IfcSubedge(db, new IfcId(db.MaxIfcId()+1), edgeStart_1, edgeEnd_2, parentEdge_3, contentHash);
			ret.AddToDatabase();						
			return ret;
		}
		/// <summary>Try to read an object from STEP</summary>
		/// <param name="database">Database to which IfcSubedge is added</param>
		/// <param name="id">Internal <see cref="IfcId"/> of the new object</param>
		/// <param name="c">Id of object converted to a <see cref="Guid"/></param>
		/// <param name="data">Parameters of the object that should correspond to the constructor</param>
		/// <returns></returns>
		public static (bool, IfcBase)TrySubedgeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			string StepValue;
			bool ok = true;
			// A missing parameter is read as the STEP unset marker, so a list of only two values
			// still yields a third entry.
			StepValue = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<IfcId> edgeStart_1)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSubedge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + StepValue);
					// On a parse failure the error is logged, ok turns false and a Null entry
					// takes the place of the value so construction can continue.
					edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			StepValue = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<IfcId> edgeEnd_2)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSubedge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + StepValue);
					edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			StepValue = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<IfcId> parentEdge_3)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSubedge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + StepValue);
					parentEdge_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The object is built and added to the database even when ok is false, so callers must
			// check the flag.
			return (ok, new IfcSubedge(database, id, edgeStart_1, edgeEnd_2, parentEdge_3));
		}
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCSUBEDGE(" + ImportIO.ToIfcString(this.EdgeStart) + "," + ImportIO.ToIfcString(this.EdgeEnd) + "," + ImportIO.ToIfcString(this.ParentEdge) + ");";
		
		/// <summary>
		/// Yields the base class's references first, then ParentEdge only when it holds a value
		/// whose id is not null.
		/// </summary>
		public override IEnumerable<IfcId>ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			if (this.ParentEdge.Data == DataEntry.Value) {
				var item = this.ParentEdge.Value;
				if (!item.IsNull)
					yield return this.ParentEdge.Value;
			}
		}
		
		/// <summary>
		/// Every id, including this object's own, is translated through map; the public constructor
		/// then adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var c = this.IfcId.IfcIdCopy(map);
			var n__EdgeStart = this.EdgeStart.IfcIdCopy(map);
			var n__EdgeEnd = this.EdgeEnd.IfcIdCopy(map);
			var n_ParentEdge = this.ParentEdge.IfcIdCopy(map);
			new IfcSubedge(other, c, n__EdgeStart, n__EdgeEnd, n_ParentEdge);
		}
		
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map has been copied or matched before, so repeated visits
			// return at once.
			if (!map.ContainsKey(this.IfcId)) {
				// Referenced objects are spawned into target first, since their target ids feed
				// both the content hash and the equality probe.
				var c__EdgeStart = this.EdgeStart.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var c__EdgeEnd = this.EdgeEnd.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var c_ParentEdge = this.ParentEdge.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(c__EdgeStart, c__EdgeEnd, c_ParentEdge);
				var existing = target.ExistingIfcId(new IfcSubedge(null, IfcId.Null, c__EdgeStart, c__EdgeEnd, c_ParentEdge, contentHash));
				if (existing != null) {
					// Candidates with a matching content hash are checked in ascending id order,
					// and the first deep-equal one is reused, so the lowest matching id wins.
					foreach (var equal in existing.OrderBy(x => x.Id)) {
						var item = (IfcSubedge) target.GetObject(equal);
						if (this.DeepEquals(thisAddOns, item, targetAddOns, false)) {
							map.Add(this.IfcId, equal);
							return;
						}
					}
				}
				// No equal object exists: the copy takes the next free id and is registered in map
				// before its add-ons are spawned onto it.
				var copy = new IfcSubedge(target, new IfcId(target.MaxIfcId()+1), c__EdgeStart, c__EdgeEnd, c_ParentEdge, contentHash);
				copy.AddToDatabase();						
				map.Add(this.IfcId, copy.IfcId);
				// Add-ons recorded for this object in thisAddOns are copied as well, each hooked
				// to the new copy's id; ids that resolve to no object are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> me)) {
					if (me != null) {
						foreach (var i in me.Select(id => this.Database.GetObject(id)).Where(x => x != null))
							i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing for this type, consistent with AddOnTo returning an empty sequence.
		/// </summary>
		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{}
		public override bool SameData(IIfcBase item) => this.SameContent(item);
		/// <summary>
		/// Shallow comparison of the three reference entries; because the class is sealed, the type
		/// test alone excludes every other class.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSubedge x) {
				return 
					this.EdgeStart == x.EdgeStart &&
					this.EdgeEnd == x.EdgeEnd &&
					this.ParentEdge == x.ParentEdge;
			}
			return false;
		}
		/// <summary>
		/// Crc32 over the three entries in attribute order, so swapping start and end changes the
		/// hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3)
		{
			var crc = new Crc32();
			crc.Add(edgeStart_1);
			crc.Add(edgeEnd_2);
			crc.Add(parentEdge_3);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes referenced objects deeply, then mixes in the hash of this object's add-on list,
		/// which is null when addOns is null or has no entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(this.Database, this.EdgeStart, addOns);
			crc.AddDeepHash(this.Database, this.EdgeEnd, addOns);
			crc.AddDeepHash(this.Database, this.ParentEdge, addOns);
			List<IfcId> toAdd = null;
			if (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> me)) {
				toAdd = me;
			}
			crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, toAdd, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares each reference deeply across the two databases and stops at the first
		/// difference, then compares the two add-on lists, each looked up by its own object's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcSubedge x))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.EdgeStart, thisAddOns, x.Database, x.EdgeStart, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.EdgeEnd, thisAddOns, x.Database, x.EdgeEnd, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ParentEdge, thisAddOns, x.Database, x.ParentEdge, itemAddOns))
				return false;
			List<IfcId> toAdd1 = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> me1)) {
				toAdd1 = me1;
			}
			List<IfcId> toAdd2 = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> me2)) {
				toAdd2 = me2;
			}
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, toAdd1, thisAddOns, x.Database, toAdd2, itemAddOns, true);
		}
	}
}
