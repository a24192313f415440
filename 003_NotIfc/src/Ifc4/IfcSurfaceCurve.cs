/*
 * Models an IFC4 surface curve: a 3D curve reference, a list of associated geometry ids and a
 * preferred-representation enum, held in an IfcDatabase and deduplicated by content. It follows
 * the same flow as IfcSubedge. The public constructor adds the object, Spawn reuses an equal one,
 * and the STEP reader builds one from parameter strings. SpawnDeepCopyTo copies references into
 * another database before matching or creating this object. Only the two id-bearing attributes are
 * translated between databases, while the enum is carried over unchanged. Equality checks require
 * the exact class, so derived instances never compare equal.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	///<summary><see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcsurfacecurve.htm">IfcSurfaceCurve</see> (without inverse references) stored in an <see cref="IfcDatabase"/></summary>
	public class IfcSurfaceCurve : IfcCurve, IIfcCurveOnSurface, IIfcBase, System.IEquatable<IIfcBase>
	{
		/// <value>Value of the attribute with name <c>Curve3D</c></value>
		public readonly Entry<IfcId> Curve3D;
		/// <value>Value of the attribute with name <c>AssociatedGeometry</c></value>
		public readonly Entry<ReadOnlyCollection<IfcId>> AssociatedGeometry;
		/// <value>Value of the attribute with name <c>MasterRepresentation</c></value>
		public readonly Entry<IfcPreferredSurfaceCurveRepresentation> MasterRepresentation;
		public override IfcClassId ClassId() => IfcClassId.IfcSurfaceCurve;
		
		/// <summary>
		/// Public entry point that computes the content hash and adds the object to database.
		/// </summary>
		public IfcSurfaceCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3) : this(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3)) { this.AddToDatabase(); }
		/// <summary>
		/// Protected, so derived classes can chain to it with their own content hash; it adds
		/// nothing to a database, which lets Spawn build probes with a null database.
		/// </summary>
		protected IfcSurfaceCurve (IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3, uint contentHash) : base(database, id, contentHash)
		{
			this.Curve3D = curve3D_1;
			this.AssociatedGeometry = associatedGeometry_2;
			this.MasterRepresentation = masterRepresentation_3;
		}
		public static IfcSurfaceCurve Spawn(IfcDatabase db, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			var contentHash = ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3);
			// Probe built only for the content lookup; when matches exist, the one with the lowest
			// id is returned.
			var existing = db.ExistingIfcId(new IfcSurfaceCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash));
			if (existing != null) 
				return (IfcSurfaceCurve) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// With a current maximum of 99 the new object gets #100; it must be added explicitly
			// because this constructor does not add it.
			var ret = new IfcSurfaceCurve(db, new IfcId(db.MaxIfcId()+1), curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash);
			ret.AddToDatabase();						
			return ret;
		}
		/// <summary>Try to read an object from STEP</summary>
		/// <param name="database">Database to which IfcSurfaceCurve is added</param>
		/// <param name="id">Internal <see cref="IfcId"/> of the new object</param>
		/// <param name="c">Id of object converted to a <see cref="Guid"/></param>
		/// <param name="data">Parameters of the object that should correspond to the constructor</param>
		/// <returns></returns>
		public static (bool, IfcBase)TrySurfaceCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			string StepValue;
			bool ok = true;
			// A missing parameter is read as the STEP unset marker, so short parameter lists still
			// produce all three entries.
			StepValue = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<IfcId> curve3D_1)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSurfaceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + StepValue);
					curve3D_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			StepValue = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSurfaceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + StepValue);
					// A failed list becomes a Null entry holding the empty id collection rather
					// than a null reference.
					associatedGeometry_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			StepValue = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(StepValue, out Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)) {
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcSurfaceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> from " + StepValue);
					// A failed enum falls back to a Null entry carrying the NULL member.
					masterRepresentation_3 = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL);
			}
			// The object is built and added even when ok is false, so callers must check the flag.
			return (ok, new IfcSurfaceCurve(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
		}
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCSURFACECURVE(" + ImportIO.ToIfcString(this.Curve3D) + "," + ImportIO.ToIfcString(this.AssociatedGeometry) + "," + ImportIO.ToIfcString(this.MasterRepresentation) + ");";
			
		public override IEnumerable<IfcId>ReferencedIfcIds() 
		{
			// Yields Curve3D when set, then each non-null id from AssociatedGeometry in list
			// order; for the list [#5, null id, #9] it yields #5 and #9.
			if (this.Curve3D.Data == DataEntry.Value) {
				var item = this.Curve3D.Value;
				if (!item.IsNull)
					yield return this.Curve3D.Value;
			}
			// The null check covers an entry that is marked as holding a value but carries no
			// list.
			if (this.AssociatedGeometry.Data == DataEntry.Value && this.AssociatedGeometry.Value != null) {
				foreach (var a in this.AssociatedGeometry.Value.Where(id => !id.IsNull))
					yield return a;
			}
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var c = this.IfcId.IfcIdCopy(map);
			var n_Curve3D = this.Curve3D.IfcIdCopy(map);
			// MasterRepresentation is an enum, not an id, so it is passed unchanged while both id
			// attributes go through map.
			var n_AssociatedGeometry = this.AssociatedGeometry.IfcIdCopy(map);
			new IfcSurfaceCurve(other, c, n_Curve3D, n_AssociatedGeometry, this.MasterRepresentation);
		}
		
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map has been handled, so repeated visits return immediately.
			if (!map.ContainsKey(this.IfcId)) {
				// Only the two id-bearing attributes are spawned into target; their new ids enter
				// the hash and the probe.
				var c_Curve3D = this.Curve3D.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var c_AssociatedGeometry = this.AssociatedGeometry.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(c_Curve3D, c_AssociatedGeometry, this.MasterRepresentation);
				var existing = target.ExistingIfcId(new IfcSurfaceCurve(null, IfcId.Null, c_Curve3D, c_AssociatedGeometry, this.MasterRepresentation, contentHash));
				if (existing != null) {
					// Hash matches are tested in ascending id order, so the lowest deep-equal id
					// is reused and recorded in map.
					foreach (var equal in existing.OrderBy(x => x.Id)) {
						var item = (IfcSurfaceCurve) target.GetObject(equal);
						if (this.DeepEquals(thisAddOns, item, targetAddOns, false)) {
							map.Add(this.IfcId, equal);
							return;
						}
					}
				}
				// No equal object exists: the copy takes the next free id and is registered in map
				// before its add-ons are spawned.
				var copy = new IfcSurfaceCurve(target, new IfcId(target.MaxIfcId()+1), c_Curve3D, c_AssociatedGeometry, this.MasterRepresentation, contentHash);
				copy.AddToDatabase();						
				map.Add(this.IfcId, copy.IfcId);
				// Add-ons of this object are copied onto the new copy; ids that resolve to no
				// object are skipped.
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
		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test rejects derived classes, which would pass the type test; the list
			// is compared with ContentEquals rather than ==.
			if (item is IfcSurfaceCurve x && x.ClassId() == IfcClassId.IfcSurfaceCurve) {
				return 
					this.Curve3D == x.Curve3D &&
					this.AssociatedGeometry.ContentEquals(x.AssociatedGeometry) &&
					this.MasterRepresentation == x.MasterRepresentation;
			}
			return false;
		}
		static uint ComputeContentHash(Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			var crc = new Crc32();
			crc.Add(curve3D_1);
			crc.Add(associatedGeometry_2);
			// The Data byte is always hashed and the enum value only when set, so an unset entry
			// does not depend on its placeholder member.
			crc.Add((byte) masterRepresentation_3.Data);
			if (masterRepresentation_3.Data == DataEntry.Value)
				crc.Add((byte) masterRepresentation_3.Value); 
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes both references deeply, then the enum in the same way as ComputeContentHash, then
		/// the add-on list for this id, which is null when there is none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(this.Database, this.Curve3D, addOns);
			crc.AddDeepHash(this.Database, this.AssociatedGeometry, addOns);
			crc.Add((byte) this.MasterRepresentation.Data);
			if (this.MasterRepresentation.Data == DataEntry.Value)
				crc.Add((byte) this.MasterRepresentation.Value);
			List<IfcId> toAdd = null;
			if (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> me)) {
				toAdd = me;
			}
			crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, toAdd, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			// Exact class required, so an instance of a derived class never deep-equals a plain
			// surface curve.
			if (!(item is IfcSurfaceCurve x) || x.ClassId() != IfcClassId.IfcSurfaceCurve)
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Curve3D, thisAddOns, x.Database, x.Curve3D, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.AssociatedGeometry, thisAddOns, x.Database, x.AssociatedGeometry, itemAddOns))
				return false;
			// The enum carries no reference, so it is compared directly instead of deeply.
			if (this.MasterRepresentation != x.MasterRepresentation)
				return false;
			// Add-on lists are looked up separately for each side by its own id; a missing list is
			// passed as null.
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
