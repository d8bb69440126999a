/*
 * Describes one section of a production item, with its orientation and a DXF file name relative to
 * a configured section root. Parent and the other setters are internal, so the assembly links a
 * section to its item. FullDXF then climbs to the owning production to build the full path, and
 * GetDXF passes the section itself on to Utility for rendering.
 */
using System.Drawing;
using System.IO;

namespace DorraLor.DLKData
{
    public class JobProductionItemSection : IJobProductionItemSection, IJobDxf
    {
        private IJobProductionItemInfo _parent;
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

        private JobOrientationType _orientation;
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

        private string _dxf = string.Empty;
        public string DXF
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

        public string FullDXF
        {
            get
            {
                // Returns the empty string when the item is missing, its parent is not a
                // JobProduction, or that production has no configuration.
                if (_parent != null)
                {
                    JobProduction p = _parent.Parent as JobProduction;
                    if (p != null)
                    {
                        IDLKitDataSourceConfiguration c = p.Configuration;
                        if (c != null)
                            return Path.Combine(c.SectionRoot, _dxf);
                    }
                }
                return string.Empty;
            }
        }

        public Image GetDXF(int width, int height)
        {
            return Utility.GetDXF(width, height, this);
        }
    }
}
