/*
 * Represents a window panel property set with an operation type, panel position, frame depth and
 * thickness, and an optional shape aspect reference, on top of the inherited global id, owner
 * history, name and description. Objects come from Spawn for new data, from the string parser
 * during import, or from AddCopyTo when copying between databases. The public constructor computes
 * a content hash from the non-identity fields and then registers the object with its database.
 * SameData, SameContent with the content hash, and DeepHash with DeepEquals compare at three
 * levels: identity, plain content, and content followed through references and add-ons.
 */
namespace NotIfc.Ifc2x3
{
    public sealed class IfcWindowPanelProperties : IfcPropertySetDefinition
    {
        public override IfcClassId ClassId() => IfcClassId.IfcWindowPanelProperties;
        /// <summary>
        /// Each field is an Entry that pairs a DataEntry state with a value, so a missing attribute
        /// keeps its state apart from the value. ShapeAspectStyle is the only one of these five
        /// that refers to another entity.
        /// </summary>
        public readonly Entry<IfcWindowPanelOperationEnum> OperationType;
        public readonly Entry<IfcWindowPanelPositionEnum> PanelPosition;
        public readonly Entry<double> FrameDepth;
        public readonly Entry<double> FrameThickness;
        public readonly Entry<IfcId> ShapeAspectStyle;
        /// <summary>
        /// Computes the content hash from the seven non-identity attributes before delegating, so
        /// the base receives a hash that matches the stored fields. The finished object is then
        /// added to its database, so every public construction registers itself, including a parse
        /// result with errors.
        /// </summary>
        public IfcWindowPanelProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9)) {
            AddToDatabase();
        }
        /// <summary>
        /// Only assigns fields and never adds to the database, which is why it stays private and is
        /// reached only through the public constructor.
        /// </summary>
        private IfcWindowPanelProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            OperationType = operationType_5;
            PanelPosition = panelPosition_6;
            FrameDepth = frameDepth_7;
            FrameThickness = frameThickness_8;
            ShapeAspectStyle = shapeAspectStyle_9;
        }
        /// <summary>
        /// Creates a new entity whose id is one above the database's current maximum; for example,
        /// with a maximum of 41 the new object gets id 42.
        /// </summary>
        public static IfcWindowPanelProperties Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
        {
            // A global id may appear only once per database, so a duplicate throws before any id
            // is taken or any object is built.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception($"IfcWindowPanelProperties.Spawn : database already contains guid {globalId_1.IfcGuid}");
            }
            return new IfcWindowPanelProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9);
        }
        /// <summary>
        /// Builds an entity from the already split attribute strings of one record. data[0] is
        /// never read because the global id arrives as a parsed parameter. A failure logs an error,
        /// substitutes a Null entry and clears success, but parsing goes on so that every faulty
        /// attribute is reported and an object is still returned.
        /// </summary>
        public static (bool success, IfcBase newIfcBase) TryWindowPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            // A record shorter than nine entries is read as if the missing trailing attributes
            // were written as $. For example, a list of seven strings leaves FrameThickness and
            // ShapeAspectStyle to be parsed from $.
            var s1 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s2 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s3 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s4 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s4, out Entry<IfcWindowPanelOperationEnum> operationType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWindowPanelOperationEnum> from " + s4);
                operationType_5 = new Entry<IfcWindowPanelOperationEnum>(DataEntry.Null, IfcWindowPanelOperationEnum.NULL);
            }
            var s5 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s5, out Entry<IfcWindowPanelPositionEnum> panelPosition_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWindowPanelPositionEnum> from " + s5);
                panelPosition_6 = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
            }
            var s6 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s6, out Entry<double> frameDepth_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s6);
                frameDepth_7 = new Entry<double>(DataEntry.Null, 0);
            }
            var s7 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s7, out Entry<double> frameThickness_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s7);
                frameThickness_8 = new Entry<double>(DataEntry.Null, 0);
            }
            var s8 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcId> shapeAspectStyle_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s8);
                shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The constructor runs even when success is false, so a partly parsed entity still
            // lands in the database and callers must check the flag.
            return (success, new IfcWindowPanelProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9));
        }
        /// <summary>
        /// Writes the entity as one line with its attributes in the same positions the parser
        /// reads. Name and Description go through SelectToIfcString, which also receives the
        /// database, unlike the other attributes.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCWINDOWPANELPROPERTIES(" +
            $"{(global::ImportIO.ToIfcString(GlobalId))}," +
            $"{ImportIO.ToIfcString(OwnerHistory)}," +
            $"{ImportIO.SelectToIfcString(Name, Database)}," +
            $"{ImportIO.SelectToIfcString(Description, Database)}," +
            $"{ImportIO.ToIfcString(OperationType)}," +
            $"{ImportIO.ToIfcString(PanelPosition)}," +
            $"{ImportIO.ToIfcString(FrameDepth)}," +
            $"{ImportIO.ToIfcString(FrameThickness)}," +
            $"{ImportIO.ToIfcString(ShapeAspectStyle)});";
        /// <summary>
        /// Yields the inherited references first, then ShapeAspectStyle when it holds a value that
        /// is not a null id. The enums and doubles are plain values and are never listed.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (ShapeAspectStyle.Data == DataEntry.Value)
            {
                IfcId id = ShapeAspectStyle.Value;
                if (!id.IsNull)
                {
                    yield return ShapeAspectStyle.Value;
                }
            }
        }
        /// <summary>
        /// Copies this entity into another database, translating its own id and each reference
        /// attribute through map. The enum and numeric values and the global id are carried over
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> shapeAspectStyle_9 = ImportExtensions.IfcIdCopy(ShapeAspectStyle, map);
            // The result is not stored because the public constructor already adds it to other,
            // and the content hash is recomputed there from the mapped references.
            new IfcWindowPanelProperties(other, newId, GlobalId, ownerHistory_2, name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9);
        }
        /// <summary>
        /// Strictest comparison: GlobalId and OwnerHistory must match, and the remaining attributes
        /// are left to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcWindowPanelProperties o))
            {
                return false;
            }
            if (GlobalId != o.GlobalId)
            {
                return false;
            }
            if (OwnerHistory != o.OwnerHistory)
            {
                return false;
            }
            return SameContent(o);
        }
        /// <summary>
        /// Compares exactly the seven attributes that ComputeContentHash covers and leaves out
        /// GlobalId and OwnerHistory, so two objects that differ only in identity count as equal
        /// content. Adding a field means updating both methods together. References are compared by
        /// id here and are not followed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcWindowPanelProperties o))
            {
                return false;
            }
            if (Name != o.Name)
            {
                return false;
            }
            if (Description != o.Description)
            {
                return false;
            }
            if (OperationType != o.OperationType)
            {
                return false;
            }
            if (PanelPosition != o.PanelPosition)
            {
                return false;
            }
            if (FrameDepth != o.FrameDepth)
            {
                return false;
            }
            if (FrameThickness != o.FrameThickness)
            {
                return false;
            }
            if (ShapeAspectStyle != o.ShapeAspectStyle)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Feeds the attributes into a CRC32 in the same order SameContent checks them and returns
        /// the inverted result.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            // For each enum the state byte goes in first and the value byte only when a value is
            // present. A Null panel position therefore adds one byte to the hash, while a set one
            // adds two.
            crc.Add((byte)operationType_5.Data);
            if (operationType_5.Data == DataEntry.Value)
            {
                crc.Add((byte)operationType_5.Value);
            }
            crc.Add((byte)panelPosition_6.Data);
            if (panelPosition_6.Data == DataEntry.Value)
            {
                crc.Add((byte)panelPosition_6.Value);
            }
            // Doubles and references are added through ImportIO.Add, the same helper DeepHash uses
            // for the two doubles.
            ImportIO.Add(crc, frameDepth_7);
            ImportIO.Add(crc, frameThickness_8);
            ImportIO.Add(crc, shapeAspectStyle_9);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns nothing, so this entity never attaches itself as an add-on of another entity.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes content rather than ids: Name, Description and ShapeAspectStyle are hashed
        /// through the entities they point to in the database. The enums and doubles are hashed the
        /// same way as in ComputeContentHash, so matching structures with different ids can produce
        /// the same hash.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
            hash.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
            {
                hash.Add((byte)OperationType.Value);
            }
            hash.Add((byte)PanelPosition.Data);
            if (PanelPosition.Data == DataEntry.Value)
            {
                hash.Add((byte)PanelPosition.Value);
            }
            ImportIO.Add(hash, FrameDepth);
            ImportIO.Add(hash, FrameThickness);
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ShapeAspectStyle, addOns);
            // The lookup fills listOfAddOns when it succeeds; when addOns is null or has no entry
            // for this id, the else branch sets the list to null.
            if (!(addOns is null) && addOns.TryGetValue(IfcId, out var listOfAddOns)) { }
            else
            {
                listOfAddOns = null;
            }
            // The add-ons attached to this entity are hashed as a set by the shared helper and
            // folded in last, so they contribute to the result.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, listOfAddOns, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field by field. References are compared through their targets, each in
        /// its own side's database and add-on map, while enums and doubles are compared directly.
        /// It returns false at the first difference.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcWindowPanelProperties o))
            {
                return false;
            }
            // Name is compared by what it refers to, so the same name held under different ids in
            // two databases can still match.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns))
            {
                return false;
            }
            if (OperationType != o.OperationType)
            {
                return false;
            }
            if (PanelPosition != o.PanelPosition)
            {
                return false;
            }
            if (FrameDepth != o.FrameDepth)
            {
                return false;
            }
            if (FrameThickness != o.FrameThickness)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ShapeAspectStyle, thisAddOns, (IfcDataStorage)o.Database, o.ShapeAspectStyle, itemAddOns))
            {
                return false;
            }
            if (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out var thisListOfAddOns)) { }
            else
            {
                thisListOfAddOns = null;
            }
            // Each side looks up its add-ons under its own IfcId in its own map, because the two
            // objects may sit in different databases under different ids.
            if (!(itemAddOns is null) && itemAddOns.TryGetValue(o.IfcId, out var itemListOfAddOns)) { }
            else
            {
                itemListOfAddOns = null;
            }
            // The add-on sets are compared last, after every attribute has already matched.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisListOfAddOns, thisAddOns, o.Database, itemListOfAddOns, itemAddOns, true);
        }
    }
}
