/*
 * Holds one IFC4 applied-value record inside an IfcDatabase: nine id-typed attribute entries, one
 * arithmetic-operator enum entry and a list of component ids. Records come into being in three
 * ways: parsing a positional attribute list (TryAppliedValueFromIfcString), Spawn, which first
 * looks for an existing record with the same content, and copying into another database
 * (AddCopyTo, SpawnDeepCopyTo). The CRC32 from ComputeContentHash is computed before construction
 * and lets the database narrow down candidate duplicates, which SameContent or DeepEquals then
 * confirm. ToString, SameContent, ComputeContentHash, DeepHash and DeepEquals all walk the
 * attributes in the order the constructors take them.
 */
#pragma warning disable 108, 1591

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using static Obtevia.Messages;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// The select interfaces let this record appear wherever a metric value, object reference or
    /// resource object select is accepted.
    /// </summary>
    public class IfcAppliedValue : IfcBase, IIfcMetricValueSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
    {
        /// <summary>
        /// Each attribute is an Entry: a DataEntry state plus a value. Only entries in the
        /// DataEntry.Value state with a non-null id count as references in ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> AppliedValue;
        public readonly Entry<IfcId> UnitBasis;
        public readonly Entry<IfcId> ApplicableDate;
        public readonly Entry<IfcId> FixedUntilDate;
        public readonly Entry<IfcId> Category;
        public readonly Entry<IfcId> Condition;
        /// <summary>
        /// This is the only attribute that is not an id. It is hashed as raw bytes and copied
        /// unchanged between databases.
        /// </summary>
        public readonly Entry<IfcArithmeticOperatorEnum> ArithmeticOperator;
        /// <summary>
        /// SameContent compares this collection element by element through ContentEquals.
        /// ReferencedIfcIds yields each non-null member, duplicates included.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Components;

        /// <summary>
        /// SameContent and DeepEquals compare this against their argument, so an object that casts
        /// to IfcAppliedValue but reports another class id is never treated as equal.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcAppliedValue;

        /// <summary>
        /// This public constructor computes the content hash itself and registers the record in the
        /// database right away. Parsing and AddCopyTo use it, so their results are always stored,
        /// even when some attributes failed to parse.
        /// </summary>
        public IfcAppliedValue(IfcDatabase database
            , IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<IfcId> appliedValue_3
            , Entry<IfcId> unitBasis_4
            , Entry<IfcId> applicableDate_5
            , Entry<IfcId> fixedUntilDate_6
            , Entry<IfcId> category_7
            , Entry<IfcId> condition_8
            , Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9
            , Entry<ReadOnlyCollection<IfcId>> components_10
            ) : this(database
            , id
            , name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10
            , ComputeContentHash(name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10
            )
            ) { AddToDatabase(); }

        /// <summary>
        /// This constructor only assigns fields and never registers the object. Spawn uses it for a
        /// throwaway probe (null database, IfcId.Null) and for new records that it registers
        /// explicitly afterwards. The contentHash passed in must match ComputeContentHash over the
        /// same entries, or duplicate lookup will miss.
        /// </summary>
        protected IfcAppliedValue(IfcDatabase database
            , IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<IfcId> appliedValue_3
            , Entry<IfcId> unitBasis_4
            , Entry<IfcId> applicableDate_5
            , Entry<IfcId> fixedUntilDate_6
            , Entry<IfcId> category_7
            , Entry<IfcId> condition_8
            , Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9
            , Entry<ReadOnlyCollection<IfcId>> components_10
            , uint contentHash
            ) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            AppliedValue = appliedValue_3;
            UnitBasis = unitBasis_4;
            ApplicableDate = applicableDate_5;
            FixedUntilDate = fixedUntilDate_6;
            Category = category_7;
            Condition = condition_8;
            ArithmeticOperator = arithmeticOperator_9;
            Components = components_10;
        }

        public static IfcAppliedValue Spawn(IfcDatabase db
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<IfcId> appliedValue_3
            , Entry<IfcId> unitBasis_4
            , Entry<IfcId> applicableDate_5
            , Entry<IfcId> fixedUntilDate_6
            , Entry<IfcId> category_7
            , Entry<IfcId> condition_8
            , Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9
            , Entry<ReadOnlyCollection<IfcId>> components_10)
        {
            // The hash is computed once and shared by the probe and the real object, so both carry
            // the same key.
            var uhm = ComputeContentHash(name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10);

            // The probe is never added to any database. It only gives ExistingIfcId something to
            // match by hash and content.
            var twin = db.ExistingIfcId(new IfcAppliedValue(null
            , IfcId.Null
            , name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10
            , uhm));
            // When several equal records exist, the one with the lowest id is returned. For
            // example, matches 12 and 7 yield record 7, and no new record is created.
            if (twin != null) return (IfcAppliedValue)db.GetObject(new IfcId(twin.Select(x => x.Id).Min()));

            // A new record takes the next free id: if MaxIfcId returns 41, this record becomes 42.
            var obj = new IfcAppliedValue(db
            , new IfcId(db.MaxIfcId() + 1)
            , name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10
            , uhm
            );
            // Registration happens only after the fields and id are fully set, because the
            // protected constructor does not register.
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Parses the ten positional attribute strings into entries. Positions beyond data.Count
        /// are read as "$", the STEP marker for an unset value, so a list with 3 items leaves
        /// attributes 4 to 10 unset. A failed parse is logged as an error, replaced with a Null
        /// entry and parsing continues, so every bad attribute is reported in one pass. The first
        /// tuple item is false if any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryAppliedValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool success = true;
            var s1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> name_1))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s1}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> description_2))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s2}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s3 = 2 < data.Count ? data[2] : "$";
            // AppliedValue is a select type, so it is parsed with the database-aware select parser
            // rather than the plain id parser used by the other attributes.
            if (!ImportIO.TrySelectFromIfcString(s3, database, out Entry<IfcId> appliedValue_3))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s3}");
                appliedValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> unitBasis_4))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s4}");
                unitBasis_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> applicableDate_5))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s5}");
                applicableDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> fixedUntilDate_6))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s6}");
                fixedUntilDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s7 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s7, out Entry<IfcId> category_7))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s7}");
                category_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcId> condition_8))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s8}");
                condition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var s9 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s9, out Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcArithmeticOperatorEnum> from {s9}");
                // The enum fallback uses IfcArithmeticOperatorEnum.NULL in the Null state, so the
                // hash still adds only the state byte for it.
                arithmeticOperator_9 = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Null, IfcArithmeticOperatorEnum.NULL);
            }

            var s10 = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s10, out Entry<ReadOnlyCollection<IfcId>> components_10))
            {
                success = false;
                Handle(Type.ERROR, $"IfcAppliedValue {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s10}");
                // A failed component list falls back to the shared empty collection rather than
                // null, so later enumeration of Components.Value finds an empty sequence.
                components_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success, new IfcAppliedValue(database, id, name_1
            , description_2
            , appliedValue_3
            , unitBasis_4
            , applicableDate_5
            , fixedUntilDate_6
            , category_7
            , condition_8
            , arithmeticOperator_9
            , components_10
            ));
        }

        /// <summary>
        /// Writes the record as its id string, then "= IFCAPPLIEDVALUE(", the ten attributes in
        /// constructor order separated by commas, and a closing ");".
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCAPPLIEDVALUE("
                                                                      + Name.SelectToIfcString(Database) + ","
                	                                  + Description.SelectToIfcString(Database) + ","
                	                                  + AppliedValue.SelectToIfcString(Database) + ","
                	                                  + UnitBasis.ToIfcString() + ","
                	                                  + ApplicableDate.SelectToIfcString(Database) + ","
                	                                  + FixedUntilDate.SelectToIfcString(Database) + ","
                	                                  + Category.SelectToIfcString(Database) + ","
                	                                  + Condition.SelectToIfcString(Database) + ","
                	                                  + ArithmeticOperator.ToIfcString() + ","
                	                                  + Components.ToIfcString()
                                                                      + ");";

        /// <summary>
        /// No separate notion of data equality exists for this class: it is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares attributes directly, including raw ids, so two records are equal only if they
        /// live in the same id space. Records in different databases need DeepEquals instead.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAppliedValue other && IfcClassId.IfcAppliedValue == other.ClassId())
            {
                return Name == other.Name
                	   && Description == other.Description
                	   && AppliedValue == other.AppliedValue
                	   && UnitBasis == other.UnitBasis
                	   && ApplicableDate == other.ApplicableDate
                	   && FixedUntilDate == other.FixedUntilDate
                	   && Category == other.Category
                	   && Condition == other.Condition
                	   && ArithmeticOperator == other.ArithmeticOperator
                	   && Components.ContentEquals(other.Components);
            }
            return false;
        }

        /// <summary>
        /// Feeds the entries into one CRC32 in constructor order and returns the inverted checksum.
        /// Equal content must always give equal hashes, so this order and SameContent have to
        /// change together.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<IfcId> appliedValue_3
            , Entry<IfcId> unitBasis_4
            , Entry<IfcId> applicableDate_5
            , Entry<IfcId> fixedUntilDate_6
            , Entry<IfcId> category_7
            , Entry<IfcId> condition_8
            , Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9
            , Entry<ReadOnlyCollection<IfcId>> components_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, description_2);
            ImportIO.Add(crc, appliedValue_3);
            ImportIO.Add(crc, unitBasis_4);
            ImportIO.Add(crc, applicableDate_5);
            ImportIO.Add(crc, fixedUntilDate_6);
            ImportIO.Add(crc, category_7);
            ImportIO.Add(crc, condition_8);
            // The state byte is always added; the enum byte only when a value is present. An unset
            // operator therefore adds one byte and a set one adds two, so unset and a zero-valued
            // operator cannot collide.
            crc.Add((byte)arithmeticOperator_9.Data);
            if (arithmeticOperator_9.Data == DataEntry.Value) crc.Add((byte)arithmeticOperator_9.Value);
            ImportExtensions.Add(crc, components_10);
            return crc.Inverse;
        }

        /// <summary>
        /// Lazily yields every non-null id this record points to, in attribute order.
        /// ArithmeticOperator is skipped because it holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var v = Name.Value;
                if (!v.IsNull) yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var v = Description.Value;
                if (!v.IsNull) yield return Description.Value;
            }
            if (AppliedValue.Data == DataEntry.Value)
            {
                var v = AppliedValue.Value;
                if (!v.IsNull) yield return AppliedValue.Value;
            }
            if (UnitBasis.Data == DataEntry.Value)
            {
                var v = UnitBasis.Value;
                if (!v.IsNull) yield return UnitBasis.Value;
            }
            if (ApplicableDate.Data == DataEntry.Value)
            {
                var v = ApplicableDate.Value;
                if (!v.IsNull) yield return ApplicableDate.Value;
            }
            if (FixedUntilDate.Data == DataEntry.Value)
            {
                var v = FixedUntilDate.Value;
                if (!v.IsNull) yield return FixedUntilDate.Value;
            }
            if (Category.Data == DataEntry.Value)
            {
                var v = Category.Value;
                if (!v.IsNull) yield return Category.Value;
            }
            if (Condition.Data == DataEntry.Value)
            {
                var v = Condition.Value;
                if (!v.IsNull) yield return Condition.Value;
            }
            if (Components.Data == DataEntry.Value)
            {
                if (Components.Value != null)
                {
                    foreach (var i in Components.Value.Where(id => !id.IsNull)) yield return i;
                }
            }
        }

        /// <summary>
        /// Copies this record into another database, translating its own id and every id entry
        /// through map. The map must already hold the translations IfcIdCopy needs. The public
        /// constructor registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var a = IfcId.IfcIdCopy(map);
            var b = Name.IfcIdCopy(map);
            var c = Description.IfcIdCopy(map);
            var d = AppliedValue.IfcIdCopy(map);
            var e = UnitBasis.IfcIdCopy(map);
            var f = ApplicableDate.IfcIdCopy(map);
            var g = FixedUntilDate.IfcIdCopy(map);
            var h = Category.IfcIdCopy(map);
            var i = Condition.IfcIdCopy(map);
            var k = Components.IfcIdCopy(map);
            new IfcAppliedValue(other, a, b, c, d, e, f, g, h, i, ArithmeticOperator, k);
        }

        /// <summary>
        /// Copies this record into the target database unless a deep-equal record is already there.
        /// The map check at the start stops a record from being copied twice when several records
        /// reference it.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced records are spawned first, depth-first, so their target ids are in
                // map before this record is built from them.
                var a = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var b = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var c = AppliedValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var d = UnitBasis.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var e = ApplicableDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var f = FixedUntilDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var g = Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var h = Condition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var i = Components.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash is recomputed from the translated ids, because the target id numbering
                // differs from the source.
                uint contentHash2 = ComputeContentHash(a, b, c, d, e, f, g, h, ArithmeticOperator, i);
                var twins = target.ExistingIfcId(new IfcAppliedValue(null, IfcId.Null, a, b, c, d, e, f, g, h, ArithmeticOperator, i, contentHash2));
                if (twins != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-id deep-equal twin
                    // wins. Its add-ons already deep-equal this record's, so none are copied.
                    foreach (var id in twins.OrderBy(x => x.Id))
                    {
                        var twin = (IfcAppliedValue)target.GetObject(id);
                        if (DeepEquals(thisAddOns, twin, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                // No twin matched, so a new record gets the target's next free id, in the same way
                // as in Spawn.
                var spawn = new IfcAppliedValue(target, new IfcId(target.MaxIfcId() + 1), a, b, c, d, e, f, g, h, ArithmeticOperator, i, contentHash2);
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that look up this
                // record through map find its new id.
                map.Add(IfcId, spawn.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addonIds))
                {
                    if(addonIds != null)
                    {
                        // Add-on ids that no longer resolve to an object are skipped. Each
                        // remaining add-on is attached to the new record through hookId.
                        foreach (var addOn in addonIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This record does not hook onto another record, so there is nothing to do when it is
        /// spawned as an add-on. AddOnTo agrees by listing no hooks.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Like ComputeContentHash, but each referenced entry contributes the deep hash of what it
        /// points to, via AddDeepHash, instead of its raw id. Structurally equal records in
        /// databases with different numbering therefore hash alike. The add-ons registered for this
        /// id are folded in last. When addOns is null or has no entry for this id, null is passed
        /// as this record's add-on list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, AppliedValue, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, UnitBasis, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableDate, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, FixedUntilDate, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Category, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Condition, addOns);
            crc.Add((byte)ArithmeticOperator.Data);
            if (ArithmeticOperator.Data == DataEntry.Value) crc.Add((byte)ArithmeticOperator.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, Components, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var add1) ? add1 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and stops at the first difference.
        /// Referenced entries are compared structurally across the two databases, and the operator
        /// is compared directly. Finally the add-on sets of both records are compared, each looked
        /// up under its own record's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcAppliedValue other) || IfcClassId.IfcAppliedValue != other.ClassId())
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, AppliedValue, thisAddOns, other.Database, other.AppliedValue, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, UnitBasis, thisAddOns, other.Database, other.UnitBasis, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableDate, thisAddOns, other.Database, other.ApplicableDate, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, FixedUntilDate, thisAddOns, other.Database, other.FixedUntilDate, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, other.Database, other.Category, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Condition, thisAddOns, other.Database, other.Condition, itemAddOns))
            {
                return false;
            }
            if (ArithmeticOperator != other.ArithmeticOperator)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Components, thisAddOns, other.Database, other.Components, itemAddOns))
            {
                return false;
            }
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var add1) ? add1 : null;
            var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var add2) ? add2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, other.Database, itemAddOns2, itemAddOns, true);
        }

        /// <summary>
        /// An inverse lookup that scans every IfcExternalReferenceRelationship in the database on
        /// each enumeration. It yields those whose RelatedResourceObjects is set, non-null and
        /// contains this record's id, so its cost grows with the number of such relationships.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
    } // Class
} // Namespace
