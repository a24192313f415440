/*
 * String constants naming the kinds of search filter; all begin with a "Q" marker except NameId,
 * which is the plain text "Name". Being const, their values are copied into calling code at
 * compile time.
 */
using System;

namespace Obtevia
{
    public class FilterType
    {
        public const string Category = "QCategory";
        public const string Type = "QType";
        public const string MaterialLayerSet = "Q_MaterialLayerSet";
        public const string SingleMaterial = "Q_SingleMaterial";
        public const string Material = "Q_Material";
        public const string Building = "Q_Buildings";
        public const string Floor = "Q_Floors";
        public const string Other = "Q_Other";
        public const string Guid = "Q_Guid";
        public const string NameId = "Name";
        public const string Description = "Q_Description";
        public const string Parents = "Q_Parents";
        public const string ClassificationCode = "Q_Classification";
        public const string PropSet = "Q_PropertySet";
        public const string Location = "Q_Location";
        public const string Model = "Q_Model";
    }
}
