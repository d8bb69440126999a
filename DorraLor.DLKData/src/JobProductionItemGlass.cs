using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Vetro
    /// </summary>
    public class JobProductionItemGlass : JobPane, IJobProductionItemGlass
    {
        #region Fields

        /// <summary>
        /// Code feeds the barcode, while FullCode feeds ToString and FullDescription. The two are
        /// set independently and nothing here derives one from the other.
        /// </summary>
        private String _code = "";
        private String _fullCode = "";
        private IJobProductionItemInfo _parent;
        private String _dxf = String.Empty;
        private JobOrientationType _orientation;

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
                // The is test is also false when the parent's Parent is null, so a pane not yet
                // attached to a JobProduction gets String.Empty instead of an exception.
                if (_parent != null && _parent.Parent is JobProduction)
                {
                    IDLKitDataSourceConfiguration configuration = ((JobProduction)_parent.Parent).Configuration;
                    if (configuration != null)
                    {
                        // Path.Combine throws if DxfRoot or _dxf is null or holds invalid path
                        // characters, and returns _dxf alone when it is rooted. Example: root Dxf
                        // and a.dxf give Dxf\a.dxf.
                        return System.IO.Path.Combine(configuration.DxfRoot, _dxf);
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Imagine associata al vetro, viene calcolato partendo dal DXF associato
        /// </summary>
        /// <param name="width">Larghezza</param>
        /// <param name="height">Altezza</param>
        /// <returns>null o oggetto Image con impostate dimensioni.</returns>
        public Image GetDXF(int width, int height)
        {
            return Utility.GetDXF(width, height, this);
        }

        /// <summary>
        /// Codice a barre
        /// </summary>
        /// <param name="type">Tipo di codice</param>
        /// <returns>Stringa del barcode</returns>
        public String GetBarCode(JobBarCodeType type)
        {
            // This uses Code, not FullCode, so two glasses sharing a Code print the same barcode.
            return Utility.GetBarCode(type, _code);
        }

        /// <summary>
        /// Orientamento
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
                // The value is fixed for the class, whatever the pane's data.
                return JobType.Glass;
            }
        }

        /// <summary>
        /// Descrizione
        /// </summary>
        public string FullDescription
        {
            get
            {
                // This mirrors ToString, so an override of ToString in a subclass changes
                // FullDescription too.
                return this.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Imagine associata al vetro, viene calcolato partendo dal DXF associato
        /// </summary>
        /// <param name="width">Larghezza</param>
        /// <param name="height">Altezza</param>
        /// <returns>null o oggetto Image con impostate dimensioni.</returns>
        public Image GetImage(Int32 width, Int32 height)
        {
            // This only delegates to GetDXF, so the two methods behave identically.
            return this.GetDXF(width, height);
        }

        /// <summary>
        /// Conversione in stringa
        /// </summary>
        /// <returns>Stringa convertita</returns>
        public override string ToString()
        {
            // Example: FullCode V1 gives "[V1] " followed by the base text. A null FullCode
            // formats as "[] ".
            return String.Format("[{0}] {1}", FullCode, base.ToString());
        }
    }
}
