/*
 * Extends the geometric representation context with a parent link, a target scale, a target view
 * and a user-defined view, for ten fields in all. It follows the base's lifecycle: the public
 * constructor registers, Spawn reuses an entity with equal content, and the parser builds one from
 * an import record. Its own ten-field CRC32 hash is passed through the base's protected
 * constructor, so the base's six-field hash is never computed for it. A sub-context names its
 * parent through ParentContext, the value the parent's HasSubContexts searches for.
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
    /// Sealed, so an is test against this class matches only this exact type; that is why
    /// SameContent and DeepEquals here need no ClassId test.
    /// </summary>
    public sealed class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext //SUBTYPE OF (IfcGeometricRepresentationContext);
	{
		/// <summary>
		/// Reference to the parent context. The parent's HasSubContexts matches on this value, so a
		/// sub-context whose entry is not set is found under no parent.
		/// </summary>
		public readonly Entry<IfcId> ParentContext;
		public readonly Entry<double> TargetScale;
		/// <summary>
		/// An enum entry, not a reference; ComputeContentHash and DeepHash add it as bytes, not as
		/// a whole entry.
		/// </summary>
		public readonly Entry<IfcGeometricProjectionEnum> TargetView;
		/// <summary>
		/// Treated as a reference: written with SelectToIfcString, listed by ReferencedIfcIds and
		/// remapped in AddCopyTo.
		/// </summary>
		public readonly Entry<IfcId> UserDefinedTargetView; // IfcLabel

		public override IfcClassId ClassId() { return IfcClassId.IfcGeometricRepresentationSubContext; } 

		/// <summary>
		/// Hashes all ten fields, chains to the private constructor and then registers the entity.
		/// </summary>
		public IfcGeometricRepresentationSubContext(IfcDatabase database, IfcId id,
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6,
			Entry<IfcId> parentContext_7,
			Entry<double> targetScale_8,
			Entry<IfcGeometricProjectionEnum> targetView_9,
			Entry<IfcId> userDefinedTargetView_10)
			: this(database, id,
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				parentContext_7,
				targetScale_8,
				targetView_9,
				userDefinedTargetView_10,
				ComputeContentHash(
					contextIdentifier_1,
					contextType_2,
					coordinateSpaceDimension_3,
					precision_4,
					worldCoordinateSystem_5,
					trueNorth_6,
					parentContext_7,
					targetScale_8,
					targetView_9,
					userDefinedTargetView_10))
		{
			// Registers only after both constructor levels have set all ten fields.
			AddToDatabase();
		}

		/// <summary>
		/// Private because the class is sealed. It hands the six shared fields and the ten-field
		/// hash to the base, then sets the four own fields, without registering.
		/// </summary>
		private IfcGeometricRepresentationSubContext(IfcDatabase database, IfcId id,
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6,
			Entry<IfcId> parentContext_7,
			Entry<double> targetScale_8,
			Entry<IfcGeometricProjectionEnum> targetView_9,
			Entry<IfcId> userDefinedTargetView_10,
			uint contentHash)
			: base(database, id,
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				contentHash)
		{
			ParentContext = parentContext_7;
			TargetScale = targetScale_8;
			TargetView = targetView_9;
			UserDefinedTargetView = userDefinedTargetView_10;
		}

		/// <summary>
		/// Same reuse-or-create rule as the base Spawn, but the probe and its hash cover all ten
		/// fields, so the lookup also sees differences in the sub-context fields.
		/// </summary>
		public static IfcGeometricRepresentationSubContext Spawn(
			IfcDatabase db,
			Entry<IfcId> contextIdentifier_1,
			Entry<IfcId> contextType_2,
			Entry<int> coordinateSpaceDimension_3,
			Entry<double> precision_4,
			Entry<IfcId> worldCoordinateSystem_5,
			Entry<IfcId> trueNorth_6,
			Entry<IfcId> parentContext_7,
			Entry<double> targetScale_8,
			Entry<IfcGeometricProjectionEnum> targetView_9,
			Entry<IfcId> userDefinedTargetView_10)
		{
			uint contentHash = ComputeContentHash(
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				parentContext_7,
				targetScale_8,
				targetView_9,
				userDefinedTargetView_10);

			// Detached probe with a null database and a null id; it is never registered.
			var existing = db.ExistingIfcId(new IfcGeometricRepresentationSubContext(null, IfcId.Null,
				contextIdentifier_1,
				contextType_2,
				coordinateSpaceDimension_3,
				precision_4,
				worldCoordinateSystem_5,
				trueNorth_6,
				parentContext_7,
				targetScale_8,
				targetView_9,
				userDefinedTargetView_10,
				contentHash));

			if (existing != null)
			{
				// The smallest matching id is returned, as in the base Spawn.
				return (IfcGeometricRepresentationSubContext)db.GetObject(new IfcId(
					existing.Select(x => x.Id).Min()));
			}
			else
			{
				// The new id is one past the highest in use; the private constructor does not
				// register, hence the explicit AddToDatabase.
				var item = new IfcGeometricRepresentationSubContext(db, new IfcId(db.MaxIfcId() + 1),
					contextIdentifier_1,
					contextType_2,
					coordinateSpaceDimension_3,
					precision_4,
					worldCoordinateSystem_5,
					trueNorth_6,
					parentContext_7,
					targetScale_8,
					targetView_9,
					userDefinedTargetView_10,
					contentHash);
				item.AddToDatabase();
				return item;
			}
		}

		/// <summary>
		/// Reads the ten positional fields in order with the base parser's rules: "$" stands for a
		/// missing field, and a field that fails is logged, sets ok false and becomes a null entry.
		/// The entity is still built and registered either way.
		/// </summary>
		public static(bool, IfcBase) TryGeometricRepresentationSubContextFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string s;
			bool ok = true;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ContextIdentifier_1))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				ContextIdentifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ContextType_2))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				ContextType_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<int> CoordinateSpaceDimension_3))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " +
					s);
				ok = false;
				CoordinateSpaceDimension_3 = new Entry<int>(DataEntry.Null, 0);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> Precision_4))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " +
					s);
				ok = false;
				Precision_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			s = 4 < data.Count ? data[4] : "$";
			// As in the base parser, only this field uses the select reader with the database.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> WorldCoordinateSystem_5))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " +
					s);
				ok = false;
				WorldCoordinateSystem_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> TrueNorth_6))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				TrueNorth_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ParentContext_7))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				ParentContext_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> TargetScale_8))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " +
					s);
				ok = false;
				TargetScale_8 = new Entry<double>(DataEntry.Null, 0d);
			}

			s = 8 < data.Count ? data[8] : "$";
			// The target view falls back to a null entry holding the enum's NULL member.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcGeometricProjectionEnum> TargetView_9))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcGeometricProjectionEnum> from " +
					s);
				ok = false;
				TargetView_9 = new Entry<IfcGeometricProjectionEnum>(DataEntry.Null, IfcGeometricProjectionEnum.NULL);
			}

			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> UserDefinedTargetView_10))
			{
				Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationSubContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " +
					s);
				ok = false;
				UserDefinedTargetView_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (ok, new IfcGeometricRepresentationSubContext(database, id, ContextIdentifier_1, ContextType_2, CoordinateSpaceDimension_3, Precision_4, WorldCoordinateSystem_5, TrueNorth_6, ParentContext_7, TargetScale_8, TargetView_9, UserDefinedTargetView_10));
		}

		/// <summary>
		/// Writes the six shared fields in base order, then the four own fields, matching the
		/// parser's positions.
		/// </summary>
		public override string ToString()
		{
			return
				ImportIO.ToIfcString(IfcId) + "= IFCGEOMETRICREPRESENTATIONSUBCONTEXT(" +
				ContextIdentifier.SelectToIfcString(Database) + "," +
				ContextType.SelectToIfcString(Database) + "," +
				CoordinateSpaceDimension.ToIfcString() + "," +
				Precision.ToIfcString() + "," +
				WorldCoordinateSystem.SelectToIfcString(Database) + "," +
				TrueNorth.ToIfcString() + "," +
				ParentContext.ToIfcString() + "," +
				TargetScale.ToIfcString() + "," +
				TargetView.ToIfcString() + "," +
				UserDefinedTargetView.SelectToIfcString(Database) + ");";
		}

		/// <summary>
		/// Adds the parent link and the user-defined view to the references the base yields; target
		/// scale and target view are values.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			if (ParentContext.Data == DataEntry.Value)
			{
				var ex = ParentContext.Value;
				if (!ex.IsNull)
					yield return ParentContext.Value;
			}
			if (UserDefinedTargetView.Data == DataEntry.Value)
			{
				var ex = UserDefinedTargetView.Value;
				if (!ex.IsNull)
					yield return UserDefinedTargetView.Value;
			}
		}

		/// <summary>
		/// Remaps the id and all six reference fields through map and copies scale, view, dimension
		/// and precision unchanged; the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var IdC = IfcId.IfcIdCopy(map);
			var ContextIdentifierC = ContextIdentifier.IfcIdCopy(map);
			var ContextTypeC = ContextType.IfcIdCopy(map);
			var WorldCoordinateSystemC = WorldCoordinateSystem.IfcIdCopy(map);
			var TrueNorthC = TrueNorth.IfcIdCopy(map);
			var ParentContextC = ParentContext.IfcIdCopy(map);
			var UserDefinedTargetViewC = UserDefinedTargetView.IfcIdCopy(map);
			new IfcGeometricRepresentationSubContext(other, IdC, ContextIdentifierC, ContextTypeC, CoordinateSpaceDimension, Precision, WorldCoordinateSystemC, TrueNorthC, ParentContextC, TargetScale, TargetView, UserDefinedTargetViewC);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// A plain context fails the is test, so it never matches a sub-context here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcGeometricRepresentationSubContext i &&
				ContextIdentifier == i.ContextIdentifier &&
				ContextType == i.ContextType &&
				CoordinateSpaceDimension == i.CoordinateSpaceDimension &&
				Precision == i.Precision &&
				WorldCoordinateSystem == i.WorldCoordinateSystem &&
				TrueNorth == i.TrueNorth &&
				ParentContext == i.ParentContext &&
				TargetScale == i.TargetScale &&
				TargetView == i.TargetView &&
				UserDefinedTargetView == i.UserDefinedTargetView)
				return true;
			return false;
		}

		/// <summary>
		/// Hashes the ten fields in declaration order, with the target view added as its Data byte
		/// and, only when set, its value byte. An unset view adds one byte and a set view adds two,
		/// so unset views hash alike whatever enum member they hold.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
		{
			Crc32 crc32 = new Crc32();
			crc32.Add(contextIdentifier_1);
			crc32.Add(contextType_2);
			crc32.Add(coordinateSpaceDimension_3);
			crc32.Add(precision_4);
			crc32.Add(worldCoordinateSystem_5);
			crc32.Add(trueNorth_6);
			crc32.Add(parentContext_7);
			crc32.Add(targetScale_8);
			crc32.Add((byte)targetView_9.Data);
			if (targetView_9.Data == DataEntry.Value)
				crc32.Add((byte)targetView_9.Value);
			crc32.Add(userDefinedTargetView_10);
			return crc32.Inverse;
		}

		/// <summary>
		/// Empty: a sub-context is never an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Follows the content hash's field order, but all six reference fields go through
		/// AddDeepHash, and the target view uses the same Data-then-value bytes. The add-on list
		/// under this id is hashed last.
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
			crc32.AddDeepHash(Database, ParentContext, addOns);
			crc32.Add(TargetScale);
			crc32.Add((byte)TargetView.Data);
			if (TargetView.Data == DataEntry.Value)
				crc32.Add((byte)TargetView.Value);
			crc32.AddDeepHash(Database, UserDefinedTargetView, addOns);
			var addon = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			crc32.Add(Database.DeepHashExpressSet(addon, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks fields in DeepHash order and stops at the first difference. References are
		/// compared across the two databases, scale and view as values, and the add-on lists last;
		/// keep it in step with DeepHash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcGeometricRepresentationSubContext i))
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
			if (!Database.DeepEquals(ParentContext, thisAddOns, i.Database, i.ParentContext, itemAddOns))
				return false;
			if (TargetScale != i.TargetScale)
				return false;
			if (TargetView != i.TargetView)
				return false;
			if (!Database.DeepEquals(UserDefinedTargetView, thisAddOns, i.Database, i.UserDefinedTargetView, itemAddOns))
				return false;
			// A missing map or missing entry gives a null add-on list on that side, which goes to
			// DeepEqualsExpressSet as is.
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemList) ? itemList : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, i.Database, itemAddOn, itemAddOns, true);
		}

	}
}
