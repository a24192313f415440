/*
 * Defines the text literal, a geometric representation item made of a literal reference, a
 * placement reference and a text path enumeration value. Spawn reuses an existing object with
 * identical content and creates a new one with the next free id only when none exists. Literal and
 * Placement are references that are followed when collecting references, copying, hashing deeply
 * and comparing deeply. Path is a plain enumeration value that is hashed as bytes and compared
 * directly. Text literals have no add-on relation in either direction.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// SUBTYPE OF IfcGeometricRepresentationItem;
	///    Literal : IfcPresentableText;
	///    Placement : IfcAxisplacement;
	///    Path : IfcTextPath;
	///END-ENTITY;(* TEXT alignment parallel with X axis of Placement , bullets on the left of first letter of text*)
	/// </summary>
	public class IfcTextLiteral : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Reference to the text content. The export writes it through the select helper.
		/// </summary>
		public readonly Entry<IfcId> Literal;
		public readonly Entry<IfcId> Placement;
		/// <summary>
		/// An enumeration value rather than a reference, so it is never remapped or resolved
		/// through the database.
		/// </summary>
		public readonly Entry<IfcTextPath> Path;

		public override IfcClassId ClassId() => IfcClassId.IfcTextLiteral;
		#region Constructors

		/// <summary>
		/// All three attributes feed the content hash before the object registers itself through
		/// AddToDatabase.
		/// </summary>
		public IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
			: this(database, id, literal_1, placement_2, path_3, ComputeContentHash(literal_1, placement_2, path_3))
		{
			AddToDatabase();
		}
		protected IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, uint contentHash) : base(database, id, contentHash)
		{
			Literal = literal_1;
			Placement = placement_2;
			Path = path_3;
		}
		public static IfcTextLiteral Spawn(IfcDatabase db, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
		{
			uint contentHash = ComputeContentHash(literal_1, placement_2, path_3);
			// This content lookup uses an unregistered probe with no database. The lowest matching
			// id is returned, and otherwise a new object takes MaxIfcId() + 1 and is registered
			// explicitly.
			IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcTextLiteral(null, IfcId.Null, literal_1, placement_2, path_3, contentHash));
			if (ids != null)
				return (IfcTextLiteral)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
			IfcTextLiteral IfcTextLiteral = new IfcTextLiteral(db, new IfcId(db.MaxIfcId() + 1), literal_1, placement_2, path_3, contentHash);
			IfcTextLiteral.AddToDatabase();
			return IfcTextLiteral;
		}

		#endregion Constructors
		#region Import

		public static (bool Parsed, IfcBase value) TryTextLiteralFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool Parsed = true;
			string str = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> literal_1;
			if (!ImportIO.TryFromIfcString(str, out literal_1))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				literal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> placement_2;
			// Placement is parsed as a select and needs the database to resolve it, unlike
			// Literal.
			if (!ImportIO.TrySelectFromIfcString(str, database, out placement_2))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				placement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcTextPath> path_3;
			if (!ImportIO.TryFromIfcString(str, out path_3))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTextPath> from " + str);
				// A failed Path parse becomes a Null entry whose value is IfcTextPath.NULL.
				path_3 = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
			}
			return (Parsed, new IfcTextLiteral(database, id, literal_1, placement_2, path_3));
		}

		#endregion Import
		#region Export

		public override string ToString() => $"{IfcId.ToIfcString()}= IFCTEXTLITERAL({ImportIO.SelectToIfcString(Literal, Database)},{ImportIO.SelectToIfcString(Placement, Database)},{ImportIO.ToIfcString(Path)});";
		#endregion Export
		#region Properties
		/// <summary>
		/// Only Literal and Placement are reported, and only when they hold a value that is not
		/// IfcId.Null. Path holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Literal.Data == DataEntry.Value)
			{
				IfcId _ifcId = Literal.Value;
				if (!_ifcId.IsNull)
				yield return Literal.Value;
			}
			if (Placement.Data == DataEntry.Value)
			{
				IfcId _ifcId = Placement.Value;
				if (!_ifcId.IsNull)
				yield return Placement.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId new_ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> new_literal_1 = Literal.IfcIdCopy(map);
			Entry<IfcId> new_placement_2 = Placement.IfcIdCopy(map);
			// Path is passed on unchanged because it contains no id to translate.
			new IfcTextLiteral(other, new_ifcId, new_literal_1, new_placement_2, Path);
		}

		#endregion Properties
		#region Compare
		/// <summary>
		/// Determines if this instance and another specified Class object have the same local ID, GlobalId and content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same GlobalId and local ID and content ; otherwise, false.</returns>
		public override bool SameData(IIfcBase item) => this.SameContent(item);

		/// <summary>
		/// Determines if this instance and another specified Class object have the same content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same content ; otherwise, false.</returns>
		public override bool SameContent(IIfcBase item)
		{
			// The ClassId check keeps derived classes that report another ClassId from matching.
			if (item is IfcTextLiteral entity)
				if (IfcClassId.IfcTextLiteral == entity.ClassId())
					if (Literal == entity.Literal)
						if (Placement == entity.Placement)
							return Path == entity.Path;
			return false;
		}
		#endregion Compare
		#region Internals
		private static uint ComputeContentHash(Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
		{
			Crc32 contentHash = new Crc32();
			contentHash.Add(literal_1);
			contentHash.Add(placement_2);
			// The entry state byte is always hashed, and the value byte only for DataEntry.Value.
			// A Null Path therefore hashes as its state alone and does not depend on its
			// placeholder value.
			contentHash.Add((byte)path_3.Data);
			if (path_3.Data == DataEntry.Value)
				contentHash.Add((byte)path_3.Value);
			return contentHash.Inverse;
		}
		/// <summary>
		/// A text literal never attaches itself as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 DSC = new Crc32();
			DSC.AddDeepHash(Database, Literal, addOns);
			DSC.AddDeepHash(Database, Placement, addOns);
			// Path is hashed the same way as in ComputeContentHash: state byte first, then the
			// value byte only when a value is present.
			DSC.Add((byte)Path.Data);
			if (Path.Data == DataEntry.Value)
				DSC.Add((byte)Path.Value);
			List<IfcId> thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			DSC.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
			return DSC.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTextLiteral itemObject)) return false;
			if (IfcClassId.IfcTextLiteral != itemObject.ClassId()) return false;
			if (!Database.DeepEquals(Literal, thisAddOns, itemObject.Database, itemObject.Literal, itemAddOns)) return false;
			if (!Database.DeepEquals(Placement, thisAddOns, itemObject.Database, itemObject.Placement, itemAddOns)) return false;
			// Path has no references, so it is compared directly without resolving anything
			// through either database.
			if (Path != itemObject.Path) return false;
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemObject.IfcId, out List<IfcId> _value2) ? _value2 : null;
			// The last check compares the add-on sets recorded under each object's own IfcId in
			// their respective databases.
			if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, itemObject.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}


		#endregion
	}
}
