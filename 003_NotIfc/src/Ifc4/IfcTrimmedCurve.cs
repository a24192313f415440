#pragma warning disable 1591

using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;	// ReadOnlyCollection
using System.Diagnostics;				// DebuggerBrowsable
using System.Linq;

namespace NotIfc.Ifc4
{
	// 14.3.1 Class definition

	/// <summary>
	/// <para>IfcTrimmedCurve</para>
	/// <para>
	/// A delimited portion of a basis curve, which may be conic, line, circle, ellipse, and parabolic curves.<br/>
	/// A trimmed curve shall have a basis curve defined by the 'BasisCurve' attribute. The basis curve is trimmed such 
	/// that the start point of the trimmed curve corresponds to the first trimming point, and the end point of the 
	/// trimmed curve corresponds to the second trimming point.<br/>
	/// The trimming points are defined by 'Trim1' and 'Trim2'. Multiple points may be defined for each trim, outlining 
	/// multiple possibilities to specify the trim location, indicated by their position, or direction and distance, or 
	/// angle. Each possibility shall, except for rounding, result in the same trim location; thus when the 'SenseAgreement' is TRUE, the partial 
	/// curves produced by the Cartesian point and parameter, if present, are connected exactly. For more specific 
	/// correspondence between the points in the trim see remarks on 'Trim1' and 'Trim2'.<br/>
	/// The trimmed curve is defined such that the start point is the first trimming point, and the end point the 
	/// second trimming point. If the sense of the basis curve (i.e. the monotonic direction of the parameterization) is
	/// the opposite to the sense of the trimmed curve, i.e. from the second towards the first trimming point, the 
	/// attribute 'SenseAgreement' shall be FALSE.<br/>
	/// IFC only makes use of either unbounded curves or trimmed curves. Trimmed curves based on a trimmed curve as 
	/// basis curve are not supported, i.e. have to be avoided.
	/// </para>
	///
	/// </summary>
	public sealed class IfcTrimmedCurve : IfcBoundedCurve
	{

		// 14.3.2 Attributes

		/// <summary>
		/// Entry(IfcCurve)
		/// <para>
		/// The basis curve, which may be a conic, a line, a circle, an ellipse, or a parabola.<br/>
		/// The basis curve can be either oriented in the start-to-end sense, or in the end-to-start sense.
		/// </para>
		/// </summary>
		public readonly Entry<IfcId> BasisCurve;
		public readonly Entry<ReadOnlyCollection<IfcId>> Trim1;
		/// <summary>
		/// Entries(<br/>
		///         IfcCartesianPoint,<br/>
		///         IfcParameterValue (IfcParameterValue<br/>
		///           nonnegative REAL)<br/>
		///       )<br/>
		/// <para>
		/// Trimming points at the basis curve comprising Cartesian point and or parameter. Multiple points may be 
		/// defined for each trim, outlining multiple possibilities to specify the trim location (see informal 
		/// proposition).<br/>
		/// In geometric representation context with 'Dimension count' = 2 the IfcCartesianPoint shall be defined by a 
		/// list of two values and in geometric representation context with 'Dimension count' = 3 the two coordinate IfcCartesianPoint shall be defined by a 
		/// list of three values where the value of the third dimension shall be set to 0.
		/// </para>
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Trim2;
		/// <summary>
		/// Entry(EXPRESS BOOLEAN)
		/// <para>
		/// A flag indicating whether the domain of the trimmed curve is the same as that of the (unbounded) basis 
		/// curve.<br/>
		/// When 'SenseAgreement' is TRUE, it means that the curve’s domain is the same as that of the basis curve. i.e. 
		/// the trimmed curve is defined by the same start-to-end sense as the basis curve.<br/>
		/// When 'SenseAgreement' is FALSE, it means that the curve’s domain is the opposite to that of the basis curve, 
		/// i.e. the basis curve is defined by the opposite sense to the trimmed curve.<br/>
		/// NOTE:<br/>
		/// Using the value of of ‘SekseAgreement’ the definition reverses either the basis curve (for 
		/// ‘SekseAgreement’ = TRUE) or the definition of the trim (for ‘SekseAgreement’ = FALSE), so that the result is 
		/// always the trimmed part of the basis curve with positive senses agreement (i.e. with a start-to-end 
		/// sense).<br/>
		/// Thus after the effect of 'SenseAgreement', it is irrelevant if trim1 was before trim2 on the original line.
		/// </para>
		/// </summary>
		public readonly Entry<bool> SenseAgreement;
		/// <summary>
		/// Entry(IfcTrimmingPreference)
		/// <para>
		/// Trimming preference enumeration indicating whether the trim points have been defined using Cartesian points 
		/// or parameter values, taken from the IfcTrimmingPreference.
		/// </para>
		/// </summary>
		public readonly Entry<IfcTrimmingPreference> MasterRepresentation;

		public override IfcClassId ClassId() => IfcClassId.IfcTrimmedCurve;

		public IfcTrimmedCurve(IfcDatabase database, IfcId id
				, Entry<IfcId> basisCurve_1
				, Entry<ReadOnlyCollection<IfcId>> trim1_2
				, Entry<ReadOnlyCollection<IfcId>> trim2_3
				, Entry<bool> senseAgreement_4
				, Entry<IfcTrimmingPreference> masterRepresentation_5
		) : this(database, id
				, basisCurve_1
				, trim1_2
				, trim2_3
				, senseAgreement_4
				, masterRepresentation_5
				, ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5)
		) {
			// Only this public constructor adds the record to the database; the private one does
			// not, so detached probes can be built with it.
			AddToDatabase();
		}

		private IfcTrimmedCurve(IfcDatabase database, IfcId id
				, Entry<IfcId> basisCurve_1
				, Entry<ReadOnlyCollection<IfcId>> trim1_2
				, Entry<ReadOnlyCollection<IfcId>> trim2_3
				, Entry<bool> senseAgreement_4
				, Entry<IfcTrimmingPreference> masterRepresentation_5
				, uint contentHash
		) : base(database, id, contentHash) {
			BasisCurve = basisCurve_1;
			Trim1 = trim1_2;
			Trim2 = trim2_3;
			SenseAgreement = senseAgreement_4;
			MasterRepresentation = masterRepresentation_5;
		}

		public static IfcTrimmedCurve Spawn(IfcDatabase db
				, Entry<IfcId> basisCurve_1
				, Entry<ReadOnlyCollection<IfcId>> trim1_2
				, Entry<ReadOnlyCollection<IfcId>> trim2_3
				, Entry<bool> senseAgreement_4
				, Entry<IfcTrimmingPreference> masterRepresentation_5
		) {
			uint contentHash = ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5);
			// Builds a detached probe with a null database and null id, only to look up records
			// with the same content hash and data; the public constructor would add it to the
			// store, so the private one is used here.
			var x = db.ExistingIfcId(new IfcTrimmedCurve(null, IfcId.Null
					, basisCurve_1
					, trim1_2
					, trim2_3
					, senseAgreement_4
					, masterRepresentation_5
					, contentHash
			));
			if (x != null) {
				// Several stored records can match; the one with the smallest id is returned, so
				// repeated calls with equal data always give the same existing record.
				return (IfcTrimmedCurve)db.GetObject(new IfcId(x.Select(id => id.Id).Min()));
			}
			// New ids are one past the current maximum, so ids stay unique as long as no other
			// record is added between the read and AddToDatabase.
			var result = new IfcTrimmedCurve(db, new IfcId(db.MaxIfcId() + 1)
					, basisCurve_1
					, trim1_2
					, trim2_3
					, senseAgreement_4
					, masterRepresentation_5
					, contentHash
			);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Each attribute that is missing or cannot be parsed is logged and replaced with a Null
		/// entry, so a record is always built and added; success is false if any field failed. For
		/// example, with data of count 2 the last three fields read "$".
		/// </summary>
		public static (bool, IfcBase) TryTrimmedCurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool success = true;
			string s;

			// basisCurve
			s = 0 < data.Count ? data[0] : "$";
			// Missing positions default to "$", the null token of the exchange format, so a short
			// argument list parses as unset attributes rather than throwing.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisCurve_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrimmedCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				basisCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// trim1
			s = 1 < data.Count ? data[1] : "$";
			// Trims are select values and are parsed against the database, unlike the plain id in
			// BasisCurve.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> trim1_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrimmedCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
				trim1_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// trim2
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> trim2_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrimmedCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
				trim2_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// senseAgreement
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<bool> senseAgreement_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrimmedCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s}");
				senseAgreement_4 = new Entry<bool>(DataEntry.Null, false);
			}
			// masterRepresentation
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcTrimmingPreference> masterRepresentation_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrimmedCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcTrimmingPreference> from {s}");
				masterRepresentation_5 = new Entry<IfcTrimmingPreference>(DataEntry.Null, IfcTrimmingPreference.NULL);
			}

			return (success, new IfcTrimmedCurve(database, id
					, basisCurve_1
					, trim1_2
					, trim2_3
					, senseAgreement_4
					, masterRepresentation_5
			));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCTRIMMEDCURVE("
					+ ImportIO.ToIfcString(BasisCurve) + ","
					+ ImportIO.SelectToIfcString(Trim1, Database) + ","
					+ ImportIO.SelectToIfcString(Trim2, Database) + ","
					+ ImportIO.ToIfcString(SenseAgreement) + ","
					+ ImportIO.ToIfcString(MasterRepresentation)
					+ ");";
		}

		/// <summary>
		/// Null ids are skipped; trim entries that are parameter values rather than points are
		/// yielded only if they are stored as ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// IfcCurve
			if (BasisCurve.Data == DataEntry.Value) {
				IfcId id = BasisCurve.Value;
				if (!id.IsNull) {
					yield return BasisCurve.Value;
				}
			}

			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			if (Trim1.Data == DataEntry.Value && Trim1.Value != null) {
				foreach (var id in Trim1.Value.Where(id => !id.IsNull)) {
					yield return id;
				}
			}

			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			if (Trim2.Data == DataEntry.Value && Trim2.Value != null) {
				foreach (var id in Trim2.Value.Where(id => !id.IsNull)) {
					yield return id;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// IfcId
			IfcId mapped_id = this.IfcId.IfcIdCopy(map);
			// IfcCurve
			Entry<IfcId> basisCurve_mapped = BasisCurve.IfcIdCopy(map);
			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			Entry<ReadOnlyCollection<IfcId>> trim1_mapped = Trim1.IfcIdCopy(map);

			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			Entry<ReadOnlyCollection<IfcId>> trim2_mapped = Trim2.IfcIdCopy(map);
			// The public constructor adds the copy to the other store. Ids absent from the map are
			// handled by IfcIdCopy.
			new IfcTrimmedCurve(other, mapped_id, basisCurve_mapped, trim1_mapped, trim2_mapped
					, SenseAgreement
					, MasterRepresentation
			);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
				, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
		) {
			// Records already in the map were copied or matched before; skipping them stops shared
			// sub-records from being copied twice and ends recursion on repeated references.
			if (!map.ContainsKey(IfcId)) {
				// IfcCurve
				Entry<IfcId> basisCurve = BasisCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// SELECT (IfcCartesianPoint, IfcParameterValue)
				// IfcCartesianPoint
				// Not dereferenced
				Entry<ReadOnlyCollection<IfcId>> trim1 = Trim1.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// SELECT (IfcCartesianPoint, IfcParameterValue)
				// IfcCartesianPoint
				// Not dereferenced
				Entry<ReadOnlyCollection<IfcId>> trim2 = Trim2.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				uint contentHash = ComputeContentHash(basisCurve, trim1, trim2, SenseAgreement, MasterRepresentation);
				// The attributes are already mapped into the target store, so the probe hash
				// matches records that were spawned there earlier or already existed.
				var x = target.ExistingIfcId(new IfcTrimmedCurve(null, IfcId.Null
						, basisCurve
						, trim1
						, trim2
						, SenseAgreement
						, MasterRepresentation
						, contentHash
				));
				if (x != null) {
					foreach (var id in x.OrderBy(i => i.Id)) {
						var y = (IfcTrimmedCurve) target.GetObject(id);
						if (DeepEquals(thisAddOns, y, targetAddOns, false)) {
							map.Add(this.IfcId, id);
							return;
						}
					}
				}

				var result = new IfcTrimmedCurve(target, new IfcId(target.MaxIfcId() + 1)
						, basisCurve
						, trim1
						, trim2
						, SenseAgreement
						, MasterRepresentation
						, contentHash
				);
				result.AddToDatabase();
				map.Add(this.IfcId, result.IfcId);

				// Add-ons are spawned only after this record is in the target and mapped, because
				// each add-on hooks onto result.IfcId.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null) {
					foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(a => a != null)) {
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
				, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId
		) {
			// nothing to do
		}

		/// <summary>
		/// Equality of data here is the same as equality of content; no field is left out.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTrimmedCurve y) {
				// BasisCurve is compared by id, not deeply, so equal curves with different ids do
				// not match here.
				if (BasisCurve == y.BasisCurve
						&& Trim1.ContentEqualsExpressSet(y.Trim1)
						&& Trim2.ContentEqualsExpressSet(y.Trim2)
						&& SenseAgreement == y.SenseAgreement 
						&& MasterRepresentation == y.MasterRepresentation 
				) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The field order here must match the order of the comparison in SameContent and the order
		/// of the constructor parameters; changing one without the others lets equal records hash
		/// differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> basisCurve_1
				, Entry<ReadOnlyCollection<IfcId>> trim1_2
				, Entry<ReadOnlyCollection<IfcId>> trim2_3
				, Entry<bool> senseAgreement_4
				, Entry<IfcTrimmingPreference> masterRepresentation_5
		) {
			Crc32 c = new Crc32();
			c.Add(basisCurve_1);
			// The trims are hashed as sets, so the order of ids within Trim1 or Trim2 does not
			// change the hash, matching ContentEqualsExpressSet in SameContent.
			c.AddExpressSet(trim1_2);
			c.AddExpressSet(trim2_3);
			c.Add(senseAgreement_4);
			// The Data state is always hashed, and the enum value only when it is present, so a
			// null or unset preference hashes the same whatever placeholder value it holds.
			c.Add((byte)masterRepresentation_5.Data);
			if (masterRepresentation_5.Data == DataEntry.Value) {
				c.Add((byte)masterRepresentation_5.Value);
			}
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, this follows referenced records through the database, so two
		/// records in different stores whose sub-records differ only in id hash the same.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 c = new Crc32();
			// attributes

			// basisCurve
			// IfcCurve
			c.AddDeepHash(Database, BasisCurve, addOns);
			// trim1
			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			c.AddDeepHashExpressSet(Database, Trim1, addOns);
			// trim2
			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			c.AddDeepHashExpressSet(Database, Trim2, addOns);
			// senseAgreement
			c.Add(SenseAgreement);
			// masterRepresentation
			c.Add((byte)MasterRepresentation.Data);
			if (MasterRepresentation.Data == DataEntry.Value) {
				c.Add((byte)MasterRepresentation.Value);
			}

			// if this is an addon to another entity
			if (addOns != null && addOns.TryGetValue(IfcId, out var v)) {
				// Add-ons are folded in with the flag set to true, and when there are none a null
				// set is still hashed, so a record with no add-ons hashes the same way each time.
				c.Add(SharedDeepComparison.DeepHashExpressSet(Database, v, addOns, true));
			} else {
				c.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
			}

			return c.Inverse;
		}

		/// Used when collecting sets for searching for equal entities when spawning
		/// Do not include attributes that can refer to other entities in the same set,
		/// e.g. inverses.
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) {
				return false;
			}
			if (!(item is IfcTrimmedCurve y)) {
				return false;
			}

			if (!Database.DeepEquals(BasisCurve, thisAddOns, y.Database, y.BasisCurve, itemAddOns)) {
				return false;
			}
			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			if (!Database.DeepEqualsExpressSet(Trim1, thisAddOns, y.Database, y.Trim1, itemAddOns)) {
				return false;
			}
			// SELECT (IfcCartesianPoint, IfcParameterValue)
			// IfcCartesianPoint
			// Not dereferenced
			if (!Database.DeepEqualsExpressSet(Trim2, thisAddOns, y.Database, y.Trim2, itemAddOns)) {
				return false;
			}
			if (SenseAgreement != y.SenseAgreement) {
				return false;
			}
			if (MasterRepresentation != y.MasterRepresentation) {
				return false;
			}

			// A missing add-on list and a record absent from the dictionary are both passed as
			// null, so these two cases compare as equal.
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ta) ? ta : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(y.IfcId, out var ia) ? ia : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, y.Database, itemAddOn, itemAddOns, true)) {
				return false;
			}
			return true;
		}
	} // class
} // namespace
