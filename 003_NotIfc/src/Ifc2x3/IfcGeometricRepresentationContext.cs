/*
 * Models a geometric representation context as a database entity: four readonly fields of its own,
 * plus the identifier and type handed to the base class. An entity comes into being in one of
 * three ways. The public constructor registers it at once; Spawn reuses an entity with equal
 * content before making a new one; the string parser builds one from an import record. A CRC32
 * content hash over all six fields is computed before any object exists and passed down to the
 * base constructor. ToString, ReferencedIfcIds, AddCopyTo and the deep hash and equality methods
 * walk the fields in the same order as the constructors.
 */
namespace NotIfc.Ifc2x3
{
	using Obtevia;
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using static ImportIO;
    using static ImportDeepComparison;

    /// <summary>
    /// A sub-context also passes an is test against this class, so methods here that must not match
    /// a sub-context check ClassId as well.
    /// </summary>
    public class IfcGeometricRepresentationContext : IfcRepresentationContext //ENTITY SUPERTYPE OF(ONEOF(IFCGEOMETRICREPRESENTATIONSUBCONTEXT))
	{
		/// <summary>
		/// A plain integer, not a reference: ReferencedIfcIds leaves it out and AddCopyTo passes it
		/// through unchanged.
		/// </summary>
		public readonly Entry<int> CoordinateSpaceDimension;
		/// <summary>
		/// Like the dimension, a plain value that is hashed and compared directly rather than
		/// through the database.
		/// </summary>
		public readonly Entry<double> Precision;
		/// <summary>
		/// Parsed with the select-aware reader and written with SelectToIfcString, unlike
		/// TrueNorth, which uses the plain IfcId forms.
		/// </summary>
		public readonly Entry<IfcId> WorldCoordinateSystem; // IfcAxis2Placement
		public readonly Entry<IfcId> TrueNorth; // IfcDirection

		/// <summary>
		/// The sub-context class overrides this again; SameContent and DeepEquals compare it to
		/// tell the two apart.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcGeometricRepresentationContext; } 

		/// <summary>
		/// Computes the content hash from the six fields, chains to the protected constructor and
		/// then registers the entity, so an object built this way is in the database as soon as it
		/// exists.
		/// </summary>
		public IfcGeometricRepresentationContext(IfcDatabase database, IfcId id,
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6)
			: this(database, id,
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				ComputeContentHash(
					contextIdentifier_1,
					contextType_2,
					coordinateSpaceDimension_3,
					precision_4,
					worldCoordinateSystem_5,
					trueNorth_6))
		{
			// Runs after the chained constructor has set every field, so registration sees a
			// complete entity.
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without registering. Spawn uses it for the detached probe and for its new
		/// item, and the sub-context class reaches it with its own ten-field hash.
		/// </summary>
		protected IfcGeometricRepresentationContext(IfcDatabase database, IfcId id,
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6,
			uint contentHash)
			: base(database, id, 
				contextIdentifier_1,
				contextType_2, 
				contentHash)
		{
			CoordinateSpaceDimension = coordinateSpaceDimension_3;
			Precision = precision_4;
			WorldCoordinateSystem = worldCoordinateSystem_5;
			TrueNorth = trueNorth_6;
		}

		/// <summary>
		/// Returns an existing entity with the same content or creates one. For example, if
		/// entities 7 and 12 match, entity 7 comes back; if none match and the highest id is 40, a
		/// new entity gets id 41.
		/// </summary>
		public static IfcGeometricRepresentationContext Spawn(
			IfcDatabase db, 
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6)
		{
			uint contentHash = ComputeContentHash(
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6);

			// The probe has no database and a null id and is never registered; it only carries the
			// fields and hash for the lookup.
			var existing = db.ExistingIfcId(new IfcGeometricRepresentationContext(null, IfcId.Null,
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				contentHash));

			if (existing != null)
			{
				// Taking the smallest matching id keeps the choice stable when several entities
				// share the same content.
				return (IfcGeometricRepresentationContext)db.GetObject(new IfcId(
					existing.Select(x => x.Id).Min()));
			}
			else
			{
				// The next id is one past the highest in use. The protected constructor does not
				// register, hence the explicit AddToDatabase.
				var item = new IfcGeometricRepresentationContext(db, new IfcId(db.MaxIfcId() + 1),
					contextIdentifier_1,
					contextType_2,
					coordinateSpaceDimension_3,
					precision_4,
					worldCoordinateSystem_5,
					trueNorth_6,
					contentHash);
				item.AddToDatabase();
				return item;
			}
		}

		/// <summary>
		/// Reads the six positional fields of one import record in order, and a missing trailing
		/// field is read as "$". A field that fails to parse is logged, marks the result not ok and
		/// is replaced by a null entry. So an object is always built and registered through the
		/// public constructor, even when ok is false.
		/// </summary>
		public static(bool, IfcBase) TryGeometricRepresentationContextFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string s;
			bool ok = true;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ContextIdentifier_1))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				ContextIdentifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ContextType_2))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				ContextType_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<int> CoordinateSpaceDimension_3))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " +
					s);
				ok = false;
				CoordinateSpaceDimension_3 = new Entry<int>(DataEntry.Null, 0);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> Precision_4))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " +
					s);
				ok = false;
				Precision_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			s = 4 < data.Count ? data[4] : "$";
			// The fifth field goes through the select reader, which is given the database, unlike
			// the other fields.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> WorldCoordinateSystem_5))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " +
					s);
				ok = false;
				WorldCoordinateSystem_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> TrueNorth_6))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				TrueNorth_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (ok, new IfcGeometricRepresentationContext(database, id, ContextIdentifier_1, ContextType_2, CoordinateSpaceDimension_3, Precision_4, WorldCoordinateSystem_5, TrueNorth_6));
		}

		/// <summary>
		/// Writes the fields in the same order the parser reads them, so the positions in a written
		/// record match those read back.
		/// </summary>
		public override string ToString()
		{
			return
				ImportIO.ToIfcString(IfcId) + "= IFCGEOMETRICREPRESENTATIONCONTEXT(" +
				ContextIdentifier.SelectToIfcString(Database) + "," +
				ContextType.SelectToIfcString(Database) + "," +
				CoordinateSpaceDimension.ToIfcString() + "," +
				Precision.ToIfcString() + "," +
				WorldCoordinateSystem.SelectToIfcString(Database) + "," +
				TrueNorth.ToIfcString() + ");";
		}
		
		/// <summary>
		/// Yields the base references first, then each of the two own references only when it is
		/// set and holds a non-null id; dimension and precision are never references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			if (WorldCoordinateSystem.Data == DataEntry.Value)
			{
				var ex = WorldCoordinateSystem.Value;
				if (!ex.IsNull)
					yield return WorldCoordinateSystem.Value;
			}
			if (TrueNorth.Data == DataEntry.Value)
			{
				var ex = TrueNorth.Value;
				if (!ex.IsNull)
					yield return TrueNorth.Value;
			}
		}

		/// <summary>
		/// Maps this entity's id and every reference field through map and builds the copy in other
		/// with the public constructor, which registers it there; dimension and precision pass
		/// through as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var IdC = IfcId.IfcIdCopy(map);
			var ContextIdentifierC = ContextIdentifier.IfcIdCopy(map);
			var ContextTypeC = ContextType.IfcIdCopy(map);
			var WorldCoordinateSystemC = WorldCoordinateSystem.IfcIdCopy(map);
			var TrueNorthC = TrueNorth.IfcIdCopy(map);
			new IfcGeometricRepresentationContext(other, IdC, ContextIdentifierC, ContextTypeC, CoordinateSpaceDimension, Precision, WorldCoordinateSystemC, TrueNorthC);
		}

		/// <summary>
		/// Here the two notions of sameness are the same.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test rejects a sub-context, which passes the is test but carries another
			// class id, so a context and a sub-context with equal shared fields never count as the
			// same.
			if (item is IfcGeometricRepresentationContext i &&
				IfcClassId.IfcGeometricRepresentationContext == i.ClassId() &&
				ContextIdentifier == i.ContextIdentifier &&
				ContextType == i.ContextType &&
				CoordinateSpaceDimension == i.CoordinateSpaceDimension &&
				Precision == i.Precision &&
				WorldCoordinateSystem == i.WorldCoordinateSystem &&
				TrueNorth == i.TrueNorth)
				return true;
			return false;
		}

		/// <summary>
		/// Adds the six entries to one CRC32 in declaration order and returns its Inverse; changing
		/// the order or the set of fields changes the hash of every such entity. It runs before
		/// construction so the result can go to the base constructor.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6)
		{
			Crc32 crc32 = new Crc32();
			crc32.Add(contextIdentifier_1);
			crc32.Add(contextType_2);
			crc32.Add(coordinateSpaceDimension_3);
			crc32.Add(precision_4);
			crc32.Add(worldCoordinateSystem_5);
			crc32.Add(trueNorth_6);
			return crc32.Inverse;
		}

		/// <summary>
		/// Empty: this entity is never an add-on to another.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Unlike the content hash, the reference fields go in through AddDeepHash with the
		/// database and add-on map, while dimension and precision go in as values. The add-on list
		/// kept under this id is hashed last, or null when the map or the entry is missing.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			crc32.AddDeepHash(Database, ContextIdentifier, addOns);
			crc32.AddDeepHash(Database, ContextType, addOns);
			crc32.Add(CoordinateSpaceDimension);
			crc32.Add(Precision);
			crc32.AddDeepHash(Database, WorldCoordinateSystem, addOns);
			crc32.AddDeepHash(Database, TrueNorth, addOns);
			var addon = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			crc32.Add(Database.DeepHashExpressSet(addon, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks the same fields in the same order as DeepHash and returns false at the first
		/// difference. References are compared across the two databases and the add-on lists last;
		/// keep this in step with DeepHash when adding a field.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcGeometricRepresentationContext i))
				return false;
			if (IfcClassId.IfcGeometricRepresentationContext != i.ClassId())
				return false;
			if (!Database.DeepEquals(ContextIdentifier, thisAddOns, i.Database, i.ContextIdentifier, itemAddOns))
				return false;
			if (!Database.DeepEquals(ContextType, thisAddOns, i.Database, i.ContextType, itemAddOns))
				return false;
			if (CoordinateSpaceDimension != i.CoordinateSpaceDimension)
				return false;
			if (Precision != i.Precision)
				return false;
			if (!Database.DeepEquals(WorldCoordinateSystem, thisAddOns, i.Database, i.WorldCoordinateSystem, itemAddOns))
				return false;
			if (!Database.DeepEquals(TrueNorth, thisAddOns, i.Database, i.TrueNorth, itemAddOns))
				return false;
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemList) ? itemList : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, i.Database, itemAddOn, itemAddOns, true);
		}
		
		#region inverse rel - Model.IfcGeometricRepresentationContext

		/// <summary>
		///  Embeds  the subcontexts  that this  context is  composed of.  This explicit  inverse attribute
		///  is derived from the inverse relation HasContext of IfcGeometricRepresentationSubContext; This
		/// relationship is  an assembly  (contained dependent)  relationship; the  deletion of  the
		/// IfcGeometricRepresentationContext also deletes the IfcGeometricRepresentationSubContexts that
		/// references this context.
		/// </summary>
		public IEnumerable<IfcGeometricRepresentationSubContext> HasSubContexts
		{
			// Each read queries all sub-contexts in the database and keeps those whose
			// ParentContext is set to this entity's id. The filter runs when the result is
			// enumerated, and nothing is cached.
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcGeometricRepresentationSubContext)
					.Select(x => (IfcGeometricRepresentationSubContext)x)
					.Where(x => x.ParentContext.Data == DataEntry.Value &&
					x.ParentContext.Value == IfcId);
			}
		}
		#endregion
	}
}
