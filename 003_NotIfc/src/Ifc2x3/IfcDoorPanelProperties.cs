using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// <para>This entity defines detailed information about a flat rectilinear panel that is attached to a shell of a door lining.</para>
    /// <para>A DoorPanel is a part of the DoorLining that can open and close.</para>
    /// <para>It is usually attached to the long edges (sides) of the door lining opening</para>
    /// <para>that are perpendicular to the width of the wall opening. It can move within its opening area when properties</para>
    /// <para>such as IfcDoorPanelOperationEnum specify operations like sliding or folding or revolving.</para>
    /// <para>The DoorPanel can define its own shape representation, or share its shape definition with an IfcDoorStyle defined representation,</para>
    /// <para>using the ShapeAspectStyle to reference an IfcDoorStyle representation definition.</para>
    /// </summary>
    public sealed class IfcDoorPanelProperties : IfcPropertySetDefinition
    {
        #region Attributes
        /// <summary>
        /// The thickness of the door covering material. It measures perpendicular to the width of the wall assembly.
        /// </summary>
        public readonly Entry<double> PanelDepth;
        /// <summary>
        /// If the door panel is parameterized (its shape representation is derived from the value of its PanelDepth and PanelWidth), this parameter specifies the broad choice of panel operation structure; single, double, sliding, folding, etc.
        /// </summary>
        public readonly Entry<IfcDoorPanelOperationEnum> PanelOperation;
        /// <summary>
        /// The length dimension of the door covering material measured across the door width direction.
        /// </summary>
        public readonly Entry<double> PanelWidth;
        /// <summary>
        /// If the door panel is parameterized (its shape representation is derived from the value of its PanelDepth and PanelWidth), this parameter indexes the door swing position; left, right or middle.
        /// </summary>
        public readonly Entry<IfcDoorPanelPositionEnum> PanelPosition;
        /// <summary>
        /// <para>Optional shape style that this lining style shape aspect represents. Used if the lining structural shape representation is shared by several door linings.</para>
        /// <para>HISTORY NEW: This attribute is new in IAI Release 2.0.</para>
        /// </summary>
        public readonly Entry<IfcId> ShapeAspectStyle;
        #endregion Attributes
        #region IIfcBase
        /// <summary>
        /// Get IfcClassId.CLASS_ID for this IfcBase.
        /// </summary>
        /// <returns>IfcClassId.CLASS_ID</returns>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDoorPanelProperties;
        }

        #endregion IIfcBase
        #region Public
        /// <summary>
        /// Constructor
        /// </summary>
        public IfcDoorPanelProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9))
        {
            // The public constructor registers the entry in the database right away. The private
            // constructor does not, so AddCopyTo relies on this overload to place the copy in the
            // target database.
            AddToDatabase();
        }

        /// <summary>
        /// Spawn a new instance of IfcDoorPanelProperties and add it to database.
        /// </summary>
        /// <returns>Reference to the new instance of IfcDoorPanelProperties.</returns>
        public static IfcDoorPanelProperties Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9)
        {
          // A GlobalId may appear only once per database. Spawning with a guid that is already
          // known throws rather than creating a second entry.
          if (db.GetIfcIdForGuid(globalId_1).HasValue)
          {
            throw new Exception($"IfcDoorPanelProperties.Spawn : database already contains guid {globalId_1.IfcGuid}");
          }
            // The new id is one above the current maximum. With a maximum of 41, the new entry
            // gets id 42.
            return new IfcDoorPanelProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9);
        }
        /// <summary>
        /// Construct a new instance of IfcDoorPanelProperties from a list of strings.
        /// </summary>
        /// <returns>Reference to the new instance of IfcBase, and true if all attributes of the new instance of IfcDoorPanelProperties where correctly initialized.</returns>
        public static (bool, IfcBase) TryDoorPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool succeeded = true;
            string value;
            // A missing trailing field is read as "$", the exchange-file null token. A short
            // attribute list therefore parses as unset attributes and does not throw. Index 0 is
            // skipped here because GlobalId arrives already parsed.
            value = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_2 ))
            {
                // A field that fails to parse is logged and replaced with a null entry, and
                // parsing goes on. The entity is still built, and the bool result tells the caller
                // whether every attribute was read cleanly.
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<IfcId> from { value }");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<IfcId> from { value }");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_4 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<IfcId> from { value }");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<double> panelDepth_5 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<double> from { value }");
                panelDepth_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            value = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcDoorPanelOperationEnum> panelOperation_6 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<Ifc2x3.IfcDoorPanelOperationEnum> from { value }");
                panelOperation_6 = new Entry<IfcDoorPanelOperationEnum>(DataEntry.Null, IfcDoorPanelOperationEnum.NULL);
            }
            value = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<double> panelWidth_7 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<double> from { value }");
                panelWidth_7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            value = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcDoorPanelPositionEnum> panelPosition_8 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<Ifc2x3.IfcDoorPanelPositionEnum> from { value }");
                panelPosition_8 = new Entry<IfcDoorPanelPositionEnum>(DataEntry.Null, IfcDoorPanelPositionEnum.NULL);
            }
            value = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> shapeAspectStyle_9 ))
            {
                succeeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorPanelProperties { ImportIO.ToIfcString(id) } : Cannot parse Entry<IfcId> from { value }");
                shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is built and added to the database even when succeeded is false. Callers
            // must check the flag to know whether it holds placeholder nulls.
            return (succeeded, new IfcDoorPanelProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9));
        }
        public override string ToString()
        {
            // Attribute order follows the entity definition, from GlobalId through
            // ShapeAspectStyle. Name and Description go through SelectToIfcString with the
            // database, because they are ids that are resolved when written.
            return $"{ ImportIO.ToIfcString(IfcId) }= IFCDOORPANELPROPERTIES({ (global::ImportIO.ToIfcString(GlobalId)) },{ ImportIO.ToIfcString(OwnerHistory) },{ ImportIO.SelectToIfcString(Name, Database) },{ ImportIO.SelectToIfcString(Description, Database) },{ ImportIO.ToIfcString(PanelDepth) },{ ImportIO.ToIfcString(PanelOperation) },{ ImportIO.ToIfcString(PanelWidth) },{ ImportIO.ToIfcString(PanelPosition) },{ ImportIO.ToIfcString(ShapeAspectStyle) });";
        }

        #region Referenced Ifc Entities

        /// <summary>
        /// Get the IfcBase referenced by this IfcBase
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }

            var shapeAspectStyle = ShapeAspectStyle;
            // Only a present, non-null ShapeAspectStyle is reported as a reference. Unset or
            // derived entries yield nothing, so the reference walk never follows an empty id.
            if ((shapeAspectStyle.Data == DataEntry.Value) && (!shapeAspectStyle.Value.IsNull)) { yield return ShapeAspectStyle.Value; }
        }

        /// <inheritdoc/>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-valued attribute, and the entry's own id, is remapped through the map for
            // the target database. The plain values (depth, width, operation, position) are copied
            // as they are. GlobalId is kept, so the copy keeps the same identity.
            var copy_0 = this.IfcId.IfcIdCopy(map);
            var copy_2 = OwnerHistory.IfcIdCopy(map);
            var copy_3 = Name.IfcIdCopy(map);
            var copy_4 = Description.IfcIdCopy(map);
            var copy_9 = ShapeAspectStyle.IfcIdCopy(map);
            new IfcDoorPanelProperties(other, copy_0, GlobalId, copy_2, copy_3, copy_4, PanelDepth, PanelOperation, PanelWidth, PanelPosition, copy_9);
        }
        #endregion Referenced Ifc Entities
        #region Same

        /// <summary>
        /// Tests if both IfcBase holds the same data.
        /// </summary>
        /// <returns>True if the '=' operator wouldn't return true here.</returns>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcDoorPanelProperties other)
            {
                // SameData adds identity, meaning GlobalId and OwnerHistory, on top of
                // SameContent. Two entries differing only in those are the same content but not
                // the same data.
                if ((GlobalId == other.GlobalId)
                && (OwnerHistory == other.OwnerHistory))
                {
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Tests if the content of both IfcBase are identical, ignoring differences due to references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcDoorPanelProperties other)
            {
                if ((Name == other.Name)
                && (Description == other.Description)
                && (PanelDepth == other.PanelDepth)
                && (PanelOperation == other.PanelOperation)
                && (PanelWidth == other.PanelWidth)
                && (PanelPosition == other.PanelPosition)
                && (ShapeAspectStyle == other.ShapeAspectStyle))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Same
        #endregion Public

        #region Private
        #region Construct
        /// <summary>
        /// Constructor
        /// </summary>
        private IfcDoorPanelProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
             this.PanelDepth = panelDepth_5;
             this.PanelOperation = panelOperation_6;
             this.PanelWidth = panelWidth_7;
             this.PanelPosition = panelPosition_8;
             this.ShapeAspectStyle = shapeAspectStyle_9;
        }

        /// <summary>
        /// Content hash over the content attributes only. GlobalId and OwnerHistory are left out,
        /// so two entries that differ only in identity or history hash the same. That matches what
        /// SameContent compares. The field order here must stay in step with DeepHash, or equal
        /// entries would hash differently.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9)
        {
            Obtevia.Crc32 contentHasher = new Obtevia.Crc32();
            contentHasher.Add(name_3);
            contentHasher.Add(description_4);
            contentHasher.Add(panelDepth_5);
            // For an enum, the presence flag is hashed first and the value byte only when Data is
            // Value. So a null or unset operation hashes as one byte. It cannot collide with a
            // present value, because the flag byte differs.
            contentHasher.Add((byte)panelOperation_6.Data);
            if (panelOperation_6.Data == DataEntry.Value) { contentHasher.Add((byte)panelOperation_6.Value); }
            contentHasher.Add(panelWidth_7);
            contentHasher.Add((byte)panelPosition_8.Data);
            if (panelPosition_8.Data == DataEntry.Value) { contentHasher.Add((byte)panelPosition_8.Value); }
            contentHasher.Add(shapeAspectStyle_9);

            // The final hash is taken through Inverse of the running CRC. DeepHash ends the same
            // way, so the two results stay comparable in form.
            return contentHasher.Inverse;
        }
        #endregion Construct

        #region Deep

        /// <summary>
        /// Get the IfcId that are owned by this IfcBase (IsOwnedByThis).
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity owns no other entries, so it adds nothing to the add-on sets used by the
            // deep comparisons.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Compute an hash of the content of this IfcBase
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 contentHasher = new Obtevia.Crc32();
          // Id-valued attributes are hashed through the entries they point at, not through their
          // raw ids. This keeps the deep hash stable across databases where the same content has
          // different ids.
          contentHasher.AddDeepHash(Database, Name, addOns);
          contentHasher.AddDeepHash(Database, Description, addOns);
          contentHasher.Add(PanelDepth);
          contentHasher.Add((byte)PanelOperation.Data);
          if (PanelOperation.Data == DataEntry.Value) { contentHasher.Add((byte)PanelOperation.Value); }
          contentHasher.Add(PanelWidth);
          contentHasher.Add((byte)PanelPosition.Data);
          if (PanelPosition.Data == DataEntry.Value) { contentHasher.Add((byte)PanelPosition.Value); }
          contentHasher.AddDeepHash(Database, ShapeAspectStyle, addOns);

            // The add-ons recorded against this entry's id, if any, are hashed as an unordered
            // set. When addOns is null or has no key for this id, null is passed and treated as an
            // empty set.
            var addOn_9 = (addOns != null) && (addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            contentHasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn_9, addOns, true));

            return contentHasher.Inverse;
        }

        /// <summary>
        /// Tests if the content of both IfcBase are identical, including both first level and deep references.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcDoorPanelProperties other)) { return false; }

            // Referenced attributes are compared by following them into each side's own database.
            // This lets entries from two different models compare equal even when their ids
            // differ.
            if (false == Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }

            if (false == Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }

            // Plain values are compared directly, in the same order as the hash, so a cheap
            // mismatch returns early.
            if (PanelDepth != other.PanelDepth)
            {
                return false;
            }

            if (PanelOperation != other.PanelOperation)
            {
                return false;
            }

            if (PanelWidth != other.PanelWidth)
            {
                return false;
            }

            if (PanelPosition != other.PanelPosition)
            {
                return false;
            }

            if (false == Database.DeepEquals(ShapeAspectStyle, thisAddOns, other.Database, other.ShapeAspectStyle, itemAddOns))
            {
                return false;
            }

            // Add-on lists are looked up under each entry's own id in its own map. A missing map
            // or key counts as no add-ons on that side.
            List<IfcId> thisIds = (thisAddOns != null) && (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids_45)) ? ids_45 : null;
            List<IfcId> itemIds = (itemAddOns != null) && (itemAddOns.TryGetValue(other.IfcId, out List<IfcId> ids_46)) ? ids_46 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, other.Database, itemIds, itemAddOns, true);
        }

        #endregion Deep

        #endregion Private
    }
}
