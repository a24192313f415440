using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static NotIfc.ImportIO;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>Class that has a <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered.EndSweptArea" />.</summary>
	/// <remarks>IFCEXTRUDEDAREASOLIDTAPERED(<see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.SweptArea" />,<see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Position" />,<see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.ExtrudedDirection" />,<see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Depth" />,<see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered.EndSweptArea" />);</remarks>
	public sealed class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
	{
		/// <summary>End swept area.</summary>
		/// <remarks>Type DataEntry of explicit attribute EndSweptArea of class IfcExtrudedAreaSolidTapered</remarks>
		public readonly Entry<IfcId> EndSweptArea;
		/// <inheritdoc />
		/// <remarks>Returns IfcClassId.IfcExtrudedAreaSolidTapered</remarks>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcExtrudedAreaSolidTapered;
		}
		/// <summary>Creates <see cref="T:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered" /> IFC object.</summary>
		/// <param name="database">IfcDatabase to which to add this object.</param>
		/// <param name="id">Id of IfcExtrudedAreaSolidTapered object.</param>
		/// <param name="sweptArea_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.SweptArea" />.</param>
		/// <param name="position_2">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Position" />.</param>
		/// <param name="extrudedDirection_3">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.ExtrudedDirection" />.</param>
		/// <param name="depth_4">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Depth" />.</param>
		/// <param name="endSweptArea_5">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered.EndSweptArea" />.</param>
		public IfcExtrudedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5)
			: this(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5))
		{
			// The constructor chain sets the base attributes and then EndSweptArea before this
			// runs. Registering any earlier would expose an entity whose hash and fields are not
			// all in place.
			AddToDatabase();
		}
		/// <summary>
		/// Used by the public constructor, by Spawn and by the lookup probe. It never registers the
		/// entity, so the caller decides whether it joins a database.
		/// </summary>
		private IfcExtrudedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5, uint contentHash)
			: base(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash)
		{
			EndSweptArea = endSweptArea_5;
		}
		/// <summary>Returns the instance of the <see cref="T:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered" /> that is equal (by class, attribute values and referenced IfcIds) to proposedObject, and otherwise create a new such instance.</summary>
		/// <param name="db">IfcDatabase to which to add this object.</param>
		/// <param name="sweptArea_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.SweptArea" />.</param>
		/// <param name="position_2">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Position" />.</param>
		/// <param name="extrudedDirection_3">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.ExtrudedDirection" />.</param>
		/// <param name="depth_4">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Depth" />.</param>
		/// <param name="endSweptArea_5">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered.EndSweptArea" />.</param>
		public static IfcExtrudedAreaSolidTapered Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5)
		{
			// Hash and lookup use the same attribute values as SameContent, so two entities with
			// equal content always get the same hash. The hash only narrows the search; equality
			// is decided by the database.
			uint num = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5);
			// This probe has no database and a null id, and goes through the private constructor,
			// which never calls AddToDatabase. It exists only to be compared against stored
			// entities and is then dropped.
			IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcExtrudedAreaSolidTapered(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, num));
			if (enumerable != null)
			{
				// If several stored entities match, the one with the lowest id is returned, so
				// repeated calls with the same values give the same instance.
				return (IfcExtrudedAreaSolidTapered)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			// A new id is one past the current maximum. If ids 1..40 exist, the new entity gets
			// 41. The private constructor reuses the hash already computed above instead of
			// hashing again.
			IfcExtrudedAreaSolidTapered ifcExtrudedAreaSolidTapered = new IfcExtrudedAreaSolidTapered(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, num);
			// Registration happens only here, after every field is set, so the database never sees
			// a half-built entity.
			ifcExtrudedAreaSolidTapered.AddToDatabase();
			return ifcExtrudedAreaSolidTapered;
		}
		/// <summary>Tries to parse string list and return IfcExtrudedAreaSolidTapered.</summary>
		/// <param name="database">IfcDatabase to add this IfcExtrudedAreaSolidTapered to.</param>
		/// <param name="id"> Id of this IfcExtrudedAreaSolidTapered.</param>
		/// <param name="c"> Guid of this IfcExtrudedAreaSolidTapered.</param>
		/// <param name="data">Data to parse IfcExtrudedAreaSolidTapered from, must be size 5 or larger, so if parsing fails some values haven't been assigned yet.</param>
		public static ValueTuple<bool, IfcBase> TryExtrudedAreaSolidTaperedFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// A missing position in the list is read as "$", the unset marker. A short attribute
			// list therefore still parses, with each absent attribute left null.
			string text = ((data.Count > 0) ? data[0] : "$");
			bool result = true;
			// On failure the error is logged and the attribute is set to a null entry, and parsing
			// goes on. All five attributes are tried even after an earlier one fails.
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> entry))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((1 < data.Count) ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> entry2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				entry2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> entry3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			// Depth is the only value attribute here. On failure it falls back to a null entry
			// holding 0.0, and that 0.0 is not a real depth.
			if (!ImportIO.TryFromIfcString(text, out Entry<double> entry4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				entry4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			text = ((4 < data.Count) ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> entry5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				entry5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The entity is always built and added to the database, even when result is false.
			// Callers must check the flag to find entities built from text that failed to parse.
			return new ValueTuple<bool, IfcBase>(item1: result, new IfcExtrudedAreaSolidTapered(database, id, entry, entry2, entry3, entry4, entry5));
		}
		/// <inheritdoc />
		/// <remarks>string of form EntityName(attributes);</remarks>
		public override string ToString()
		{
			// The attribute order must match the order the parser reads: SweptArea, Position,
			// ExtrudedDirection, Depth, EndSweptArea. Otherwise a written entity will not read
			// back the same.
			return ImportIO.ToIfcString(IfcId) + "= IFCEXTRUDEDAREASOLIDTAPERED(" + ImportIO.ToIfcString(SweptArea) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(ExtrudedDirection) + "," + ImportIO.ToIfcString(Depth) + "," + ImportIO.ToIfcString(EndSweptArea) + ");";
		}
		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Ids from the inherited attributes come first, then EndSweptArea. Null or unset
			// references are never yielded.
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (EndSweptArea.Data == DataEntry.Value)
			{
				IfcId value = EndSweptArea.Value;
				if (!value.IsNull)
				{
					yield return EndSweptArea.Value;
				}
			}
		}
		/// <inheritdoc />
		/// <remarks> Create a copy of this IfcExtrudedAreaSolidTapered in the given database.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including this entity's own id, is translated through map. The copy
			// therefore points at the counterparts in the other database.
			IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> sweptArea_ = SweptArea.IfcIdCopy(map);
			Entry<IfcId> position_ = Position.IfcIdCopy(map);
			Entry<IfcId> extrudedDirection_ = ExtrudedDirection.IfcIdCopy(map);
			// Depth holds no reference, so it is copied unchanged.
			Entry<double> depth_ = Depth;
			Entry<IfcId> endSweptArea_ = EndSweptArea.IfcIdCopy(map);
			// The public constructor registers the new object in other, so it has no further use
			// here.
			new IfcExtrudedAreaSolidTapered(other, ifcId, sweptArea_, position_, extrudedDirection_, depth_, endSweptArea_);
		}
		/// <inheritdoc />
		/// <remarks> Passes on to SameContent(item).</remarks>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <inheritdoc />
		/// <remarks>Tests on Class and attribute values.</remarks>
		public override bool SameContent(IIfcBase item)
		{
			// No class-id check is needed because this class is sealed, so any match is exactly
			// this type.
			if (item != null && item is IfcExtrudedAreaSolidTapered ifcExtrudedAreaSolidTapered && SweptArea == ifcExtrudedAreaSolidTapered.SweptArea && Position == ifcExtrudedAreaSolidTapered.Position && ExtrudedDirection == ifcExtrudedAreaSolidTapered.ExtrudedDirection && Depth == ifcExtrudedAreaSolidTapered.Depth)
			{
				return EndSweptArea == ifcExtrudedAreaSolidTapered.EndSweptArea;
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, sweptArea_1);
			ImportIO.Add(crc, position_2);
			ImportIO.Add(crc, extrudedDirection_3);
			ImportIO.Add(crc, depth_4);
			ImportIO.Add(crc, endSweptArea_5);
			// Attributes are added in declaration order, so reordering these calls changes every
			// stored hash.
			return crc.Inverse;
		}
		/// <inheritdoc />
		/// <remarks>No Add-ons, return empty container.</remarks>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			// Each reference is hashed by the structure it points to rather than by its id. Equal
			// geometry stored under different ids in two databases then hashes the same.
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, SweptArea, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Position, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ExtrudedDirection, addOns);
			// Depth is a plain value and is hashed directly.
			ImportIO.Add(crc, Depth);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, EndSweptArea, addOns);
			List<IfcId> value;
			// The add-ons recorded for this entity, if any, are folded in too. A missing
			// dictionary or key counts as having no add-ons.
			List<IfcId> addOns2 = ((addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
			return crc.Inverse;
		}
		/// <inheritdoc />
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// The checks follow the same attribute order as DeepHash and stop at the first
			// difference.
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcExtrudedAreaSolidTapered ifcExtrudedAreaSolidTapered))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SweptArea, thisAddOns, (IfcDataStorage)ifcExtrudedAreaSolidTapered.Database, ifcExtrudedAreaSolidTapered.SweptArea, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)ifcExtrudedAreaSolidTapered.Database, ifcExtrudedAreaSolidTapered.Position, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ExtrudedDirection, thisAddOns, (IfcDataStorage)ifcExtrudedAreaSolidTapered.Database, ifcExtrudedAreaSolidTapered.ExtrudedDirection, itemAddOns))
			{
				return false;
			}
			if (Depth != ifcExtrudedAreaSolidTapered.Depth)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EndSweptArea, thisAddOns, (IfcDataStorage)ifcExtrudedAreaSolidTapered.Database, ifcExtrudedAreaSolidTapered.EndSweptArea, itemAddOns))
			{
				return false;
			}
			List<IfcId> value;
			// Each side's add-ons are looked up under its own id, because the two entities may
			// live in different databases with unrelated ids.
			List<IfcId> thisAddOns2 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
			List<IfcId> value2;
			List<IfcId> addOns = ((itemAddOns != null && itemAddOns.TryGetValue(ifcExtrudedAreaSolidTapered.IfcId, out value2)) ? value2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, ifcExtrudedAreaSolidTapered.Database, addOns, itemAddOns, true);
		}
	}
	/// <summary>Class that has <see cref="P:NotIfc.Ifc4x3Add2.IfcFace.Bounds" />.</summary>
	/// <remarks>IFCFACE(<see cref="P:NotIfc.Ifc4x3Add2.IfcFace.Bounds" />);</remarks>
	public class IfcFace : IfcTopologicalRepresentationItem
	{
		/// <remarks>Type DataEntry of explicit attribute Bounds of class IfcFace</remarks>
		public readonly Entry<ReadOnlyCollection<IfcId>> Bounds;
		/// <inheritdoc />
		/// <remarks>Returns IfcClassId.IfcFace</remarks>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFace;
		}
		/// <summary>Creates <see cref="T:NotIfc.Ifc4x3Add2.IfcFace" /> IFC object.</summary>
		/// <param name="database">IfcDatabase to which to add this object.</param>
		/// <param name="id">Id of IfcFace object.</param>
		/// <param name="bounds_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFace.Bounds" />.</param>
		public IfcFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1)
			: this(database, id, bounds_1, ComputeContentHash(bounds_1))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Protected so that derived classes can pass their own content hash. This constructor does
		/// not register the entity, so each public constructor must call AddToDatabase exactly
		/// once.
		/// </summary>
		protected IfcFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, uint contentHash)
			: base(database, id, contentHash)
		{
			Bounds = bounds_1;
		}
		/// <summary>Returns the instance of the <see cref="T:NotIfc.Ifc4x3Add2.IfcFace" /> that is equal (by class, attribute values and referenced IfcIds) to proposedObject, and otherwise create a new such instance.</summary>
		/// <param name="db">IfcDatabase to which to add this object.</param>
		/// <param name="bounds_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFace.Bounds" />.</param>
		public static IfcFace Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> bounds_1)
		{
			uint num = ComputeContentHash(bounds_1);
			// Probe object only; it has no database and is never registered.
			IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcFace(null, IfcId.Null, bounds_1, num));
			if (enumerable != null)
			{
				// Among several matches the lowest id wins.
				return (IfcFace)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			IfcFace ifcFace = new IfcFace(db, new IfcId(db.MaxIfcId() + 1), bounds_1, num);
			ifcFace.AddToDatabase();
			return ifcFace;
		}
		/// <summary>Tries to parse string list and return IfcFace.</summary>
		/// <param name="database">IfcDatabase to add this IfcFace to.</param>
		/// <param name="id"> Id of this IfcFace.</param>
		/// <param name="c"> Guid of this IfcFace.</param>
		/// <param name="data">Data to parse IfcFace from, must be size 1 or larger, so if parsing fails some values haven't been assigned yet.</param>
		public static ValueTuple<bool, IfcBase> TryFaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string text = ((data.Count > 0) ? data[0] : "$");
			bool result = true;
			if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> entry))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcFace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				// On failure Bounds becomes a null entry over the shared empty collection, not a
				// null list, so readers of Value do not meet null.
				entry = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The entity is created and registered even when parsing failed, and the flag reports
			// the failure.
			return new ValueTuple<bool, IfcBase>(item1: result, new IfcFace(database, id, entry));
		}
		/// <inheritdoc />
		/// <remarks>string of form EntityName(attributes);</remarks>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCFACE(" + ImportIO.ToIfcString(Bounds) + ");";
		}
		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Nothing is yielded when Bounds is unset or its list is null. Null ids inside the
			// list are filtered out.
			if (Bounds.Data != DataEntry.Value || Bounds.Value == null)
			{
				yield break;
			}
			foreach (IfcId item in Bounds.Value.Where((IfcId id) => !id.IsNull))
			{
				yield return item;
			}
		}
		/// <inheritdoc />
		/// <remarks> Create a copy of this IfcFace in the given database.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			// Each bound id in the list is remapped through map into the other database.
			Entry<ReadOnlyCollection<IfcId>> bounds_ = Bounds.IfcIdCopy(map);
			new IfcFace(other, ifcId, bounds_);
		}
		/// <inheritdoc />
		/// <remarks> Passes on to SameContent(item).</remarks>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <inheritdoc />
		/// <remarks>Tests on Class and attribute values.</remarks>
		public override bool SameContent(IIfcBase item)
		{
			// The class-id check keeps a derived-class instance from counting as equal to a plain
			// IfcFace, since IfcFace is not sealed.
			if (item != null && item is IfcFace ifcFace && IfcClassId.IfcFace == ifcFace.ClassId())
			{
				// Bounds is compared with the set helper, the same kind used for hashing in
				// ComputeContentHash, so equality and the hash stay consistent.
				return Bounds.ContentEqualsExpressSet(ifcFace.Bounds);
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1)
		{
			Crc32 crc = new Crc32();
			// Bounds is hashed with the set helper, matching the comparison in SameContent.
			crc.AddExpressSet(bounds_1);
			return crc.Inverse;
		}
		/// <inheritdoc />
		/// <remarks>No Add-ons, return empty container.</remarks>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			// Each bound is hashed by the structure it references, not by its id.
			crc.AddDeepHashExpressSet(Database, Bounds, addOns);
			List<IfcId> value;
			List<IfcId> addOns2 = ((addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
			return crc.Inverse;
		}
		/// <inheritdoc />
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFace ifcFace))
			{
				return false;
			}
			// Same exact-class rule as SameContent, so a derived-class instance never deep-equals
			// a plain IfcFace.
			if (IfcClassId.IfcFace != ifcFace.ClassId())
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(Bounds, thisAddOns, ifcFace.Database, ifcFace.Bounds, itemAddOns))
			{
				return false;
			}
			List<IfcId> value;
			List<IfcId> thisAddOns2 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
			List<IfcId> value2;
			List<IfcId> addOns = ((itemAddOns != null && itemAddOns.TryGetValue(ifcFace.IfcId, out value2)) ? value2 : null);
			// Finally the add-ons of both sides are compared, each found under its own database's
			// id.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, ifcFace.Database, addOns, itemAddOns, true);
		}
		/// <summary>Gets the IfcTextureMaps connected to this IfcFace. In IFC the relationship was implemented in a convoluted way.</summary>
		public IEnumerable<IfcTextureMap> HasTextureMaps => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcTextureMap).Select((IfcBase x) => (IfcTextureMap)x)
			where x.MappedTo.Data == DataEntry.Value && x.MappedTo.Value == IfcId
			select x;
	}
	/// <summary>Class that has <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel.FbsmFaces" />.</summary>
	/// <remarks>IFCFACEBASEDSURFACEMODEL(<see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel.FbsmFaces" />);</remarks>
	public sealed class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IIfcSurfaceOrFaceSurface, IIfcBase, IEquatable<IIfcBase>
	{
		/// <remarks>Type DataEntry of explicit attribute FbsmFaces of class IfcFaceBasedSurfaceModel</remarks>
		public readonly Entry<ReadOnlyCollection<IfcId>> FbsmFaces;
		/// <inheritdoc />
		/// <remarks>Returns IfcClassId.IfcFaceBasedSurfaceModel</remarks>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFaceBasedSurfaceModel;
		}
		/// <summary>Creates <see cref="T:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel" /> IFC object.</summary>
		/// <param name="database">IfcDatabase to which to add this object.</param>
		/// <param name="id">Id of IfcFaceBasedSurfaceModel object.</param>
		/// <param name="fbsmFaces_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel.FbsmFaces" />.</param>
		public IfcFaceBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1)
			: this(database, id, fbsmFaces_1, ComputeContentHash(fbsmFaces_1))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Never registers the entity. Spawn uses it for the lookup probe and for the final
		/// instance.
		/// </summary>
		private IfcFaceBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1, uint contentHash)
			: base(database, id, contentHash)
		{
			FbsmFaces = fbsmFaces_1;
		}
		/// <summary>Returns the instance of the <see cref="T:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel" /> that is equal (by class, attribute values and referenced IfcIds) to proposedObject, and otherwise create a new such instance.</summary>
		/// <param name="db">IfcDatabase to which to add this object.</param>
		/// <param name="fbsmFaces_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel.FbsmFaces" />.</param>
		public static IfcFaceBasedSurfaceModel Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1)
		{
			uint num = ComputeContentHash(fbsmFaces_1);
			// Probe object with no database and a null id, used only for comparison.
			IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcFaceBasedSurfaceModel(null, IfcId.Null, fbsmFaces_1, num));
			if (enumerable != null)
			{
				return (IfcFaceBasedSurfaceModel)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			// A new entity gets the id one past the current maximum.
			IfcFaceBasedSurfaceModel ifcFaceBasedSurfaceModel = new IfcFaceBasedSurfaceModel(db, new IfcId(db.MaxIfcId() + 1), fbsmFaces_1, num);
			ifcFaceBasedSurfaceModel.AddToDatabase();
			return ifcFaceBasedSurfaceModel;
		}
		/// <summary>Tries to parse string list and return IfcFaceBasedSurfaceModel.</summary>
		/// <param name="database">IfcDatabase to add this IfcFaceBasedSurfaceModel to.</param>
		/// <param name="id"> Id of this IfcFaceBasedSurfaceModel.</param>
		/// <param name="c"> Guid of this IfcFaceBasedSurfaceModel.</param>
		/// <param name="data">Data to parse IfcFaceBasedSurfaceModel from, must be size 1 or larger, so if parsing fails some values haven't been assigned yet.</param>
		public static ValueTuple<bool, IfcBase> TryFaceBasedSurfaceModelFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string text = ((data.Count > 0) ? data[0] : "$");
			bool result = true;
			if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> entry))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcFaceBasedSurfaceModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				// A failed parse leaves a null entry over the empty id collection, so Value is
				// never null.
				entry = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The entity is registered even when result is false.
			return new ValueTuple<bool, IfcBase>(item1: result, new IfcFaceBasedSurfaceModel(database, id, entry));
		}
		/// <inheritdoc />
		/// <remarks>string of form EntityName(attributes);</remarks>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCFACEBASEDSURFACEMODEL(" + ImportIO.ToIfcString(FbsmFaces) + ");";
		}
		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Unset or null lists yield nothing, and null ids in the list are skipped.
			if (FbsmFaces.Data != DataEntry.Value || FbsmFaces.Value == null)
			{
				yield break;
			}
			foreach (IfcId item in FbsmFaces.Value.Where((IfcId id) => !id.IsNull))
			{
				yield return item;
			}
		}
		/// <inheritdoc />
		/// <remarks> Create a copy of this IfcFaceBasedSurfaceModel in the given database.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<ReadOnlyCollection<IfcId>> fbsmFaces_ = FbsmFaces.IfcIdCopy(map);
			new IfcFaceBasedSurfaceModel(other, ifcId, fbsmFaces_);
		}
		/// <inheritdoc />
		/// <remarks> Passes on to SameContent(item).</remarks>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <inheritdoc />
		/// <remarks>Tests on Class and attribute values.</remarks>
		public override bool SameContent(IIfcBase item)
		{
			// No class-id check is needed because the class is sealed.
			if (item != null && item is IfcFaceBasedSurfaceModel ifcFaceBasedSurfaceModel)
			{
				return FbsmFaces.ContentEqualsExpressSet(ifcFaceBasedSurfaceModel.FbsmFaces);
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1)
		{
			Crc32 crc = new Crc32();
			crc.AddExpressSet(fbsmFaces_1);
			return crc.Inverse;
		}
		/// <inheritdoc />
		/// <remarks>No Add-ons, return empty container.</remarks>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			// Faces are hashed by their deep structure with the set helper, the same helper used
			// by DeepEquals.
			crc.AddDeepHashExpressSet(Database, FbsmFaces, addOns);
			List<IfcId> value;
			List<IfcId> addOns2 = ((addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
			return crc.Inverse;
		}
		/// <inheritdoc />
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFaceBasedSurfaceModel ifcFaceBasedSurfaceModel))
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(FbsmFaces, thisAddOns, ifcFaceBasedSurfaceModel.Database, ifcFaceBasedSurfaceModel.FbsmFaces, itemAddOns))
			{
				return false;
			}
			List<IfcId> value;
			List<IfcId> thisAddOns2 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
			List<IfcId> value2;
			List<IfcId> addOns = ((itemAddOns != null && itemAddOns.TryGetValue(ifcFaceBasedSurfaceModel.IfcId, out value2)) ? value2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, ifcFaceBasedSurfaceModel.Database, addOns, itemAddOns, true);
		}
	}
	/// <summary>Class that has <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Bound" /> and <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Orientation" />.</summary>
	/// <remarks>IFCFACEBOUND(<see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Bound" />,<see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Orientation" />);</remarks>
	public class IfcFaceBound : IfcTopologicalRepresentationItem
	{
		/// <remarks>Type DataEntry of explicit attribute Bound of class IfcFaceBound</remarks>
		public readonly Entry<IfcId> Bound;
		/// <remarks>Type DataEntry of explicit attribute Orientation of class IfcFaceBound</remarks>
		public readonly Entry<bool> Orientation;
		/// <inheritdoc />
		/// <remarks>Returns IfcClassId.IfcFaceBound</remarks>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFaceBound;
		}
		/// <summary>Creates <see cref="T:NotIfc.Ifc4x3Add2.IfcFaceBound" /> IFC object.</summary>
		/// <param name="database">IfcDatabase to which to add this object.</param>
		/// <param name="id">Id of IfcFaceBound object.</param>
		/// <param name="bound_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Bound" />.</param>
		/// <param name="orientation_2">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Orientation" />.</param>
		public IfcFaceBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2)
			: this(database, id, bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Derived classes pass in their own hash through this constructor. It does not register
		/// the entity.
		/// </summary>
		protected IfcFaceBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2, uint contentHash)
			: base(database, id, contentHash)
		{
			Bound = bound_1;
			Orientation = orientation_2;
		}
		/// <summary>Returns the instance of the <see cref="T:NotIfc.Ifc4x3Add2.IfcFaceBound" /> that is equal (by class, attribute values and referenced IfcIds) to proposedObject, and otherwise create a new such instance.</summary>
		/// <param name="db">IfcDatabase to which to add this object.</param>
		/// <param name="bound_1">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Bound" />.</param>
		/// <param name="orientation_2">Value for attribute <see cref="P:NotIfc.Ifc4x3Add2.IfcFaceBound.Orientation" />.</param>
		public static IfcFaceBound Spawn(IfcDatabase db, Entry<IfcId> bound_1, Entry<bool> orientation_2)
		{
			uint num = ComputeContentHash(bound_1, orientation_2);
			// Probe object; it is never added to the database.
			IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcFaceBound(null, IfcId.Null, bound_1, orientation_2, num));
			if (enumerable != null)
			{
				return (IfcFaceBound)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			// A new id is the current maximum plus one.
			IfcFaceBound ifcFaceBound = new IfcFaceBound(db, new IfcId(db.MaxIfcId() + 1), bound_1, orientation_2, num);
			ifcFaceBound.AddToDatabase();
			return ifcFaceBound;
		}
		/// <summary>Tries to parse string list and return IfcFaceBound.</summary>
		/// <param name="database">IfcDatabase to add this IfcFaceBound to.</param>
		/// <param name="id"> Id of this IfcFaceBound.</param>
		/// <param name="c"> Guid of this IfcFaceBound.</param>
		/// <param name="data">Data to parse IfcFaceBound from, must be size 2 or larger, so if parsing fails some values haven't been assigned yet.</param>
		public static ValueTuple<bool, IfcBase> TryFaceBoundFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string text = ((data.Count > 0) ? data[0] : "$");
			bool result = true;
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> entry))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcFaceBound " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((1 < data.Count) ? data[1] : "$");
			// Orientation falls back to a null entry holding false on failure. That false is not a
			// parsed value.
			if (!ImportIO.TryFromIfcString(text, out Entry<bool> entry2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcFaceBound " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + text);
				entry2 = new Entry<bool>(DataEntry.Null, false);
			}
			// The entity is registered even when parsing failed, and callers must check the flag.
			return new ValueTuple<bool, IfcBase>(item1: result, new IfcFaceBound(database, id, entry, entry2));
		}
		/// <inheritdoc />
		/// <remarks>string of form EntityName(attributes);</remarks>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCFACEBOUND(" + ImportIO.ToIfcString(Bound) + "," + ImportIO.ToIfcString(Orientation) + ");";
		}
		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only Bound is a reference. Orientation never contributes ids.
			if (Bound.Data != DataEntry.Value)
			{
				yield break;
			}
			IfcId value = Bound.Value;
			if (!value.IsNull)
			{
				yield return Bound.Value;
			}
		}
		/// <inheritdoc />
		/// <remarks> Create a copy of this IfcFaceBound in the given database.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> bound_ = Bound.IfcIdCopy(map);
			// Orientation holds no reference and is passed on unchanged. Only Bound is remapped.
			new IfcFaceBound(other, ifcId, bound_, Orientation);
		}
		/// <inheritdoc />
		/// <remarks> Passes on to SameContent(item).</remarks>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <inheritdoc />
		/// <remarks>Tests on Class and attribute values.</remarks>
		public override bool SameContent(IIfcBase item)
		{
			// The exact class-id check stops derived-class instances from matching a plain
			// IfcFaceBound.
			if (item != null && item is IfcFaceBound ifcFaceBound && IfcClassId.IfcFaceBound == ifcFaceBound.ClassId() && Bound == ifcFaceBound.Bound)
			{
				return Orientation == ifcFaceBound.Orientation;
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> bound_1, Entry<bool> orientation_2)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, bound_1);
			// Bound is hashed first and Orientation second. Reordering these calls changes every
			// stored hash.
			ImportIO.Add(crc, orientation_2);
			return crc.Inverse;
		}
		/// <inheritdoc />
		/// <remarks>No Add-ons, return empty container.</remarks>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Bound, addOns);
			// Orientation is a plain value and is hashed directly after the referenced Bound
			// structure.
			ImportIO.Add(crc, Orientation);
			List<IfcId> value;
			List<IfcId> addOns2 = ((addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
			return crc.Inverse;
		}
		/// <inheritdoc />
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFaceBound ifcFaceBound))
			{
				return false;
			}
			// This is the exact-class rule from SameContent, applied to deep comparison.
			if (IfcClassId.IfcFaceBound != ifcFaceBound.ClassId())
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Bound, thisAddOns, (IfcDataStorage)ifcFaceBound.Database, ifcFaceBound.Bound, itemAddOns))
			{
				return false;
			}
			if (Orientation != ifcFaceBound.Orientation)
			{
				return false;
			}
			List<IfcId> value;
			List<IfcId> thisAddOns2 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
			List<IfcId> value2;
			List<IfcId> addOns = ((itemAddOns != null && itemAddOns.TryGetValue(ifcFaceBound.IfcId, out value2)) ? value2 : null);
			// Add-on sets are compared last, each looked up under its own entity's id.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, ifcFaceBound.Database, addOns, itemAddOns, true);
		}
	}
}
