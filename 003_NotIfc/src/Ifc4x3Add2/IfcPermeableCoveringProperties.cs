/*
 * Models a permeable-covering property set as an immutable entity registered in an IfcDatabase. It
 * holds two enum entries, two numeric entries and one style reference on top of the inherited name
 * and description. It parses from split STEP attribute strings, serializes back to a STEP instance
 * line, copies into another database, and supports shallow and deep comparison and hashing. Spawn,
 * the parser and AddCopyTo all call the public constructor. That constructor derives a content
 * hash from every attribute except GlobalId and OwnerHistory and then registers the object. Only
 * ShapeAspectStyle, Name and Description are treated as references; the enums and doubles are
 * hashed and compared by value throughout.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type tests in the comparison methods match only this exact class.
    /// </summary>
    public sealed class IfcPermeableCoveringProperties : IfcPreDefinedPropertySet
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcPermeableCoveringProperties; }
        /// <summary>
        /// Enum entries are hashed as a state byte plus, only for a Value, one value byte.
        /// </summary>
        public readonly Entry<IfcPermeableCoveringOperationEnum> OperationType;
        public readonly Entry<IfcWindowPanelPositionEnum> PanelPosition;
        /// <summary>
        /// Numeric entries are copied unchanged by AddCopyTo and hashed with ImportIO.Add in both
        /// the content hash and the deep hash; they are never resolved through the database.
        /// </summary>
        public readonly Entry<double> FrameDepth;
        public readonly Entry<double> FrameThickness;
        /// <summary>
        /// This is the only attribute declared here that ReferencedIfcIds reports and AddCopyTo
        /// remaps.
        /// </summary>
        public readonly Entry<IfcId> ShapeAspectStyle;
        /// <summary>
        /// The content hash is computed from the arguments before either constructor body runs and
        /// covers seven attributes; GlobalId and OwnerHistory are excluded.
        /// </summary>
        public IfcPermeableCoveringProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPermeableCoveringOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9))
        {
            // Runs after the private constructor has assigned all five fields, so the object is
            // complete when it is registered.
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object; the base constructor receives only the inherited
        /// attributes and the precomputed hash.
        /// </summary>
        private IfcPermeableCoveringProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPermeableCoveringOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            OperationType = operationType_5;
            PanelPosition = panelPosition_6;
            FrameDepth = frameDepth_7;
            FrameThickness = frameThickness_8;
            ShapeAspectStyle = shapeAspectStyle_9;
        }
        public static IfcPermeableCoveringProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPermeableCoveringOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
        {
            // A GlobalId that is already present in the database aborts creation before any id is
            // allocated.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcPermeableCoveringProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum; for example, MaxIfcId 99 gives id 100.
            return new IfcPermeableCoveringProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9);
        }
        /// <summary>
        /// Reads attributes 1 to 8 of data, with index 0 skipped because the global id is already
        /// parsed. Each failure logs an error, stores a Null entry and clears ok, and parsing
        /// carries on with the next attribute.
        /// </summary>
        public static (bool, IfcBase) TryPermeableCoveringPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // An index past the end of data is read as the STEP unset marker "$"; for example,
            // with data.Count 6 the indices 6, 7 and 8 fall back to it.
            var ifcstring = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> ownerHistory_2)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> name_3)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> description_4)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcPermeableCoveringOperationEnum> operationType_5)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPermeableCoveringOperationEnum> from " + ifcstring);
                operationType_5 = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Null, IfcPermeableCoveringOperationEnum.NULL);
            }
            ifcstring = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcWindowPanelPositionEnum> panelPosition_6)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum> from " + ifcstring);
                // Failed enum parses fall back to the enum's NULL member with a Null state.
                panelPosition_6 = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
            }
            ifcstring = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<double> frameDepth_7)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstring);
                // The fallback carries default(double), that is 0, with a Null state, so code must
                // check Data before using Value.
                frameDepth_7 = new Entry<double>(DataEntry.Null, default(double));
            }
            ifcstring = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<double> frameThickness_8)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstring);
                frameThickness_8 = new Entry<double>(DataEntry.Null, default(double));
            }
            ifcstring = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> shapeAspectStyle_9)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is constructed and therefore registered even when ok is false.
            return (ok, new IfcPermeableCoveringProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9));
        }
        public override string ToString()
        {
            // Only Name and Description go through SelectToIfcString with the database;
            // ShapeAspectStyle, the enums and the doubles use the plain writer. The output order
            // matches the parser's indices.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERMEABLECOVERINGPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                       + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(OperationType) + "," + ImportIO.ToIfcString(PanelPosition) + "," + ImportIO.ToIfcString(FrameDepth) + "," + ImportIO.ToIfcString(FrameThickness) + "," + ImportIO.ToIfcString(ShapeAspectStyle) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var entry in base.ReferencedIfcIds()) yield return entry;
            // Base references come first; ShapeAspectStyle is added only as a Value entry with a
            // non-null id.
            if (ShapeAspectStyle.Data == DataEntry.Value) if (!ShapeAspectStyle.Value.IsNull) yield return ShapeAspectStyle.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and the four id-bearing attributes are translated through map;
            // OperationType, PanelPosition, FrameDepth and FrameThickness are passed unchanged.
            var thisIfcId_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var shapeAspectStyle_9 = ShapeAspectStyle.IfcIdCopy(map);
            // The public constructor registers the copy in other, so nothing is returned.
            new IfcPermeableCoveringProperties(other, thisIfcId_1, GlobalId, ownerHistory_2, name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9);
        }
        public override bool SameData(IIfcBase item)
        {
            // Adds the identity fields GlobalId and OwnerHistory to the content comparison,
            // without following references.
            return item != null && item is IfcPermeableCoveringProperties obj
                                                                          && GlobalId == obj.GlobalId
                                                                          && OwnerHistory == obj.OwnerHistory
                                                                          && SameContent(obj);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares the same seven attributes that feed ComputeContentHash, in the same order.
            return item != null && item is IfcPermeableCoveringProperties obj
                                                                          && Name == obj.Name
                                                                          && Description == obj.Description
                                                                          && OperationType == obj.OperationType
                                                                          && PanelPosition == obj.PanelPosition
                                                                          && FrameDepth == obj.FrameDepth
                                                                          && FrameThickness == obj.FrameThickness
                                                                          && ShapeAspectStyle == obj.ShapeAspectStyle;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPermeableCoveringOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            // The state byte is always added and the value byte only for a Value entry; a Null
            // OperationType with a Value PanelPosition contributes one byte and then two.
            hash.Add((byte)operationType_5.Data);
            if (operationType_5.Data == DataEntry.Value) hash.Add((byte)operationType_5.Value);
            hash.Add((byte)panelPosition_6.Data);
            if (panelPosition_6.Data == DataEntry.Value) hash.Add((byte)panelPosition_6.Value);
            // Doubles are hashed through ImportIO.Add, the same call that DeepHash uses below, so
            // these two attributes contribute the same way to both hashes.
            ImportIO.Add(hash, frameDepth_7);
            ImportIO.Add(hash, frameThickness_8);
            ImportIO.Add(hash, shapeAspectStyle_9);
            // Hashes the seven attributes in declaration order; swapping any two Add calls changes
            // the result for stored objects.
            return hash.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Declares no entity that this one is an add-on to.
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // Name, Description and ShapeAspectStyle go to AddDeepHash with the database and
            // add-on map; the enums and doubles are hashed locally exactly as in
            // ComputeContentHash.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            hash.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value) hash.Add((byte)OperationType.Value);
            hash.Add((byte)PanelPosition.Data);
            if (PanelPosition.Data == DataEntry.Value) hash.Add((byte)PanelPosition.Value);
            ImportIO.Add(hash, FrameDepth);
            ImportIO.Add(hash, FrameThickness);
            ImportDeepComparison.AddDeepHash(hash, Database, ShapeAspectStyle, addOns);
            // Finds this entity's add-ons by its own IfcId; a null map or a missing key yields
            // null, which is passed on.
            var addons = (addOns != null && addOns.TryGetValue(IfcId, out var outAddOns))
                ? outAddOns
                : null;
            // The add-on set hash is appended last.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addons, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null or another type is unequal immediately; the remaining checks stop at the first
            // mismatch.
            if (item == null) return false;
            if (!(item is IfcPermeableCoveringProperties obj)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name,
                       itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description,
                       itemAddOns)) return false;
            // Enums and doubles are compared by entry equality with no database lookup, in the
            // order the fields are declared.
            if (OperationType != obj.OperationType) return false;
            if (PanelPosition != obj.PanelPosition) return false;
            if (FrameDepth != obj.FrameDepth) return false;
            if (FrameThickness != obj.FrameThickness) return false;
            // ShapeAspectStyle is resolved against each side's own database, as Name and
            // Description are above.
            if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, obj.Database, obj.ShapeAspectStyle,
                       itemAddOns)) return false;
            var addons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outAddOns))
                ? outAddOns
                : null;
            // The other item's add-ons come from its own map under its own id, because it is
            // resolved against obj.Database.
            var itemaddons = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var outitemAddOns))
                ? outitemAddOns
                : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addons, thisAddOns, obj.Database,
                itemaddons, itemAddOns, true);
        }

    }
}
