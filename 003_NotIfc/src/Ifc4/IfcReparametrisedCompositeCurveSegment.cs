/*
 * Models a reparametrised curve segment: a transition code, a sense flag, a reference to a parent
 * curve and a parameter length, with no guid or owner history. Spawn deduplicates by content and
 * returns a matching object already in the database before it creates one. SpawnDeepCopyTo remaps
 * the parent curve into the target and reuses a deep-equal candidate there when one exists. The
 * segment never acts as an add-on of another object: AddOnTo is empty and SpawnAddOnTo does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
#pragma warning disable IDE1006 // Naming Styles
namespace NotIfc.Ifc4
{
	/// <summary>
	/// entity IfcReparametrisedCompositeCurveSegment
	/// </summary>
	public sealed class IfcReparametrisedCompositeCurveSegment : IfcCompositeCurveSegment
	{
		/// <summary>
		/// Compared with != in SameContent and DeepEquals, so parameter lengths must match exactly.
		/// </summary>
		public readonly Entry<double> ParamLength;
		public override IfcClassId ClassId() => IfcClassId.IfcReparametrisedCompositeCurveSegment;
		/// <summary>
		/// Builds and registers in one step, with the hash taken over all four fields.
		/// </summary>
		public IfcReparametrisedCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4) : this(database,id,transition_1,sameSense_2,parentCurve_3,paramLength_4,ComputeContentHash(transition_1,sameSense_2,parentCurve_3,paramLength_4))
		{
			AddToDatabase();
		}
		IfcReparametrisedCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4, uint contentHash) : base(database, id, transition_1, sameSense_2, parentCurve_3, contentHash)
		{
			ParamLength = paramLength_4;
		}
		public static IfcReparametrisedCompositeCurveSegment Spawn(IfcDatabase db, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4)
		{
			uint contentHash = ComputeContentHash(transition_1, sameSense_2, parentCurve_3, paramLength_4);
			// The probe has no database. If ExistingIfcId reports any ids, the lowest one is
			// returned without a further check: ids 7 and 3 give 3.
			var e = db.ExistingIfcId(new IfcReparametrisedCompositeCurveSegment(null, IfcId.Null, transition_1, sameSense_2, parentCurve_3, paramLength_4, contentHash));
			if (e != null) return (IfcReparametrisedCompositeCurveSegment)db.GetObject(new IfcId(e.Select(x => x.Id).Min()));
			var result = new IfcReparametrisedCompositeCurveSegment(db, new IfcId(db.MaxIfcId() + 1), transition_1, sameSense_2, parentCurve_3, paramLength_4, contentHash);
			result.AddToDatabase();
			return result;
		}
		public static (bool, IfcBase) TryReparametrisedCompositeCurveSegmentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, List<string> data)
		{
			string ifc;
			bool success = true;
			// A missing field reads as "$". A field that fails to parse is logged and set to a
			// null entry: transition NULL, sense false, id Null or length 0.
			ifc = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcTransitionCode> transition_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTransitionCode> from " + ifc); transition_1 = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL); }
			ifc = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<bool> sameSense_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + ifc); sameSense_2 = new Entry<bool>(DataEntry.Null, false); }
			ifc = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> parentCurve_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); parentCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifc = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<double> paramLength_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifc); paramLength_4 = new Entry<double>(DataEntry.Null, 0); }
			return (success, new IfcReparametrisedCompositeCurveSegment(database, id, transition_1, sameSense_2, parentCurve_3, paramLength_4));
		}
		public override string ToString() => IfcId.ToIfcString() + "= IFCREPARAMETRISEDCOMPOSITECURVESEGMENT(" +
			Transition.ToIfcString() + "," +
			SameSense.ToIfcString() + "," +
			ParentCurve.ToIfcString() + "," +
			ParamLength.ToIfcString() + ");";
		/// <summary>
		/// The segment adds no referenced ids of its own to those of the base.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var parentCurve_3 = ParentCurve.IfcIdCopy(map);
			// ParentCurve is the only reference that is remapped, and the other fields are copied
			// as they are.
			var o = new IfcReparametrisedCompositeCurveSegment(other, id, Transition, SameSense, parentCurve_3, ParamLength);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var parentCurve_3 = this.ParentCurve.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				// The hash is taken after ParentCurve is remapped, so it matches target-side
				// objects.
				uint contentHash = ComputeContentHash(Transition, SameSense, parentCurve_3, ParamLength);
				var existing = target.ExistingIfcId(new IfcReparametrisedCompositeCurveSegment(null, IfcId.Null, Transition, SameSense, parentCurve_3, ParamLength, contentHash));
				if (existing != null)
				{
					foreach (var id in existing.OrderBy(x => x.Id))
					{
						var candidate = (IfcReparametrisedCompositeCurveSegment)target.GetObject(id);
						// Candidates are tried in ascending id order, and the first deep-equal one
						// is mapped instead of creating a new object.
						if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false)) { map.Add(IfcId, id); return; }
					}
				}
				var result = new IfcReparametrisedCompositeCurveSegment(target, new IfcId(target.MaxIfcId() + 1), Transition, SameSense, parentCurve_3, ParamLength, contentHash);
				result.AddToDatabase();
				map.Add(IfcId, result.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var movers))
				{
					if (movers != null)
					{
						foreach (var addOn in movers.Select(id => this.Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Intentionally empty, because AddOnTo never names an owner for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// With no guid or owner history, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) => this.SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var o = item as IfcReparametrisedCompositeCurveSegment;
			if (o == null) return false;
			if (Transition != o.Transition) return false;
			if (SameSense != o.SameSense) return false;
			if (ParentCurve != o.ParentCurve) return false;
			if (ParamLength != o.ParamLength) return false;
			return true;
		}
		#region Secondary Functions

		static uint ComputeContentHash(Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4)
		{
			var crc = new Crc32();
			// Writes the presence flag first and the code only when it is set, so unset
			// transitions hash alike whatever value they hold.
			crc.Add((byte)transition_1.Data);
			if (transition_1.Data == DataEntry.Value) crc.Add((byte)transition_1.Value);
			crc.Add(sameSense_2);
			crc.Add(parentCurve_3);
			crc.Add(paramLength_4);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// The same fields as the content hash, except that ParentCurve is hashed through the
		/// object it refers to, followed by the set of attached add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			crc.Add((byte)Transition.Data);
			if (Transition.Data == DataEntry.Value) crc.Add((byte)Transition.Value);
			crc.Add(SameSense);
			ImportDeepComparison.AddDeepHash(crc, Database, ParentCurve, addOns);
			crc.Add(ParamLength);
			var moves = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			crc.Add(Database.DeepHashExpressSet(moves, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares the plain fields directly and ParentCurve deeply across the two databases, then
		/// compares the add-on lists of both sides as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcReparametrisedCompositeCurveSegment o)) return false;
			if (Transition != o.Transition) return false;
			if (SameSense != o.SameSense) return false;
			if (!this.Database.DeepEquals(ParentCurve, thisAddOns, o.Database, o.ParentCurve, itemAddOns)) return false;
			if (ParamLength != o.ParamLength) return false;
			var moves = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			var compares = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherAddOn) ? otherAddOn : null;
			return this.Database.DeepEqualsExpressSet(moves, thisAddOns, o.Database, compares, itemAddOns, true);
		}
		#endregion
	}
}
#pragma warning restore IDE1006 // Naming Styles
