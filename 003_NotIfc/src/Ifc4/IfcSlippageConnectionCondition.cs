/*
 * Holds a structural connection condition made of a name reference and three double slippage
 * values, and moves it between text, databases and comparisons. The public constructor, Spawn and
 * the text parser all register instances, while the private constructor builds unregistered probes
 * for matching. Spawn and SpawnDeepCopyTo both hash the content and ask the database for existing
 * matches, reusing one of those before creating an instance with the next id. Having no GlobalId,
 * the class treats SameData as SameContent.
 */
using System;
using System.Collections.Generic;
using NotIfc;
using Obtevia;
using Messages = Obtevia.Messages;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A list of three length values that factors the possibility of slippage in the for X, Y, Z direction in global coordinates that may be defined for possible connection types (whether it be structural curve member, surface member or structural boundary condition or terminal).
    /// </summary>
    public sealed class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
    {
        /// <summary>
        /// The distance that is is allowed to slip in the global X direction.
        /// </summary>
        public readonly Entry<double> SlippageX;
        /// <summary>
        /// The distance that is is allowed to slip in the global Y direction.
        /// </summary>
        public readonly Entry<double> SlippageY;
        /// <summary>
        /// The distance that is is allowed to slip in the global Z direction.
        /// </summary>
        public readonly Entry<double> SlippageZ;

        public override IfcClassId ClassId() => IfcClassId.IfcSlippageConnectionCondition;

        /// <summary>
        /// Creates an IfcSlippageConnectionCondition instance and adds it to the database.
        /// </summary>
        public IfcSlippageConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4) : this(database, id, name_1, slippageX_2, slippageY_3, slippageZ_4, ComputeContentHash(name_1, slippageX_2, slippageY_3, slippageZ_4))
        {
            // Registers the instance right after the private constructor stores the fields, so
            // every instance built through this overload is in database.
            AddToDatabase();
        }

        /// <summary>
        /// Never registers the instance. Spawn and SpawnDeepCopyTo call it with a null database to
        /// build a probe, and again with the real database and the hash they already computed.
        /// </summary>
        IfcSlippageConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4, uint contentHash) : base(database, id, name_1, contentHash) {
            SlippageX = slippageX_2;
            SlippageY = slippageY_3;
            SlippageZ = slippageZ_4;
        }

        /// <summary>
        /// This function either returns an existing instance with the same data or an newly created instance added to the database.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="name_1"></param>
        /// <param name="slippageX_2"></param>
        /// <param name="slippageY_3"></param>
        /// <param name="slippageZ_4"></param>
        /// <returns></returns>
        public static IfcSlippageConnectionCondition Spawn(
            IfcDatabase db,
            Entry<IfcId> name_1,
            Entry<double> slippageX_2,
            Entry<double> slippageY_3,
            Entry<double> slippageZ_4) {
            var contentHash = ComputeContentHash(name_1, slippageX_2, slippageY_3, slippageZ_4);
            // The probe is built with a null database and IfcId.Null, so it is never registered.
            var test = db.ExistingIfcId(new IfcSlippageConnectionCondition(null, IfcId.Null, name_1, slippageX_2, slippageY_3, slippageZ_4, contentHash));
            if (test != null)
            {
                // When candidates come back, the one with the smallest id is returned without a
                // deeper comparison; ids 12 and 7, for example, give 7. The cast yields null if
                // that id holds another type.
                return db.GetObject(new IfcId(test.Min(x => x.Id))) as IfcSlippageConnectionCondition;
            }
            // Otherwise the new id is one above MaxIfcId. AddToDatabase is called explicitly
            // because the private constructor does not register.
            var newItem = new IfcSlippageConnectionCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, slippageX_2, slippageY_3, slippageZ_4, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }
        /// <summary>
        /// With no guid to skip, Name sits at data[0], followed by SlippageX, SlippageY and
        /// SlippageZ, and missing indexes are read as "$". A failed value logs an error, falls back
        /// to a null entry holding 0 and clears the flag. The instance is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TrySlippageConnectionConditionFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid Guid,
            List<string> data) {
			string arg;
			var notComplete = true;
			arg = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Name_1))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				Name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<double> SlippageX_2))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + arg);
				SlippageX_2 = new Entry<double>(DataEntry.Null, 0d);
			}
			arg = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<double> SlippageY_3))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + arg);
				SlippageY_3 = new Entry<double>(DataEntry.Null, 0d);
			}
			arg = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<double> SlippageZ_4))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + arg);
				SlippageZ_4 = new Entry<double>(DataEntry.Null, 0d);
			}
            // The flag stays true only when all four attributes parsed.
            return (notComplete, new IfcSlippageConnectionCondition(
                database,
                id,
                Name_1,
                SlippageX_2,
                SlippageY_3,
                SlippageZ_4));
		}

        /// <summary>
        /// Name is the only select-typed attribute, so it alone is written with the Database. The
        /// doubles go through the plain overload in X, Y, Z order.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSLIPPAGECONNECTIONCONDITION(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.ToIfcString(SlippageX) + "," +
                ImportIO.ToIfcString(SlippageY) + "," +
                ImportIO.ToIfcString(SlippageZ) + ");";


        /// <summary>
        /// Nothing is added to the base list, since the three slippage values are not references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        /// <summary>
        /// Only the id and Name are translated through map, and the doubles are copied as they are.
        /// The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcSlippageConnectionCondition(
                other,
                id,
                name_1,
                SlippageX,
                SlippageY,
                SlippageZ);
        }





        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped instances are skipped, so a condition shared by several objects is
            // copied once.
            if (!map.ContainsKey(IfcId))
            {
                // To resolve wanted id's.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // The hash uses the target id for Name, spawned just above, so it lines up with
                // instances already in target.
                var contentHash = ComputeContentHash(name_1, SlippageX, SlippageY, SlippageZ);

                // Partial build for comparison.
                var check = new IfcSlippageConnectionCondition(null, IfcId.Null,
                    name_1,
                    SlippageX,
                    SlippageY,
                    SlippageZ,
                    contentHash);

				// Test if there is an already existing similar instance.
				var test = target.ExistingIfcId(check);
				if (test != null)
				{
					// Candidates are tried by ascending id, and the first deeply equal one is
					// reused. Unlike Spawn, a hash match alone is not enough here.
					foreach (var item in test.OrderBy(x => x.Id))
					{
						var o = target.GetObject(item) as IfcSlippageConnectionCondition;
						if(DeepEquals(thisAddOns, o, targetAddOns, false))
						{
							map.Add(IfcId, item);
							return;
						}
					}
				}

                // Create if not.
                var copy = new IfcSlippageConnectionCondition(
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                        name_1,
                        SlippageX,
                        SlippageY,
                        SlippageZ,
                    contentHash);
                // The copy is registered and mapped before its add-ons are spawned onto
                // copy.IfcId.
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that the source Database cannot resolve are dropped before
                        // spawning.
                        var itemAddOns = addOns.Select(id => Database.GetObject(id)).Where(x => x != null);
                        foreach (var addOn in itemAddOns)
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// AddOnTo is empty, and this override does nothing when called.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Tests the same four fields that ComputeContentHash covers. A field added to one needs
        /// adding to the other, or hashes and equality disagree.
        /// </summary>
        public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSlippageConnectionCondition t
			&& Name == t.Name
			&& SlippageX == t.SlippageX
			&& SlippageY == t.SlippageY
			&& SlippageZ == t.SlippageZ)
			return true;

			return false;
		}
		/// <summary>
		/// Adds the four entries in declaration order. Because a CRC depends on byte order,
		/// swapping values between axes changes the hash: X=1 with Y=2 differs from X=2 with Y=1.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4)
		{
			var crc = new Crc32();
			crc.Add(name_1);
			crc.Add(slippageX_2);
			crc.Add(slippageY_3);
			crc.Add(slippageZ_4);
			return crc.Inverse;
		}


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Name is hashed through the object it points to and the slippage values directly. This
        /// instance's add-on list, when addOns has one, is added as a set; otherwise a null list is
        /// hashed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.Add(SlippageX);
            h.Add(SlippageY);
            h.Add(SlippageZ);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            h.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return h.Inverse;
        }
        /// <summary>
        /// Returns false for null or another type. Name is compared deeply across both databases,
        /// the doubles by Entry inequality, and the add-on lists last, as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (item is IfcSlippageConnectionCondition typed)
            {
                if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                {
                    return false;
                }
                if (SlippageX != typed.SlippageX)
                {
                    return false;
                }
                if (SlippageY != typed.SlippageY)
                {
                    return false;
                }
                if (SlippageZ != typed.SlippageZ)
                {
                    return false;
                }
                var thisThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
                var otherThisAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var otherList) ? otherList : null;
                return Database.DeepEqualsExpressSet(thisThisAddOns, thisAddOns, typed.Database, otherThisAddOns, itemAddOns, true);
            }
            return false;
        }
    }
}
