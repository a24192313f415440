/*
 * Represents an IFC tendon entity held in an IfcDatabase. It adds eight tendon attributes (an enum
 * and seven doubles) to the inherited reinforcing-element attributes, and supports creation,
 * parsing, serialization, copying into another database, and shallow and deep comparison. The
 * public constructor computes a content hash from every attribute except GlobalId and
 * OwnerHistory, hands it to the private constructor, and only then registers the instance with
 * AddToDatabase. Spawn and the string parser both create through that public constructor, so each
 * created tendon is registered. DeepHash and DeepEquals follow referenced ids through the database
 * and include the add-on sets, while SameContent and ComputeContentHash compare ids as plain
 * references.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Obtevia;

#pragma warning disable CS1591
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTendon : IfcReinforcingElement
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state (read through Data) with a Value. The parser's
        /// fallbacks build Entries with DataEntry.Null and a placeholder value, so read Data before
        /// trusting Value.
        /// </summary>
        public readonly Entry<IfcTendonTypeEnum> PredefinedType;
        /// <summary>
        /// The seven double attributes are compared, hashed and serialized directly as values. None
        /// of them refers to another entity, so no id remapping or database lookup ever touches
        /// them.
        /// </summary>
        public readonly Entry<double> NominalDiameter;
        public readonly Entry<double> CrossSectionArea;
        public readonly Entry<double> TensionForce;
        public readonly Entry<double> PreStress;
        public readonly Entry<double> FrictionCoefficient;
        public readonly Entry<double> AnchorageSlip;
        public readonly Entry<double> MinCurvatureRadius;

        public override IfcClassId ClassId() => IfcClassId.IfcTendon;

        /// <summary>
        /// Hashes only the content attributes (name_3 through minCurvatureRadius_17). Two tendons
        /// that differ only in GlobalId or OwnerHistory therefore get the same content hash. The
        /// hash is computed before chaining, because the base constructor receives it as an
        /// argument.
        /// </summary>
        public IfcTendon(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17))
        {
            // Registration runs after the chained private constructor has assigned every field, so
            // the database never holds a partly initialised tendon.
            AddToDatabase();
        }

        /// <summary>
        /// Only the public constructor in this class reaches this one. It stores the fields without
        /// registering, and the base receives the precomputed contentHash rather than computing its
        /// own.
        /// </summary>
        private IfcTendon(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
        {
            PredefinedType = predefinedType_10;
            NominalDiameter = nominalDiameter_11;
            CrossSectionArea = crossSectionArea_12;
            TensionForce = tensionForce_13;
            PreStress = preStress_14;
            FrictionCoefficient = frictionCoefficient_15;
            AnchorageSlip = anchorageSlip_16;
            MinCurvatureRadius = minCurvatureRadius_17;
        }

        /// <summary>
        /// Creates and registers a new tendon with a fresh id one above the database's current
        /// maximum. For example, if MaxIfcId() returns 41, the new id is 42.
        /// </summary>
        public static IfcTendon Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17)
        {
            // A non-null id for the GUID means another entity already uses it. Creation stops here
            // with an exception instead of registering a duplicate GUID.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcTendon.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcTendon(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17);
        }

        /// <summary>
        /// Parses the attribute strings of one IFCTENDON record. Attribute k is read from
        /// data[k-1], and index 0 is never read because the GlobalId arrives already parsed as
        /// globalId_1. The method returns the built entity together with a flag that is true only
        /// if every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryTendonFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only if every field parses. A failure clears it but parsing goes on, so
            // every bad field is reported and a tendon is still built.
            var success = true;
            string input_2;
            // A list that is too short is padded with "$", the STEP marker for an unset attribute.
            // For example, with data.Count == 10, attributes 11 to 17 (indices 10 to 16) all read
            // "$".
            input_2 = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // On a parse failure the error is reported through Messages.Handle and a Null entry
            // with IfcId.Null is used. The same pattern repeats for each id-valued attribute
            // below.
            if (!ImportIO.TryFromIfcString(input_2, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_2}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_3;
            input_3 = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(input_3, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_3}"); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_4;
            input_4 = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(input_4, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_4}"); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_5;
            input_5 = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(input_5, out objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_5}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_6;
            input_6 = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(input_6, out objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_6}"); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_7;
            input_7 = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(input_7, out representation_7)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_7}"); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_8;
            input_8 = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(input_8, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_8}"); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_9;
            input_9 = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> steelGrade_9;
            if (!ImportIO.TryFromIfcString(input_9, out steelGrade_9)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {input_9}"); steelGrade_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            string input_10;
            input_10 = 9 < data.Count ? data[9] : "$";
            Entry<IfcTendonTypeEnum> predefinedType_10;
            // The enum fallback uses IfcTendonTypeEnum.NULL as the placeholder value under
            // DataEntry.Null.
            if (!ImportIO.TryFromIfcString(input_10, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTendonTypeEnum> from {input_10}"); predefinedType_10 = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL); }
            string input_11;
            input_11 = 10 < data.Count ? data[10] : "$";
            Entry<double> nominalDiameter_11;
            // The double fallbacks use 0.0 as the placeholder. Because Data is Null, this 0.0 is
            // not a real measured diameter, area or force.
            if (!ImportIO.TryFromIfcString(input_11, out nominalDiameter_11)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_11}"); nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_12;
            input_12 = 11 < data.Count ? data[11] : "$";
            Entry<double> crossSectionArea_12;
            if (!ImportIO.TryFromIfcString(input_12, out crossSectionArea_12)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_12}"); crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_13;
            input_13 = 12 < data.Count ? data[12] : "$";
            Entry<double> tensionForce_13;
            if (!ImportIO.TryFromIfcString(input_13, out tensionForce_13)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_13}"); tensionForce_13 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_14;
            input_14 = 13 < data.Count ? data[13] : "$";
            Entry<double> preStress_14;
            if (!ImportIO.TryFromIfcString(input_14, out preStress_14)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_14}"); preStress_14 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_15;
            input_15 = 14 < data.Count ? data[14] : "$";
            Entry<double> frictionCoefficient_15;
            if (!ImportIO.TryFromIfcString(input_15, out frictionCoefficient_15)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_15}"); frictionCoefficient_15 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_16;
            input_16 = 15 < data.Count ? data[15] : "$";
            Entry<double> anchorageSlip_16;
            if (!ImportIO.TryFromIfcString(input_16, out anchorageSlip_16)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_16}"); anchorageSlip_16 = new Entry<double>(DataEntry.Null, 0.0); }
            string input_17;
            input_17 = 16 < data.Count ? data[16] : "$";
            Entry<double> minCurvatureRadius_17;
            if (!ImportIO.TryFromIfcString(input_17, out minCurvatureRadius_17)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcTendon {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {input_17}"); minCurvatureRadius_17 = new Entry<double>(DataEntry.Null, 0.0); }
            // The tendon is constructed and registered whatever the value of success, so a caller
            // that discards a failed result still leaves the entity in the database.
            return (success, new IfcTendon(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17));
        }

        /// <summary>
        /// Writes the attributes in the same order as the constructor parameters, which is also the
        /// order the parser reads them. The id-valued attributes Name, Description, ObjectType, Tag
        /// and SteelGrade go through SelectToIfcString with the Database, while the rest format
        /// their Entry alone.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + $"= IFCTENDON("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(SteelGrade, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ","
                + ImportIO.ToIfcString(NominalDiameter) + ","
                + ImportIO.ToIfcString(CrossSectionArea) + ","
                + ImportIO.ToIfcString(TensionForce) + ","
                + ImportIO.ToIfcString(PreStress) + ","
                + ImportIO.ToIfcString(FrictionCoefficient) + ","
                + ImportIO.ToIfcString(AnchorageSlip) + ","
                + ImportIO.ToIfcString(MinCurvatureRadius)
                + ");";

        /// <summary>
        /// Adds no ids beyond the base set, since every tendon-specific attribute is an enum or a
        /// double rather than a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rebuilds this tendon in other with its own id and every id-valued attribute passed
        /// through IfcIdCopy(map). GlobalId and the eight value attributes are reused unchanged.
        /// Creating the instance through the public constructor registers it in other, so no return
        /// value is needed.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var CopyId_2 = IfcId.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var steelGrade_9 = SteelGrade.IfcIdCopy(map);
            var CopyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            new IfcTendon(other, CopyId_2, GlobalId, CopyOwnerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, PredefinedType, NominalDiameter, CrossSectionArea, TensionForce, PreStress, FrictionCoefficient, AnchorageSlip, MinCurvatureRadius);
        }

        /// <summary>
        /// Equal data means the same identity attributes (GlobalId and OwnerHistory) plus
        /// everything SameContent checks. The cheaper identity checks come first so a mismatch
        /// exits early.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcTendon o)) return false;
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }

        /// <summary>
        /// Covers exactly the fifteen attributes fed to ComputeContentHash, keeping content
        /// equality in step with the content hash. Ids are compared as ids, so two tendons that
        /// point to equal but distinct entities differ here. DeepEquals handles that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcTendon o)) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ObjectType != o.ObjectType) return false;
            if (ObjectPlacement != o.ObjectPlacement) return false;
            if (Representation != o.Representation) return false;
            if (Tag != o.Tag) return false;
            if (SteelGrade != o.SteelGrade) return false;
            if (PredefinedType != o.PredefinedType) return false;
            if (NominalDiameter != o.NominalDiameter) return false;
            if (CrossSectionArea != o.CrossSectionArea) return false;
            if (TensionForce != o.TensionForce) return false;
            if (PreStress != o.PreStress) return false;
            if (FrictionCoefficient != o.FrictionCoefficient) return false;
            if (AnchorageSlip != o.AnchorageSlip) return false;
            if (MinCurvatureRadius != o.MinCurvatureRadius) return false;
            return true;
        }

        /// <summary>
        /// Feeds the fifteen content attributes into a CRC32 in fixed order and returns
        /// hash.Inverse. Reordering or adding a call changes every stored hash, and the attribute
        /// set must match SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, steelGrade_9);
            // Adds the state byte first, then the value byte only when a value is present. Every
            // Null or otherwise valueless entry therefore hashes the same, whatever placeholder it
            // holds.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            ImportIO.Add(hash, nominalDiameter_11);
            ImportIO.Add(hash, crossSectionArea_12);
            ImportIO.Add(hash, tensionForce_13);
            ImportIO.Add(hash, preStress_14);
            ImportIO.Add(hash, frictionCoefficient_15);
            ImportIO.Add(hash, anchorageSlip_16);
            ImportIO.Add(hash, minCurvatureRadius_17);
            return hash.Inverse;
        }

        /// <summary>
        /// A tendon attaches to no other entity as an add-on, so it returns an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Builds a structural hash. Each id-valued attribute is hashed through AddDeepHash with
        /// the Database and the add-on map, so it depends on what the reference points to and not
        /// on the raw id. The values are then added directly, and finally the hash of the add-on
        /// set attached to this tendon.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, SteelGrade, addOns);
            // Uses the same state-then-value encoding as ComputeContentHash, so Null enum entries
            // hash identically.
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            ImportIO.Add(hash, NominalDiameter);
            ImportIO.Add(hash, CrossSectionArea);
            ImportIO.Add(hash, TensionForce);
            ImportIO.Add(hash, PreStress);
            ImportIO.Add(hash, FrictionCoefficient);
            ImportIO.Add(hash, AnchorageSlip);
            ImportIO.Add(hash, MinCurvatureRadius);
            // Takes the add-on list for this tendon's IfcId. The result is null when no map is
            // given or the map has no entry for this id, and that null is passed on as it is.
            var addOnsHere_3 = addOns is null || !addOns.TryGetValue(IfcId, out var lAddOns_3) ? null : lAddOns_3;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsHere_3, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares structurally across two databases. Id-valued attributes are resolved in each
        /// side's own Database, the values are compared directly, and then the add-on sets are
        /// compared. The attributes checked here must match those hashed in DeepHash, so that
        /// deep-equal tendons get equal deep hashes.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcTendon o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, o.Database, o.SteelGrade, itemAddOns)) return false;
            // The enum and double attributes are compared as Entries, the same way SameContent
            // compares them, because they hold no references to resolve.
            if (PredefinedType != o.PredefinedType) return false;
            if (NominalDiameter != o.NominalDiameter) return false;
            if (CrossSectionArea != o.CrossSectionArea) return false;
            if (TensionForce != o.TensionForce) return false;
            if (PreStress != o.PreStress) return false;
            if (FrictionCoefficient != o.FrictionCoefficient) return false;
            if (AnchorageSlip != o.AnchorageSlip) return false;
            if (MinCurvatureRadius != o.MinCurvatureRadius) return false;
            // Each side looks up its own add-on list under its own IfcId in its own map. The two
            // tendons can have different ids in different databases and still be deep-equal.
            var thisAddOnsHere_3 = thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var thisLAddOns_3) ? null : thisLAddOns_3;
            var otherAddOnsHere_3 = itemAddOns is null || !itemAddOns.TryGetValue(o.IfcId, out var itemLAddOns_3) ? null : itemLAddOns_3;
            // The add-on sets must match structurally too. Two tendons with identical attributes
            // but different attached add-ons are not deep-equal.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsHere_3, thisAddOns, o.Database, otherAddOnsHere_3, itemAddOns, true)) return false;
            return true;
        }
    }
}
