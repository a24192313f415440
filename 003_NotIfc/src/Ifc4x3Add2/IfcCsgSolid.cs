using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

	/// <summary>
	/// <para>
	/// An IfcCsgSolid is a Boolean combination of two operands, which could be bounded primitive geometries (Boolean expression or leaf node), other Boolean combinations (Boolean expression or result node) or Half space solids. Primitive geometry includes a cuboid shape construction (blocks), a right circular cylinder, sphere and cone as well as the extrusion of a two dimensional area (generalization of the cylinder). The latter provides for a modeled volume as represented by the nested Boolean expressions, earlier being managed by attribute FirstOperand and SecondOperand. An IfcCsgSolid defines a volume manifold solid (A-SolidCategory) or a manifold solid with voids (A-SolidCategory).
	/// </para>
	/// <para>
	/// NOTE   In terms of IfcCsgSolid a Boolean difference of a cone from another cone is for example expressed with one IfcBooleanResult. The instance IfcBooleanResult uses the IfcCsgPrimitive3D/IfcRightCircularCone for FirstOperand and the IfcCsgPrimitive3D/IfcRightCircularCone for SecondOperand. The boolean operator BooleanIfcBooleanOperatorAttribute is set to the .DIFFERENCE. enumerator.
	/// </para>
	/// </summary>
	public sealed class IfcCsgSolid : IfcSolidModel {

		/// <summary>
		/// Holds the root of the Boolean tree as a reference to another record, and is the only
		/// content of this record, so it alone drives the content hash, equality and the copy
		/// logic.
		/// </summary>
		public readonly Entry<IfcId> TreeRootExpression;

		public override IfcClassId ClassId() => IfcClassId.IfcCsgSolid;

		/// <summary>
		/// <para>
		/// When used for a single value type list defined entries for SELECT constructs are handled by their fundamental type.
		/// </para>
		/// </summary>
		public IfcCsgSolid(IfcDatabase database, IfcId id, Entry<IfcId> treeRootExpression_1)
			: this(database, id, treeRootExpression_1, ComputeContentHash(treeRootExpression_1))
			{
			// The public constructor always registers the instance. The private constructor does
			// not, which lets Spawn build a detached probe with a null database to look up equal
			// records.
			AddToDatabase();
		}

		// Delegate for setting data after hash has been computed
		private IfcCsgSolid(IfcDatabase database, IfcId id, Entry<IfcId> treeRootExpression_1, uint contentHash) : base(database, id, contentHash) {
			TreeRootExpression = treeRootExpression_1;
		}

		/// <summary>
		/// <para>
		/// Spawn an instance with the provided data into the provided <paramref name="db"/> but reusing <see cref="IfcId"/> in case there already exist an equal instance.
		/// When used for a single value type list defined entries for SELECT constructs are handled uniformly by their fundamental type.
		/// </para>
		/// </summary>
		public static IfcCsgSolid Spawn(IfcDatabase db, Entry<IfcId> treeRootExpression_1) {
			// The hash is computed once and passed to both the probe and the new instance, so the
			// lookup key and the stored hash always agree.
			uint contentHash = ComputeContentHash(treeRootExpression_1);
			var e = db.ExistingIfcId(new IfcCsgSolid(null, IfcId.Null, treeRootExpression_1, contentHash));
			// When several equal records exist, the one with the smallest id is returned, so
			// repeated spawns of the same content resolve to one stable record.
			if (e != null) return (IfcCsgSolid)db.GetObject(new IfcId(Enumerable.Min(Enumerable.Select(e, x => x.Id))));
			// A new id is one past the current maximum. For example, if the store's highest id is
			// 41, the new record gets 42.
			var s = new IfcCsgSolid(db, new IfcId(db.MaxIfcId() + 1), treeRootExpression_1, contentHash);
			s.AddToDatabase();
			return s;
		}

		public static (bool, IfcBase) TryCsgSolidFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string dataString;
			bool r = true;
			// A missing argument is read as "$", the exchange-file null, so a short argument list
			// still yields a record.
			dataString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> treeRootExpression_1)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCsgSolid "+id.ToIfcString()+" : Cannot parse Entry<SELECT (IfcId)> from "+dataString);
				// On a parse failure the field becomes a null entry and the record is still built
				// and registered; only the returned flag and the error message show the failure.
				treeRootExpression_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			return (r, new IfcCsgSolid(database, id, treeRootExpression_1));
		}

		public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCCSGSOLID({TreeRootExpression.SelectToIfcString(Database)});";

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Null or unset entries are not yielded, so callers only see real references.
			if (TreeRootExpression.Data == DataEntry.Value && !TreeRootExpression.Value.IsNull) yield return TreeRootExpression.Value;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var dstId = this.IfcId.IfcIdCopy(map);
			// The source id and the referenced id are both translated through the map, so
			// referenced records must already have map entries when this runs.
			var dstTreeRootExpression_1 = TreeRootExpression.IfcIdCopy(map);
			new IfcCsgSolid(other, dstId, dstTreeRootExpression_1);
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) {
			if (item is IfcCsgSolid t) return 
				TreeRootExpression == t.TreeRootExpression;
			return false;
			}

		private static uint ComputeContentHash(Entry<IfcId> treeRootExpression_1) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, treeRootExpression_1);
			return crc.Inverse;
			}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, TreeRootExpression, addOns);
			var thisAddOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ido) ? ido : null;
			// The add-on set is folded in as one hash, so two records with the same tree but
			// different add-ons hash differently.
			crc.Add(Database.DeepHashExpressSet(thisAddOnList, addOns, true));
			return crc.Inverse;
			}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcCsgSolid t)) return false;
			// The tree root is compared by content across the two stores, not by id, because ids
			// differ between stores.
			if (!ImportDeepComparison.DeepEquals(Database, TreeRootExpression, thisAddOns, t.Database, t.TreeRootExpression, itemAddOns)) return false;
			List<IfcId> idos;
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out idos) ? idos : null;
			List<IfcId> ids;
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out ids) ? ids : null;
			return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, t.Database, itemAddOnList, itemAddOns, true);
			}
		}
	}
