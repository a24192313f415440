using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obtevia;
 
namespace NotIfc.Ifc4 {
	/// <summary>An inifinite straigh line defined by an origin point and a vector $g(p) = p_0 + v * p$.</summary>
	public sealed class IfcLine : IfcCurve {
		public readonly Entry<IfcId> Pnt;// IfcId<IfcCartesianPoint> Origin : The origin of a line $g(p) = p_0 + v * p$
		public readonly Entry<IfcId> Dir;// IfcId<IfcVector> Dir : Vector store the direction $v$ of the line $g(p) = p_0 + v * p$

		/// <summary>Returns the IfcClassId of this</summary>
		/// <returns>IfcClassId</returns>
		public override IfcClassId ClassId() { return IfcClassId.IfcLine; }

		/// <summary>This partial method is used to spawn an instance, use this method to create a IfcLine.</summary>
		/// <param name="db">The target database instance</param>
		public static IfcLine Spawn(IfcDatabase db,Entry<IfcId> pnt_1, Entry<IfcId> dir_2) {
			// generate the content hash
			uint contentHash = ComputeContentHash(pnt_1, dir_2);
			// test if that instance already exists
			var existing = db.ExistingIfcId(new IfcLine(null, IfcId.Null, pnt_1, dir_2,contentHash));
			// if so, return that one
			if (existing!= null) return (IfcLine)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
			// otherwise spawn a new one
			var next = new IfcLine(db, new IfcId(db.MaxIfcId() + 1), pnt_1, dir_2,contentHash);
			next.AddToDatabase();
			return next;
		}

		/// <summary>This constructor is used internal by other NotIfc libraries, to instantiate spawned instances, the IO library.</summary>
		/// <param name="database">The database to create the IfcLine in</param>
		/// <param name="id">The IfcId of the instance</param>
		public IfcLine(IfcDatabase database, IfcId id, Entry<IfcId> pnt_1, Entry<IfcId> dir_2) : this (database,id, pnt_1, dir_2, ComputeContentHash(pnt_1, dir_2)) { AddToDatabase(); }
		private IfcLine(IfcDatabase database, IfcId id, Entry<IfcId> pnt_1, Entry<IfcId> dir_2, uint contentHash) : base(database, id, contentHash) { Pnt = pnt_1;Dir = dir_2; }

		/// <summary>This static method is used to instantiate and instance from an IFC source.</summary>
		/// <param name="database">Target database</param>
		public static (bool,IfcBase) TryLineFromIfcString(IfcDatabase database,IfcId id,QGuid c, List<string> data) {
			bool good = true;
			// try to parse constructor parameters
			string d = data.Count > 0 ? data[0]: "$";
			if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> pnt_1))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcLine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
				// A bad argument becomes an unset entry and parsing goes on; the returned flag
				// records the failure.
				pnt_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			d = data.Count > 1 ? data[1]: "$";
			if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> dir_2))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcLine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
				dir_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			// The line is registered by the public constructor even when parsing failed.
			return (good,new IfcLine (database,id, pnt_1, dir_2));
		}

		/// <summary>This writes the instance to the IFC format.</summary>
		/// <returns>The ifc string representation of the instance.</returns>
		public override string ToString() { return ImportIO.ToIfcString(this.IfcId) + "= IFCLINE(" + Pnt.ToIfcString() + "," + Dir.ToIfcString() + ");"; }

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (Pnt.Data == DataEntry.Value) {
				var id = Pnt.Value;
				if (!id.IsNull) yield return Pnt.Value;
			}
			if (Dir.Data == DataEntry.Value) {
				var id = Dir.Value;
				if (!id.IsNull) yield return Dir.Value;
			}
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
			var copyId = IfcId.IfcIdCopy(map);
			// Both references must already be in the map, so the point and the vector are copied
			// before the line.
			var copyPnt = Pnt.IfcIdCopy(map);
			var copyDir = Dir.IfcIdCopy(map);
			new IfcLine(other, copyId, copyPnt, copyDir);
		}

		/// <inheritdoc />
		public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns) {
			// A line already in the map is skipped, so shared lines are copied only once.
			if (!map.ContainsKey(IfcId)) {
				// The point and direction are spawned in the target first so the lookup compares
				// target ids.
				var deepPnt = Pnt.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				var deepDir = Dir.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
				uint contentHash = ComputeContentHash(deepPnt, deepDir);
				var existing = target.ExistingIfcId(new IfcLine(null,IfcId.Null,deepPnt, deepDir,contentHash));
				if (existing != null) {
					// A matching hash alone does not decide; the first deep-equal candidate by id
					// is reused.
					foreach(var x in existing.OrderBy(x=>x.Id)) {
						var next = (IfcLine) target.GetObject(x);
						if (DeepEquals(thisAddOns, next, targetAddOns, false)) {
							map.Add(IfcId,x);
							return ;
						}
					}
				}
				var spawned = new IfcLine(target, new IfcId(target.MaxIfcId() + 1), deepPnt, deepDir,contentHash);
				spawned.AddToDatabase();
				// The map entry is added before the add-ons so they can resolve this line's new
				// id.
				map.Add(IfcId,spawned.IfcId);
				if (thisAddOns.TryGetValue(IfcId,out List<IfcId> addons) && addons != null) {
					foreach(var x in addons.Select(id=>Database.GetObject(id)).Where(x=>x != null))
						x.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,spawned.IfcId);
				}
			}
		}

		/// <inheritdoc />
		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns,IfcId hookId) {
		}

		// <inheritdoc />
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (item is IfcLine o)
				return Pnt == o.Pnt && Dir == o.Dir;
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> pnt_1, Entry<IfcId> dir_2) { var hash = new Crc32();
			hash.Add(pnt_1);hash.Add(dir_2);
			return hash.Inverse;
		}

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Crc32();
			// Pnt and Dir add the deep hashes of their targets, so lines built from equal points
			// and vectors hash the same across databases.
			hash.AddDeepHash(Database,Pnt, addOns);
			hash.AddDeepHash(Database,Dir, addOns);
			List<IfcId> addon;
			addon = addOns != null && addOns.TryGetValue(IfcId,out List<IfcId> a) ? a : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,addon,addOns,true));
			return hash.Inverse;
		}

		/// <inheritdoc />
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcLine o)) return false;
			if (!ImportDeepComparison.DeepEquals(Database,Pnt, thisAddOns, o.Database, o.Pnt, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database,Dir, thisAddOns, o.Database, o.Dir, itemAddOns)) return false;
			List<IfcId> addon;
			addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId,out List<IfcId> addonA) ? addonA : null;
			List<IfcId> addonB;
			addonB = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId,out List<IfcId> addonC) ? addonC : null;
			// Add-on sets must match too; a missing add-on entry counts as a null set on that
			// side.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database,addon,thisAddOns,o.Database,addonB,itemAddOns,true)) return false;
			return true;
		}
	}
}
