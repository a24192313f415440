using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Texture map.  Contains the properties of a texture map, which can then be
    /// applied to surfaces of geometry repeatedly.
    /// </summary>
    [Serializable]
    public class IwTextureMap
    {
        #region private fields

        /// <summary>
        /// The internal id for the image.
        /// 
        /// This is the id assigned within the graphics subsystem.  This plays no role in
        /// the serialization of the IwTextureMap but is used internally during processing.
        /// </summary>
        [NonSerialized] private int m_textureID;
        #endregion

        #region public fields

        /// <summary>
        /// width in pixels of the image
        /// </summary>
        public int width;

        /// <summary>
        /// height in pixels of the image
        /// </summary>
        public int height;

        /// <summary>
        /// name of the texture
        /// </summary>
        public string Name;

        /// <summary>
        /// alphaSource
        /// </summary>
        public IwTextureAlphaSource alphaSource;

        /// <summary>
        /// textureMapType
        /// </summary>
        public IwTextureMapType textureMapType;

        /// <summary>
        /// textureUse
        /// </summary>
        public IwTextureUse textureUse;

        /// <summary>
        /// The file where this texture map is saved.
        /// This file name is used to 'locate' the texture map.  The loader
        /// expects this to be local to the file that is being loaded, so it
        /// gets the directory from that file and then opens this file name in
        /// that local directory.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Scaling factor of bump map
        /// </summary>
        public double? bm;

        /// <summary>
        /// Boost of MIP-mapping.
        /// </summary>
        public double? boost;

        /// <summary>
        /// Resolution of the texture file.
        /// </summary>
        public double? textres;

        /// <summary>
        /// Flag of color correctness.  True means correct.
        /// </summary>
        public bool? cc;

        /// <summary>
        /// True means every pixel outside the UVW space 0 to 1 is 0.
        /// False means texture is repeated.
        /// Default is false.
        /// </summary>
        public bool? clamp;

        /// <summary>
        /// Use horizontal blending.
        /// Default is true.
        /// </summary>
        public bool? blendu;

        /// <summary>
        /// Use vertical blending.
        /// Default is true;
        /// </summary>
        public bool? blendv;

        /// <summary>
        /// Channel to use from an IMF file.
        /// </summary>
        public char? imfchan;

        /// <summary>
        /// Range of texture values.
        /// </summary>
        public IwVector2d? mm;

        /// <summary>
        /// Origin of 3d texture.  Default is 0 0 0.
        /// </summary>
        public IwVector3d? origin;

        /// <summary>
        /// Texture scaling.  Default is 1 1 1.
        /// </summary>
        public IwVector3d? scale;

        /// <summary>
        /// Turbulence 3d texture.  Default is 0 0 0.
        /// </summary>
        public IwVector3d? turbulence;

        /// <summary>
        /// Texture rotation.  Default is 0,0,0
        /// </summary>
        public IwVector3d? rotation;

        /// <summary>
        /// Swap UV map by exchanging U and V.
        /// Default is false;
        /// </summary>
        public bool? swapuv;

        #endregion

        #region public properties

        /// <summary>
        /// textureID
        /// 
        /// The graphic subsystem assigns a texture id when an image is applied
        /// to the graphics buffer for display.  This property is used by the
        /// IwGraphicsControl class to keep track of this id.
        /// 
        /// This is used for communication between the loader and the graphic subsystem only.
        /// This property is not persisted with the IwTextureMap during serialization.
        /// </summary>
        public int textureID
        {
            get { return m_textureID; }
            set { m_textureID = value; }
        }

        /// <summary>
        /// MemStreamOfFile property
        ///
        /// This memory stream contains the image (jpg or bmp) that is assigned to this
        /// texture map.
        /// 
        /// This is used for communication between the loader and the graphic subsystem only.
        /// This property is not persisted with the IwTextureMap during serialization.
        /// </summary>
        public MemoryStream MemStreamOfFile { get; set; }

        #endregion


        public static string RemoveLeadingSpaces(string origString)
        {
            string tmpStrg = origString;
            // Only the plain space character is stripped; tabs and other whitespace stay.
            while (tmpStrg.Length > 0 && tmpStrg[0] == Convert.ToChar(" "))
                tmpStrg = tmpStrg.Remove(0, 1);
            return tmpStrg;
        }


        /// <summary>
        /// Static, so every construction overwrites it and it reflects only the most recent
        /// instance built.
        /// </summary>
        public static bool ValidConstruction = true;

        public IwTextureMap(string mtlFileString)
        {
            // Reset first so an earlier failure does not stick to this construction.
            ValidConstruction = true;

            // Validate that input string is a valid file.  If not, we're done.
            bool fileExists = File.Exists(mtlFileString);

            // OK, it's a valid file, let's process.
            if (!fileExists)
            {
                ValidConstruction = false;
                return;
            }

            try // to construct the image as best we can
            {
                /// We read all the bytes from this file and store them in a memory stream.
                /// This will make it so if the mtl file is packaged into a Version 4 IGES file
                /// its content doesn't need to be stored in another location.
                MemStreamOfFile = null;
                // The whole file is copied into memory and the position is reset to zero so later
                // readers begin at the start.
                FileStream rFileStream = new FileStream(mtlFileString, FileMode.Open, FileAccess.Read);
                MemoryStream tmpMemStrm = new MemoryStream();
                rFileStream.CopyTo(tmpMemStrm);
                tmpMemStrm.Flush();
                tmpMemStrm.Position = 0; // rewind so can be read below
                rFileStream.Dispose();
                MemStreamOfFile = tmpMemStrm;
                // Options are split on single spaces only, so repeated spaces give empty entries
                // that fall through to the final else branch.
                char[] sepc = " ".ToCharArray();
                string[] splitsA = mtlFileString.Split(sepc);

                // Defaults are set inside the try, so a failure while reading the file leaves them
                // unset.
                textureUse = IwTextureUse.Standard;
                textureMapType = IwTextureMapType.None;
                alphaSource = IwTextureAlphaSource.None;

                textureID = -1;
                Name = null;
                FileName = null;
                bm = null;
                boost = null;
                cc = null;
                clamp = null;
                blendu = null;
                blendv = null;
                imfchan = null;
                mm = null;
                origin = null;
                scale = null;
                turbulence = null;
                textres = null;
                // Rotation and swapuv get concrete defaults, unlike the other options, which stay
                // null until given.
                rotation = new IwVector3d(0, 0, 0);
                swapuv = false;

                IwVector3d origin_ = new IwVector3d();
                IwVector3d scale_ = new IwVector3d();
                IwVector3d turb_ = new IwVector3d();
                IwVector2d mm_ = new IwVector2d();
                double dif = 0.0;
                bool difb = true;
                // Each option consumes its arguments by advancing j; an option at the end of the
                // input reads past the array, and the catch then marks the construction invalid.
                for (int j = 0; j < splitsA.Length; j++)
                {
                    if (splitsA[j] == "-bm")
                    {
                        // A failed parse still stores the result, which TryParse leaves as zero.
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dif))
                            IwAssert.Fails();
                        j++;
                        bm = dif;
                    }
                    else if (splitsA[j] == "-boost")     // mipmap sharpness boost
                    {
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dif))
                            IwAssert.Fails();
                        j++;
                        boost = dif;
                    }
                    else if (splitsA[j] == "-textres")  // resolution of texture
                    {
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dif))
                            IwAssert.Fails();
                        j++;
                        textres = dif;
                    }
                    else if (splitsA[j] == "-cc")
                    {
                        // bool.TryParse accepts only "true" or "false" in any letter case; "on" or
                        // "1" fail and store false.
                        if (!bool.TryParse(splitsA[j + 1], out difb))
                            IwAssert.Fails();
                        j++;
                        cc = difb;
                    }
                    else if (splitsA[j] == "-clamp")   // True: every pixel outside 0-1 UVW space is 0.  False: it does mosaic repetition.  Default is false;
                    {
                        if (!bool.TryParse(splitsA[j + 1], out difb))
                            IwAssert.Fails();
                        j++;
                        clamp = difb;
                    }
                    else if (splitsA[j] == "-blendu")     // turns off horizontal blending.
                    {
                        if (!bool.TryParse(splitsA[j + 1], out difb))
                            IwAssert.Fails();
                        j++;
                        blendu = difb;
                    }
                    else if (splitsA[j] == "-blendV")     // turns off vertical blending.
                    {
                        if (!bool.TryParse(splitsA[j + 1], out difb))
                            IwAssert.Fails();
                        j++;
                        blendv = difb;
                    }
                    else if (splitsA[j] == "-imfchan")
                    {
                        // char.TryParse succeeds only for a one-character string.
                        if (!char.TryParse(splitsA[j + 1], out char c))
                            IwAssert.Fails();
                        j++;
                        imfchan = c;
                    }
                    else if (splitsA[j] == "-s")
                    {
                        // The three components are parsed into one shared local, then its value is
                        // stored as the nullable scale.
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out scale_.x))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 2], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out scale_.y))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 3], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out scale_.z))
                            IwAssert.Fails();
                        j += 3;
                        scale = scale_;
                    }
                    else if (splitsA[j] == "-o")
                    {
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out origin_.x))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 2], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out origin_.y))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 3], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out origin_.z))
                            IwAssert.Fails();
                        j += 3;
                        origin = origin_;
                    }
                    else if (splitsA[j] == "-t")
                    {
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out turb_.x))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 2], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out turb_.y))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 3], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out turb_.z))
                            IwAssert.Fails();
                        j += 3;
                        turbulence = turb_;
                    }
                    else if (splitsA[j] == "-mm")
                    {
                        // -mm takes two numbers, unlike -s, -o and -t, which take three.
                        if (!double.TryParse(splitsA[j + 1], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out mm_.x))
                            IwAssert.Fails();
                        if (!double.TryParse(splitsA[j + 2], NumberStyles.Float, CultureInfo.InvariantCulture,
                                out mm_.y))
                            IwAssert.Fails();
                        j += 2;
                        mm = mm_;
                    }
                    else  // Assume that the filename is the next un-identified object.
                        FileName = mtlFileString;

                }

                ValidConstruction = true;
            }
            catch   // Any issue, make it invalid
            { ValidConstruction = false; }
        }

        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            // No separator follows the FileName, so the first option runs straight on.
            ret.AppendFormat("FileName {0}", this.FileName);

            if (bm.HasValue)
                ret.AppendFormat("bm {0}, ", this.bm.Value);

            if (boost.HasValue)
                ret.AppendFormat("boost {0}, ", this.boost.Value);

            if (cc.HasValue)
                ret.AppendFormat("cc {0}, ", this.cc.Value);

            if (clamp.HasValue)
                ret.AppendFormat("clamp {0}, ", this.clamp.Value);

            if (blendu.HasValue)
                ret.AppendFormat("blendu {0}, ", this.blendu.Value);

            if (blendv.HasValue)
                ret.AppendFormat("blendV {0}, ", this.blendv.Value);

            if (imfchan.HasValue)
                ret.AppendFormat("imfchan {0}, ", this.imfchan.Value);

            if (mm.HasValue)
                ret.AppendFormat("mm {0}, ", this.mm.Value);

            if (origin.HasValue)
                ret.AppendFormat("o {0}, ", this.origin.Value);

            if (scale.HasValue)
                ret.AppendFormat("s {0}, ", this.scale.Value);

            if (turbulence.HasValue)
                ret.AppendFormat("t {0}, ", this.turbulence.Value);

            if (textres.HasValue)
                ret.AppendFormat("textres {0}, ", this.textres.Value);
                
            return ret.ToString();
        }
    }
}
