/*
 * Holds one IFCCIRCLE record of an IfcDatabase: a position reference and a Radius value, with a
 * content hash fixed at construction. Records come from three sources: parsed STEP arguments,
 * Spawn (which reuses an existing identical record), or AddCopyTo into another database. ToString
 * writes the STEP line back. SameContent compares stored fields, while DeepHash and DeepEquals
 * follow references through the database in the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCircle : IfcConic
	{
		public readonly Entry<double>                              Radius;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCircle;
		}
		/// <summary>
		/// Computes the content hash from both fields and registers the record. The private
		/// constructor below skips registration, so its callers decide whether the object joins the
		/// database.
		/// </summary>
		public IfcCircle(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcId /* IfcAxis2Placement */>         position_1,
			Entry<double /* IfcPositiveLengthMeasure */> radius_2
			) : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
		{
			AddToDatabase();
		}
		private IfcCircle(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcId /* IfcAxis2Placement */>         position_1,
			Entry<double /* IfcPositiveLengthMeasure */> radius_2,
			uint                                         contentHash
			) : base(database, id, position_1, contentHash)
		{
			Radius                                           = radius_2;
		}
		/// <summary>
		/// The probe is built through the private constructor with a null database, so its
		/// constructor does not register it; it only asks the database for records with equal
		/// content. When there are matches, the smallest Id is returned, so equal arguments keep
		/// yielding the same record. Otherwise the new Id is one past the maximum, for example 42
		/// when MaxIfcId returns 41.
		/// </summary>
		public static IfcCircle Spawn(
			IfcDatabase                                  db,
			Entry<IfcId /* IfcAxis2Placement */>         position_1,
			Entry<double /* IfcPositiveLengthMeasure */> radius_2
			)
		{
			uint contentHash = ComputeContentHash(position_1, radius_2);
			var nearObject = db.ExistingIfcId(new IfcCircle(null, IfcId.Null, position_1, radius_2, contentHash));
			if (nearObject != null) return (IfcCircle)db.GetObject(new IfcId(nearObject.Select(x => x.Id).Min()));
			var obj = new IfcCircle(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// data[0] is the position and data[1] the radius, and a missing index reads as "$". A
		/// field that fails is logged, clears ok and becomes a null entry. The record is still
		/// built and registered under id, so callers must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryCircleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool ok = true;
			string stepData = 0 < data.Count ? data[0] : "$";
			Entry<IfcId /* IfcAxis2Placement */> position_1;
			if (!ImportIO.TrySelectFromIfcString(stepData, database, out position_1)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + stepData);
				position_1 = new Entry<IfcId /* IfcAxis2Placement */>(DataEntry.Null, IfcId.Null);
			}

			stepData = 1 < data.Count ? data[1] : "$";
			Entry<double /* IfcPositiveLengthMeasure */> radius_2;
			if (!ImportIO.TryFromIfcString(stepData, out radius_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stepData);
				radius_2 = new Entry<double /* IfcPositiveLengthMeasure */>(DataEntry.Null, 0);
			}


			return (ok, new IfcCircle(database, id, position_1, radius_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCIRCLE(" +
				ImportIO.SelectToIfcString(Position, Database) + "," +
				ImportIO.ToIfcString(Radius) +
				");"
			;
		}


		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
		}

		/// <summary>
		/// Remaps this record's id and its position reference through map. The public constructor
		/// then registers the copy in other, with Radius passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = this.IfcId.IfcIdCopy(map);
			var id_2 = Position.IfcIdCopy(map);
			new IfcCircle(other, id_1, id_2, Radius);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var temp = item as IfcCircle;
			if (temp == null) return false;
			if (!(Position == temp.Position)) return false;
			if (!(Radius == temp.Radius)) return false;
			return true;
		}

		/// <summary>
		/// Changing the order of the CRC calls changes every hash that Spawn uses to find equal
		/// records.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId /* IfcAxis2Placement */>         position_1,
			Entry<double /* IfcPositiveLengthMeasure */> radius_2
			)
		{
			var crc = new Crc32();
			crc.Add                                           (position_1);
			crc.Add                                           (radius_2);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Position contributes the hash of the record it references, and Radius contributes its
		/// own value. The add-on ids stored under this IfcId, if any, are then hashed as a set; a
		/// null map or a missing key hashes a null set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Position                          , addOns);
			crc.Add                                                                 (Radius);
			List<IfcId> set_1 = null; if (addOns != null && addOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, set_1, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the same fields in the same order as DeepHash. The two records may sit in
		/// different databases, each with its own add-on map keyed by its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var temp = item as IfcCircle;
			if (temp == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position                          , thisAddOns, temp.Database, temp.Position                          , itemAddOns)) return false;
			if (!(Radius == temp.Radius)) return false;
			List<IfcId> set_1 = null; if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			List<IfcId> set_2 = null; if (itemAddOns != null && itemAddOns.TryGetValue(temp.IfcId, out var temp_2)) set_2 = temp_2;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set_1, thisAddOns, temp.Database, set_2, itemAddOns, true);
		}
	}
}
