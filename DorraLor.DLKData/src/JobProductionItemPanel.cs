using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Panel associato ad un item
    /// </summary>
    public class JobProductionItemPanel : JobPane, IJobProductionItemPanel
    {
        #region Fields

        /// <summary>
        /// Code feeds the barcode, while FullCode feeds ToString and FullDescription. They are set
        /// separately and nothing here keeps them consistent.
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
                // The is test is also false when the parent's Parent is null, so a panel outside a
                // JobProduction yields String.Empty rather than throwing.
                if (_parent != null && _parent.Parent is JobProduction)
                {
                    IDLKitDataSourceConfiguration configuration = ((JobProduction)_parent.Parent).Configuration;
                    if (configuration != null)
                    {
                        // Path.Combine throws if DxfRoot or _dxf is null or has invalid path
                        // characters, and returns _dxf unchanged when it is rooted. Example: root
                        // Dxf and p.dxf give Dxf\p.dxf.
                        return System.IO.Path.Combine(configuration.DxfRoot, _dxf);
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Imagine associata al panel, viene calcolato partendo dal DXF associato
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
            // The barcode comes from Code, not FullCode, so panels with equal Code share a
            // barcode.
            return Utility.GetBarCode(type, _code);
        }

        /// <summary>
        /// Orientamento del pannello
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
                // The value is constant for the class and does not depend on the panel's data.
                return JobType.Panel;
            }
        }

        /// <summary>
        /// Descrizione
        /// </summary>
        public string FullDescription
        {
            get
            {
                // This is the same text as ToString, so overriding ToString also changes this.
                return this.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Imagine associata al Panel, viene calcolato partendo dal DXF associato
        /// </summary>
        /// <param name="width">Larghezza</param>
        /// <param name="height">Altezza</param>
        /// <returns>null o oggetto Image con impostate dimensioni.</returns>
        public Image GetImage(Int32 width, Int32 height)
        {
            // This delegates to GetDXF, so both methods give the same behaviour.
            return this.GetDXF(width, height);
        }

        /// <summary>
        /// Conversione in stringa
        /// </summary>
        /// <returns>Stringa convertita</returns>
        public override string ToString()
        {
            // Example: FullCode P2 gives "[P2] " plus the base text. A null FullCode formats as
            // "[] ".
            return String.Format("[{0}] {1}", FullCode, base.ToString());
        }

    }
}
