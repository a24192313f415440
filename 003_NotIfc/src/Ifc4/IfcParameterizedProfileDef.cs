/*
 * Abstract base that adds a Position reference to the profile-definition fields. It passes type,
 * name and a precomputed hash to its base class.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    // Content of file IfcParameterizedProfileDef.cs
    public abstract class IfcParameterizedProfileDef : IfcProfileDef
    {
        public readonly                          Entry< IfcId >   Position      ;

        protected IfcParameterizedProfileDef( IfcDatabase                  database      ,
                                          IfcId                        id            ,
                                          Entry< IfcProfileTypeEnum > profileType_1  ,
                                          Entry< IfcId >               profileName_2 ,
                                          Entry< IfcId >               position_3    ,
                                          uint                         contentHash   )
            : base( database,
                    id,
                    profileType_1,
                    profileName_2,
                    contentHash)
        {
            Position = position_3;
        }
        
        /// <summary>
        /// Yields the base class ids first, then Position only when its Data is Value and its id is
        /// not null.
        /// </summary>
        public override IEnumerable< IfcId > ReferencedIfcIds()
        {
            foreach( IfcId base_ReferencedIfcId in base.ReferencedIfcIds())
            {
                yield return base_ReferencedIfcId;
            }

            if( Position.Data == DataEntry.Value )
            {
                
                IfcId ufId = Position.Value;
                if( ! ufId.IsNull)
                {
                    yield return Position.Value;
                } // fi
            } // fi

        }
    }
}
