using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcZShapeProfileDef : IfcParameterizedProfileDef
    {

        public readonly Entry<double> Depth;
        public readonly Entry<double> FlangeWidth;
        public readonly Entry<double> WebThickness;
        public readonly Entry<double> FlangeThickness;
        public readonly Entry<double> FilletRadius;
        public readonly Entry<double> EdgeRadius;

        public override IfcClassId ClassId()
        {
             return IfcClassId.IfcZShapeProfileDef;
        }

        public IfcZShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9) : this(database,id, profileType_1,profileName_2,position_3,depth_4,flangeWidth_5,webThickness_6,flangeThickness_7,filletRadius_8,edgeRadius_9, ComputeContentHash( profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9) )
        {
            AddToDatabase();
        }

        private IfcZShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, uint contentHash) : base(database,id, profileType_1,profileName_2,position_3, contentHash )
        {
            Depth = depth_4;
            FlangeWidth = flangeWidth_5;
            WebThickness = webThickness_6;
            FlangeThickness = flangeThickness_7;
            FilletRadius = filletRadius_8;
            EdgeRadius = edgeRadius_9;

        }

        public static IfcZShapeProfileDef Spawn( IfcDatabase db,  Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9)
        {
            uint contenthash = ComputeContentHash( profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9 );

            var similar = db.ExistingIfcId( new IfcZShapeProfileDef( null, IfcId.Null, profileType_1,profileName_2,position_3,depth_4,flangeWidth_5,webThickness_6,flangeThickness_7,filletRadius_8,edgeRadius_9, contenthash) );
            if ( similar !=null )
                return  (IfcZShapeProfileDef) db.GetObject(new IfcId( similar.Select( (x)=>x.Id ).Min() ));

            var item = new IfcZShapeProfileDef(db, 
                new IfcId( db.MaxIfcId() + 1), profileType_1,profileName_2,position_3,depth_4,flangeWidth_5,webThickness_6,flangeThickness_7,filletRadius_8,edgeRadius_9, contenthash);

            item.AddToDatabase();
            return item;
        }


        public static (bool success, IfcBase item) TryZShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {

            string field;
            bool success = true;

            field = data.Count>0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from "+field);
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            field = data.Count>1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> profileName_2))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+field);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            field = data.Count>2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> position_3))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+field);
                position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            field = data.Count>3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> depth_4))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                depth_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            field = data.Count>4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> flangeWidth_5))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                flangeWidth_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            field = data.Count>5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> webThickness_6))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                webThickness_6 = new Entry<double>(DataEntry.Null, 0.0);
            }
            field = data.Count>6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> flangeThickness_7))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                flangeThickness_7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            field = data.Count>7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> filletRadius_8))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                filletRadius_8 = new Entry<double>(DataEntry.Null, 0.0);
            }
            field = data.Count>8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<double> edgeRadius_9))
            {
                success = false;
                Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+field);
                edgeRadius_9 = new Entry<double>(DataEntry.Null, 0.0);
            }
            return (success, new IfcZShapeProfileDef(database, id, profileType_1,profileName_2,position_3,depth_4,flangeWidth_5,webThickness_6,flangeThickness_7,filletRadius_8,edgeRadius_9));
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder(1024);
            sb.Append( ImportIO.ToIfcString( this.IfcId) );
            sb.Append( "= IFCZSHAPEPROFILEDEF(");
            sb.Append( ImportIO.ToIfcString( ProfileType) );        // ProfileType
            sb.Append( ",");
            sb.Append( ImportIO.SelectToIfcString( ProfileName, Database) );        // ProfileName
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( Position) );        // Position
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( Depth) );        // Depth
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( FlangeWidth) );        // FlangeWidth
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( WebThickness) );        // WebThickness
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( FlangeThickness) );        // FlangeThickness
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( FilletRadius) );        // FilletRadius
            sb.Append( ",");
            sb.Append( ImportIO.ToIfcString( EdgeRadius) );        // EdgeRadius
            sb.Append( ");");
            return sb.ToString();
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds().Concat(  new IfcId[]{

            }  );
        }

        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            IfcId ww0 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ww1 = ProfileName.IfcIdCopy(map);
            Entry<IfcId> ww2 = Position.IfcIdCopy(map);
            new IfcZShapeProfileDef(other, ww0, ProfileType,ww1,ww2,Depth,FlangeWidth,WebThickness,FlangeThickness,FilletRadius,EdgeRadius);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var other = item as IfcZShapeProfileDef ;
            if (other == null) return false;
            return ProfileType == other.ProfileType &&
                   ProfileName == other.ProfileName &&
                   Position == other.Position &&
                   Depth == other.Depth &&
                   FlangeWidth == other.FlangeWidth &&
                   WebThickness == other.WebThickness &&
                   FlangeThickness == other.FlangeThickness &&
                   FilletRadius == other.FilletRadius &&
                   EdgeRadius == other.EdgeRadius;
        }

        private static uint ComputeContentHash( Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value ) crc.Add((byte)profileType_1.Value);
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, depth_4);
            ImportIO.Add(crc, flangeWidth_5);
            ImportIO.Add(crc, webThickness_6);
            ImportIO.Add(crc, flangeThickness_7);
            ImportIO.Add(crc, filletRadius_8);
            ImportIO.Add(crc, edgeRadius_9);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value ) crc.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Position, addOns);
            ImportIO.Add(crc, Depth);
            ImportIO.Add(crc, FlangeWidth);
            ImportIO.Add(crc, WebThickness);
            ImportIO.Add(crc, FlangeThickness);
            ImportIO.Add(crc, FilletRadius);
            ImportIO.Add(crc, EdgeRadius);
            List<IfcId> ifcIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
            crc.Add( Database.DeepHashExpressSet( ifcIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            var other = item as IfcZShapeProfileDef;
            if (other is null) return false;
            if (ProfileType != other.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ProfileName, thisAddOns, (IfcDataStorage)other.Database,other.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)other.Database,other.Position, itemAddOns)) return false;
            if (Depth != other.Depth) return false;
            if (FlangeWidth != other.FlangeWidth) return false;
            if (WebThickness != other.WebThickness) return false;
            if (FlangeThickness != other.FlangeThickness) return false;
            if (FilletRadius != other.FilletRadius) return false;
            if (EdgeRadius != other.EdgeRadius) return false;
            List<IfcId> thisIfcIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisValue) ? thisValue : null;
            List<IfcId> otherIfcIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherValue) ? otherValue : null;
            return Database.DeepEqualsExpressSet( thisIfcIds, thisAddOns, other.Database, otherIfcIds, itemAddOns, true);
        }

    }
}
