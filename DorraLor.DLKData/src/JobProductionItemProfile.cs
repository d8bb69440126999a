using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Profilo associato ad un item
    /// </summary>
    public class JobProductionItemProfile : JobProfile, IJobProductionItemProfile
    {
        #region Fields

        /// <summary>
        /// Code feeds the barcode, while FullCode feeds ToString and FullDescription. They are
        /// independent and nothing here derives one from the other.
        /// </summary>
        private String _code = "";
        private String _fullCode = "";
        private IJobProductionItemInfo _parent;
        private Boolean _isLinear;
        private String _dxf = String.Empty;
        private JobOrientationType _orientation;

        /// <summary>
        /// Height and Width stay 0 unless set. Nothing here checks IsLinear when they are set or
        /// read, although the summaries say they apply only to non-linear profiles.
        /// </summary>
        private Int32 _height;
        private Int32 _width;
        #endregion

        #region Properties

        /// <summary>
        /// Oggetto padre
        /// </summary>
        public IJobProductionItemInfo Parent
        {
            get
            {
                return _parent;
            }

            internal set
            {
                _parent = value;
            }

        }

        /// <summary>
        /// Codice completo
        /// </summary>
        public String FullCode
        {
            get
            {
                return _fullCode;
            }

            internal set
            {
                _fullCode = value;
            }
        }

        /// <summary>
        /// Lineare/Non lineare
        /// </summary>
        public Boolean IsLinear
        {
            get
            {
                return _isLinear;
            }
            internal set
            {
                _isLinear = value;
            }
        }

        /// <summary>
        /// Altezza minima del nodo (se non linear)
        /// </summary>
        public Int32 Height
        {
            get
            {
                return _height;
            }
            internal set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Larghezza minima del nodo (se non Linear)
        /// </summary>
        public Int32 Width
        {
            get
            {
                return _width;
            }
            internal set
            {
                _width = value;
            }
        }
        /// <summary>
        /// Dxf
        /// </summary>
        public String DXF
        {
            get
            {
                return _dxf;
            }

            internal set
            {
                _dxf = value;
            }
        }

        /// <summary>
        /// Path completo del dxf associato
        /// </summary>
        public String FullDXF
        {
            get
            {
                // The is test is also false when the parent's Parent is null, so a detached
                // profile yields String.Empty instead of an exception.
                if (_parent != null && _parent.Parent is JobProduction)
                {
                    IDLKitDataSourceConfiguration configuration = ((JobProduction)_parent.Parent).Configuration;
                    if (configuration != null)
                    {
                        // Path.Combine throws if DxfRoot or _dxf is null or has invalid path
                        // characters, and returns _dxf alone when it is rooted. Example: root Dxf
                        // and f.dxf give Dxf\f.dxf.
                        return System.IO.Path.Combine(configuration.DxfRoot, _dxf);
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Imagine associata al profilo, viene calcolato partendo dal DXF associato
        /// </summary>
        /// <param name="width">Larghezza</param>
        /// <param name="height">Altezza</param>
        /// <returns>null o oggetto Image con impostate dimensioni.</returns>
        public Image GetDXF(int width, int height)
        {
            return Utility.GetDXF(width, height, this);
        }
        /// <summary>
        /// Orientamento del profilo
        /// </summary>
        public JobOrientationType Orientation
        {
            get
            {
                return _orientation;
            }

            internal set
            {
                _orientation = value;
            }
        }

        /// <summary>
        /// Codice
        /// </summary>
        public String Code
        {
            get
            {
                return _code;
            }

            internal set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Tipo dell'elemento
        /// </summary>
        public JobType Element
        {
            get
            {
                // A profile reports Piece, not a Profile value. Callers switching on Element must
                // treat Piece as this class.
                return JobType.Piece;
            }
        }

        /// <summary>
        /// Descrizione
        /// </summary>
        public string FullDescription
        {
            get
            {
                // This returns the ToString text, so a ToString override changes it as well.
                return this.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Imagine associata al Profilo, viene calcolato partendo dal DXF associato
        /// </summary>
        /// <param name="width">Larghezza</param>
        /// <param name="height">Altezza</param>
        /// <returns>null o oggetto Image con impostate dimensioni.</returns>
        public Image GetImage(Int32 width, Int32 height)
        {
            // This only delegates to GetDXF, so the two methods behave the same.
            return this.GetDXF(width, height);
        }

        /// <summary>
        /// Codice a barre
        /// </summary>
        /// <param name="type">Tipo di codice</param>
        /// <returns>Stringa del barcode</returns>
        public String GetBarCode(JobBarCodeType type)
        {
            // The barcode uses Code, not FullCode, so profiles sharing a Code share a barcode.
            return Utility.GetBarCode(type, _code);
        }

        /// <summary>
        /// Conversione in stringa
        /// </summary>
        /// <returns>Stringa convertita</returns>
        public override string ToString()
        {
            // Example: FullCode T3 gives "[T3] " followed by the base text. A null FullCode
            // formats as "[] ".
            return String.Format("[{0}] {1}", FullCode, base.ToString());
        }

    }
}
