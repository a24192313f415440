/*
 * Holds an extruded area solid, which has no GlobalId, so its identity is its content: Spawn
 * reuses an existing entity with the same four attributes instead of adding a duplicate. The
 * public constructor hashes the attributes and registers the entity, while the protected one only
 * assigns fields, which lets Spawn build an unregistered probe for the lookup. Parsing, writing,
 * copying, reference listing and the hash and equality methods all walk SweptArea, Position,
 * ExtrudedDirection and Depth in that order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// IFC4 ADD2 TC1,IfcExtrudedAreaSolid,https://standards.buildingsmart.org/MVD/RELEASE/IFC4_ADD2_TC1/RV1_2/HTML/schema/ifcgeometricmodelresource/lexical/ifcextrudedareasolid.htm
	public class IfcExtrudedAreaSolid : IfcSweptAreaSolid
	{
		public readonly Entry<IfcId> ExtrudedDirection; // mandatory, reference to IfcDirection
		public readonly Entry<double> Depth;            // mandatory, positive distance the SweptArea is extruded along the ExtrudedDirection

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcExtrudedAreaSolid;
		}

		// constructor for IfcExtrudedAreaSolid from scratch
		public IfcExtrudedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
			: this(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4))
		{
			AddToDatabase();
		}
		
		// constructor for IfcExtrudedAreaSolid from scratch
		protected IfcExtrudedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, uint contentHash)
			: base(database, id, sweptArea_1, position_2, contentHash)
		{
			ExtrudedDirection = extrudedDirection_3;
			Depth = depth_4;
		}

		// spawn an IfcExtrudedAreaSolid from scratch from the given parameter values
		public static IfcExtrudedAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
		{
			uint hash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4);
			IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcExtrudedAreaSolid(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, hash));
			if (matches != null)
			{
				// return the one with the minimum id.
				return (IfcExtrudedAreaSolid)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
			}
			IfcExtrudedAreaSolid res = new IfcExtrudedAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, hash);
			res.AddToDatabase();
			return res;
		}

		// find, parse and convert an IfcExtrudedAreaSolid form a List of strings
		public static (bool, IfcBase) TryExtrudedAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool ok = true;

			string text;

			text = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> sweptArea_1Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				sweptArea_1Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> position_2Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				position_2Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> axis_3Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				axis_3Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<double> depth_3Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				depth_3Tmp = new Entry<double>(DataEntry.Null, 0.0);
			}

			return (ok, new IfcExtrudedAreaSolid(database, id, sweptArea_1Tmp, position_2Tmp, axis_3Tmp, depth_3Tmp));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEXTRUDEDAREASOLID(" +
				ImportIO.ToIfcString(SweptArea) + "," +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(ExtrudedDirection) + "," +
				ImportIO.ToIfcString(Depth) +
			");";
		}

		/// <summary>
		/// ExtrudedDirection is reported only when it is set and its id is not null; Depth is a
		/// number and contributes nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId x in base.ReferencedIfcIds())
				yield return x;

			if (ExtrudedDirection.Data == DataEntry.Value)
			{
				IfcId extrudedDirection_3 = ExtrudedDirection.Value;
				if (!extrudedDirection_3.IsNull)
					yield return ExtrudedDirection.Value;
			}

			yield break;
		}

		/// <summary>
		/// Depth is passed on as is because it holds no id; the public constructor adds the copy to
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId thisId = IfcId.IfcIdCopy(map);
			Entry<IfcId> sweptArea_1Tmp = SweptArea.IfcIdCopy(map);
			Entry<IfcId> position_2Tmp = Position.IfcIdCopy(map);
			Entry<IfcId> axis_3Tmp = ExtrudedDirection.IfcIdCopy(map);

			//create the copy
			new IfcExtrudedAreaSolid(other, thisId, sweptArea_1Tmp, position_2Tmp, axis_3Tmp, Depth);
		}

		/// <summary>
		/// With no GlobalId or owner history, data equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;

			if (!(item is IfcExtrudedAreaSolid x))
				return false;

			// The type test also accepts derived classes, so this check rejects any item whose
			// ClassId is not exactly IfcExtrudedAreaSolid.
			if (IfcClassId.IfcExtrudedAreaSolid != x.ClassId())
				return false;
			if (SweptArea != x.SweptArea)
				return false;
			if (Position != x.Position)
				return false;
			if (ExtrudedDirection != x.ExtrudedDirection)
				return false;
			if (Depth != x.Depth)
				return false;

			return true;
		}

		/// <summary>
		/// Hashes all four attributes, because here the content is the whole identity used by the
		/// lookup in Spawn.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> sweptArea_1Tmp, Entry<IfcId> position_2Tmp, Entry<IfcId> axis_3Tmp, Entry<double> depth_3Tmp)
		{
			Crc32 crc = new Obtevia.Crc32();

			ImportIO.Add(crc, sweptArea_1Tmp);
			ImportIO.Add(crc, position_2Tmp);
			ImportIO.Add(crc, axis_3Tmp);
			ImportIO.Add(crc, depth_3Tmp);

			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// References are hashed structurally through AddDeepHash and Depth by its plain value; the
		/// add-on list stored under this id, null if absent, is then folded in via
		/// DeepHashExpressSet.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();

			crc.AddDeepHash(Database, SweptArea, addOns);
			crc.AddDeepHash(Database, Position, addOns);
			crc.AddDeepHash(Database, ExtrudedDirection, addOns);
			ImportIO.Add(crc, Depth);

			List<IfcId> childAryAux;
			childAryAux = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aux)) ? aux : null;
			crc.Add(Database.DeepHashExpressSet(childAryAux, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcExtrudedAreaSolid x))
				return false;

			// As in SameContent, derived types are rejected before any field is compared.
			if (IfcClassId.IfcExtrudedAreaSolid != x.ClassId())
				return false;

			if (!Database.DeepEquals(SweptArea, thisAddOns, x.Database, x.SweptArea, itemAddOns))
				return false;
			if (!Database.DeepEquals(Position, thisAddOns, x.Database, x.Position, itemAddOns))
				return false;
			if (!Database.DeepEquals(ExtrudedDirection, thisAddOns, x.Database, x.ExtrudedDirection, itemAddOns))
				return false;
			if (Depth != x.Depth)
				return false;

			List<IfcId> childAry, xChildAry;
			childAry = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisChildAry)) ? thisChildAry : null;
			xChildAry = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemChildAry)) ? itemChildAry : null;
			if (!Database.DeepEqualsExpressSet(childAry, thisAddOns, x.Database, xChildAry, itemAddOns, true))
				return false;

			return true;
		}
	}
}
