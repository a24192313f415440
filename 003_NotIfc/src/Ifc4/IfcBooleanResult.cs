/*
 * Models a boolean operation on two referenced operands inside an IfcDatabase, stored as an
 * operator entry and two id entries. Instances come from three paths: parsing a parameter list,
 * Spawn, which reuses an identical stored object, and copying into another database by AddCopyTo
 * or SpawnDeepCopyTo. A CRC32 content hash is computed once from the three entries and drives
 * duplicate lookup through ExistingIfcId. DeepHash and DeepEquals instead follow operand
 * references and add-on lists, so objects held in different databases can be matched.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcBooleanResult : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcCsgSelect
	{
		/// <summary>
		/// SameContent and DeepEquals compare against this value, so a subclass that reports a
		/// different id is never treated as equal to a plain instance.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcBooleanResult; }

		public readonly Entry<IfcBooleanOperator> Operator;
		public readonly Entry<IfcId> FirstOperand;
		public readonly Entry<IfcId> SecondOperand;

		/// <summary>
		/// Public entry point that computes the hash itself and registers the new object in
		/// database. The protected overload below skips registration, and Spawn and the duplicate
		/// probes rely on that.
		/// </summary>
		public IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
			: this(database, id, operator_1, firstOperand_2, secondOperand_3, ComputeContentHash(operator_1, firstOperand_2, secondOperand_3))
		{ AddToDatabase(); }

		protected IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash)
			: base(database, id, contentHash)
		{
			Operator = operator_1;
			FirstOperand = firstOperand_2;
			SecondOperand = secondOperand_3;
		}

		/// <summary>
		/// Returns an existing equal object when one exists. A probe built with no database and
		/// IfcId.Null is passed to ExistingIfcId, and if any ids come back the smallest is
		/// returned, so matches #12 and #7 give #7. Otherwise the new object gets MaxIfcId()+1, so
		/// 40 becomes 41.
		/// </summary>
		public static IfcBooleanResult Spawn(IfcDatabase db, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
		{
			uint contentHash = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
			IEnumerable<IfcId> existsAlready = db.ExistingIfcId(new IfcBooleanResult(null, IfcId.Null, operator_1, firstOperand_2, secondOperand_3, contentHash));
			if (existsAlready != null) return (IfcBooleanResult)db.GetObject(new IfcId(existsAlready.Select((IfcId x) => x.Id).Min()));

			var newInstance = new IfcBooleanResult(db, new IfcId(db.MaxIfcId() + 1), operator_1, firstOperand_2, secondOperand_3, contentHash);
			newInstance.AddToDatabase();
			return newInstance;
		}


		/// <summary>
		/// Each parameter is read by position, and a missing one is treated as the string "$". A
		/// parameter that fails to parse is logged, replaced by a Null entry, and clears success.
		/// The object is still built and registered through the public constructor, so the caller
		/// always gets an instance and must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryBooleanResultFromIfcString(IfcDatabase database, IfcId id, QGuid qGuid, List<string> data)
		{
			// (Operator,FirstOperand,SecondOperand)
			bool success = true;
			string p; // PARAMETER

			p = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcBooleanOperator> operator_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBooleanOperator> from " + p);
				operator_1 = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
			}
			p = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TrySelectFromIfcString(p, database, out Entry<IfcId> firstOperand_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + p);
				firstOperand_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(p, database, out Entry<IfcId> secondOperand_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + p);
				secondOperand_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, new IfcBooleanResult(database, id, operator_1, firstOperand_2, secondOperand_3));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= " + "IFCBOOLEANRESULT" + "(" +
				ImportIO.ToIfcString(Operator) + "," +
				ImportIO.SelectToIfcString(FirstOperand, Database) + "," +
				ImportIO.SelectToIfcString(SecondOperand, Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only set, non-null operand ids count as references; Operator holds an enumeration
			// value, not an id.
			if (FirstOperand.Data == DataEntry.Value && !FirstOperand.Value.IsNull)
				yield return FirstOperand.Value;
			if (SecondOperand.Data == DataEntry.Value && !SecondOperand.Value.IsNull)
				yield return SecondOperand.Value;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this object's own, is translated through map, and the public
			// constructor registers the copy in other. Operator carries no id and is reused
			// unchanged.
			IfcId id = this.IfcId.IfcIdCopy(map);
			var firstOperand_temp = FirstOperand.IfcIdCopy(map);
			var secondOperand_temp = SecondOperand.IfcIdCopy(map);
			var newInstance = new IfcBooleanResult(other, id, Operator, firstOperand_temp, secondOperand_temp);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object that is already mapped is skipped, so a shared operand is not copied
			// twice.
			if (!map.ContainsKey(this.IfcId))
			{
				// Operands are spawned first so that the hash and probe below use their ids in
				// target rather than the source ids.
				var firstOperand = FirstOperand.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var secondOperand = SecondOperand.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(Operator, firstOperand, secondOperand);
				IEnumerable<IfcId> existsAlready = target.ExistingIfcId(new IfcBooleanResult(null, IfcId.Null, Operator, firstOperand, secondOperand, contentHash));
				// Candidates with the same content hash are tried in ascending id order, and the
				// first one that is deeply equal, add-ons included, is reused. In that case no
				// add-ons are spawned.
				if (existsAlready != null)
					foreach (var i in existsAlready.OrderBy(x => x.Id))
						if (DeepEquals(thisAddOns, (((IfcBooleanResult)target.GetObject(i))), targetAddOns, false))
						{ map.Add(this.IfcId, i); return; }

				var newInstance = new IfcBooleanResult(target, new IfcId(target.MaxIfcId() + 1), Operator, firstOperand, secondOperand, contentHash);
				newInstance.AddToDatabase();
				map.Add(this.IfcId, newInstance.IfcId);

				// Add-ons are spawned only after the new object is mapped, and each one is hooked
				// to the new id.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds) && addOnIds != null)
					foreach (var addOn in addOnIds.Select((id) => Database.GetObject(id)).Where((x) => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
			}
		}

		/// <summary>
		/// This type reports no hosts in AddOnTo, so there is nothing to attach here.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{ }

		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			// A shallow check: operand entries are compared as stored ids, unlike DeepEquals,
			// which follows them into their databases.
			if (item == null
				|| !(item is IfcBooleanResult _item)
				|| IfcClassId.IfcBooleanResult != _item.ClassId()
				|| Operator != _item.Operator
				|| FirstOperand != _item.FirstOperand
				|| SecondOperand != _item.SecondOperand
				)
				return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
		{
			var crc32 = new Crc32();
			// Operator
			crc32.Add((byte)operator_1.Data);
			if (operator_1.Data == DataEntry.Value)
				crc32.Add((byte)operator_1.Value);
			// FirstOperand
			ImportIO.Add(crc32, firstOperand_2);
			// SecondOperand
			ImportIO.Add(crc32, secondOperand_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			// Operator
			crc32.Add((byte)Operator.Data);
			if (Operator.Data == DataEntry.Value)
				crc32.Add((byte)Operator.Value);
			// FirstOperand
			ImportDeepComparison.AddDeepHash(crc32, Database, FirstOperand, addOns);
			// SecondOperand
			ImportDeepComparison.AddDeepHash(crc32, Database, SecondOperand, addOns);

			// A missing add-on map or entry gives null, which is still passed through
			// DeepHashExpressSet, so the add-on set always contributes to the hash.
			List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> _thisAddOns)) ? _thisAddOns : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null
				|| !(item is IfcBooleanResult _item)
				|| IfcClassId.IfcBooleanResult != _item.ClassId()
				|| Operator != _item.Operator
				|| !ImportDeepComparison.DeepEquals(Database, FirstOperand, thisAddOns, _item.Database, _item.FirstOperand, itemAddOns)
				|| !ImportDeepComparison.DeepEquals(Database, SecondOperand, thisAddOns, _item.Database, _item.SecondOperand, itemAddOns)
				)
				return false;

			// Each object's add-on list is looked up in its own map, because the two objects may
			// live in different databases with different ids.
			List<IfcId> _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> __thisAddOns)) ? __thisAddOns : null;
			List<IfcId> _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out List<IfcId> __itemAddOns)) ? __itemAddOns : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOns, thisAddOns, _item.Database, _itemAddOns, itemAddOns, true);
		}
	}
}
