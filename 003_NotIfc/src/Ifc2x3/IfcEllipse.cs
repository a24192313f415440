/*
 * Holds an ellipse entity in an IfcDatabase: a position reference and two semi-axis lengths. The
 * public constructor registers the entity in its database; the parser and AddCopyTo use it. Spawn
 * first asks the database for an entity with equal content and reuses the lowest-numbered match,
 * and only builds a new one when there is none. A CRC-based content hash is computed once from the
 * three fields and passed to the base constructor. DeepHash and DeepEquals walk the same fields
 * but resolve the position through the database and the add-on map instead of comparing its raw
 * id.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	using NotIfc;

	// IFC2X3 EXPRESS Schema - IfcEllipse

	/// <summary>
	/// IFC2X3 EXPRESS Schema - IfcEllipse
	/// </summary>
	public sealed class IfcEllipse : IfcConic
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEllipse;
		}

		/// <summary>
		/// Set only in the private constructor; after a failed parse this entry holds
		/// DataEntry.Null with value 0.
		/// </summary>
		public readonly Entry<double> SemiAxis1;
		public readonly Entry<double> SemiAxis2;

		// Constructor
		public IfcEllipse(IfcDatabase database, IfcId id,
			Entry<IfcId> position_1, // (IfcAxis2Placement*)
			Entry<double> semiAxis1_2, // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis2_3) // (IfcPositiveLengthMeasure)
		: this(database, id, position_1, semiAxis1_2, semiAxis2_3, ComputeContentHash(position_1, semiAxis1_2, semiAxis2_3))
		{
			// Runs after the chained private constructor has set both semi-axes, so the entity is
			// complete when it is added to the database.
			AddToDatabase();
		}

		// Private constructor cascade (for performance) directly called by Spawn(), to avoid parameter validation
		// The contentHash parameter must be the one computed by ComputeContentHash() on the same parameters.
		private IfcEllipse(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3, uint contentHash) : base(database, id, position_1, contentHash)
		{
			// This constructor does not register the entity, which is what lets Spawn build a
			// throwaway probe with a null database.
			SemiAxis1 = semiAxis1_2;
			SemiAxis2 = semiAxis2_3;
		}

		// Spawn function that either returns an existing matching entity or creates a new one
		// It always returns an entity with the lowest possible IfcId among existing matching entities
		// or the new one if there is none.
		public static IfcEllipse Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3)
		{
			// Computed once and given to both the probe and any new entity, so the lookup key and
			// the stored entity carry the same hash.
			uint contentHash = ComputeContentHash(position_1, semiAxis1_2, semiAxis2_3);

			{
				// The probe has no database and IfcId.Null and is never added; it only serves as a
				// content key, and a null result means no match.
				var existingIds = db.ExistingIfcId(new IfcEllipse(null, IfcId.Null, position_1, semiAxis1_2, semiAxis2_3, contentHash));
				if (existingIds != null)
				{
					// Min picks the lowest matching id; with matches 12 and 7, entity 7 is
					// returned.
					return (IfcEllipse)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
				}
			}

			// The new id is one past the current maximum, for example 41 when the maximum is 40;
			// AddToDatabase is called explicitly because the private constructor skips it.
			var newEntity = new IfcEllipse(db, new IfcId(db.MaxIfcId() + 1), position_1, semiAxis1_2, semiAxis2_3, contentHash);
			newEntity.AddToDatabase();
			return newEntity;
		}

		// Parsing function
		public static System.ValueTuple<bool, IfcBase> TryEllipseFromIfcString(
			IfcDatabase database, IfcId id, Obtevia.QGuid g, List<string> data)
		{
			string s;
			bool IFC_valid = true;

			// A field beyond the end of the list is read as "$", the STEP unset marker, so short
			// records still go through the normal parse path.
			s = data.Count > 0 ? data[0] : "$"; // (IfcAxis2Placement*)
			Entry<IfcId> position_1; //ExpressSet*
			if (!ImportIO.TrySelectFromIfcString(s, database, out position_1))
			{
				// On failure the record is flagged invalid and an error is logged, and a Null
				// entry stands in so the remaining fields still parse.
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 1 ? data[1] : "$"; // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis1_2; //Simple*
			if (!ImportIO.TryFromIfcString(s, out semiAxis1_2))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				semiAxis1_2 = new Entry<double>(DataEntry.Null, 0);
			}
			s = data.Count > 2 ? data[2] : "$"; // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis2_3; //Simple*
			if (!ImportIO.TryFromIfcString(s, out semiAxis2_3))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				semiAxis2_3 = new Entry<double>(DataEntry.Null, 0);
			}

			// The entity is built and registered even when a field failed; the caller learns this
			// only from the returned flag.
			return (IFC_valid, new IfcEllipse(database, id, position_1, semiAxis1_2, semiAxis2_3));
		}

		public override string ToString()
		{
			return
				ImportIO.ToIfcString(IfcId) + "= IFCELLIPSE(" +
				ImportIO.SelectToIfcString(Position, Database) + "," +
				ImportIO.ToIfcString(SemiAxis1) + "," +
				ImportIO.ToIfcString(SemiAxis2) + ");";
		}

		// Collect the IfcIds of all IfcBase objects
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Adds nothing beyond the base ids, since the semi-axes are plain numbers.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
		}

		// Called by IfcDatabase.Copy()
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Only the own id and Position pass through the id map; the semi-axis entries are
			// reused as they are.
			var ifcId = IfcId.IfcIdCopy(map);
			var position_1 = Position.IfcIdCopy(map);
			new IfcEllipse(other, ifcId, position_1, SemiAxis1, SemiAxis2);
		}

		/// <summary><c>true</c> if arguments have the same constructor parameters (excluding potential entity references with different Ids)</summary>
		public override bool SameData(IIfcBase item)
		{
			// With no identity fields of its own, data equality here is the same as content
			// equality.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcEllipse t)
			{
				if(
					Position == t.Position &&
					SemiAxis1 == t.SemiAxis1 &&
					SemiAxis2 == t.SemiAxis2)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3)
		{
			// The fields are fed in constructor order, so equal field values give equal hashes.
			Obtevia.Crc32 r = new Obtevia.Crc32();
			ImportIO.Add(r, position_1);
			ImportIO.Add(r, semiAxis1_2);
			ImportIO.Add(r, semiAxis2_3);
			return r.Inverse;
		}
		#region Code gen for Deep compare and hash

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			// Position goes through AddDeepHash with the database and add-on map, instead of
			// hashing its raw id as ComputeContentHash does.
			hash.AddDeepHash(Database, Position, addOns);
			ImportIO.Add(hash, SemiAxis1);
			ImportIO.Add(hash, SemiAxis2);

			// Add implicit addOns
			List<IfcId> thisAddOns;
			// Null when there is no map or no entry for this id.
			thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOns)) ? thisAddOns : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

			return hash.Inverse;
		}

		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var objectItem = item as IfcEllipse;
			if (objectItem == null) return false;

			// Each side resolves its position in its own database with its own add-on map, so
			// entities from two databases can be compared.
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, objectItem.Database, objectItem.Position, itemAddOns)) return false;
			if (SemiAxis1 != objectItem.SemiAxis1) return false;
			if (SemiAxis2 != objectItem.SemiAxis2) return false;

			// Compare implicit addOns
			List<IfcId> thisImplicitAddOns, itemImplicitAddOns;
			thisImplicitAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisImplicitAddOns)) ? thisImplicitAddOns : null;
			itemImplicitAddOns = (itemAddOns != null && itemAddOns.TryGetValue(objectItem.IfcId, out itemImplicitAddOns)) ? itemImplicitAddOns : null;
			// Reached only when every field matched; the result then depends on the implicit
			// add-on lists looked up for each side's id.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisImplicitAddOns, thisAddOns, objectItem.Database, itemImplicitAddOns, itemAddOns, true);
		}
		#endregion Code gen for Deep compare and hash
	}

}
