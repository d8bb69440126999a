/*
 * Holds a solution for a nonconformity as a name and a description. Each setter turns null into
 * the empty string and each getter checks again, so readers never see null. ToString shows the
 * name.
 */
namespace DorraLor.DLKData
{
    public class JobQualityNonconformitySolution : IJobQualityNonconformitySolution
    {
        
        private string _name = string.Empty;
        public virtual string Name
        {
            get
            {
                if (_name == null) return string.Empty;
                return _name;
            }
            set
            {
                if (value == null)
                    _name = string.Empty;
                else
                    _name = value;
            }
        }

        private string _description = string.Empty;
        /// <summary>
        /// Virtual, like Name: an override replaces this getter and setter, including their null
        /// guard.
        /// </summary>
        public virtual string Description
        {
            get
            {
                if (_description == null) return string.Empty;
                return _description;
            }
            set
            {
                if (value == null)
                    _description = string.Empty;
                else
                    _description = value;
            }
        }

        public override string ToString()
        {
            return Name;
        }

    }
}
