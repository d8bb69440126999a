/*
 * Holds a record with a numeric key, a name, and three enum settings for the PDF type, language
 * and target. Nome stores and returns null as the empty string. The key and the enum properties
 * keep whatever is assigned, and an enum property that was never set holds that enum's zero value.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityExpPFC : IJobQualityExpPFC 
    {

        private int _pk;
        public int PK
        {
            get
            {
                return _pk;
            }
            set
            {
                _pk = value;
            }
        }
        
        private string _nome = string.Empty;
        public virtual string Nome
        {
            get
            {
                if (_nome == null) return string.Empty;
                return _nome;
            }
            set
            {
                if (value == null) value = string.Empty;
                _nome = value;
            }
        }

        private JobQualityExpPDFType _JobQualityExpPDFType;
        public virtual JobQualityExpPDFType JobQualityExpPDFType
        {
            get
            {
                return _JobQualityExpPDFType;
            }
            set
            {
                _JobQualityExpPDFType = value;
            }
        }

        private JobQualityExpLangPDFType _JobQualityExpLangPDFType;
        public virtual JobQualityExpLangPDFType JobQualityExpLangPDFType
        {
            get
            {
                return _JobQualityExpLangPDFType;
            }
            set
            {
                _JobQualityExpLangPDFType = value;
            }
        }

        private JobQualityExpTargetPDFType _JobQualityExpTargetPDFType;
        public virtual JobQualityExpTargetPDFType JobQualityExpTargetPDFType
        {
            get
            {
                return _JobQualityExpTargetPDFType;
            }
            set
            {
                _JobQualityExpTargetPDFType = value;
            }
        }

        public override string ToString()
        {
            // Prints the key, one space, then the name: PK 7 with Nome "Main" prints "7 Main",
            // while a fresh object prints "0 " because PK defaults to 0 and Nome to empty.
            return Convert.ToString(PK) + " " + Nome;
        }
    }
}
