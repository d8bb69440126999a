/*
 * Holds one path setting for the XML data manager. Read copies it from DLKitIni.XMLDataManager,
 * Clone copies it into a new instance, and Save writes it back.
 */
using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// [XMLDATAMANAGER] of DLKIT.INI: the folder of the XML job files.
    /// </summary>
    internal class XMLDataManagerIniConfiguration : IDLKitDataManagerConfiguration, IXMLDataManagerConfiguration
    {
        public String Path { get; set; }

        internal static XMLDataManagerIniConfiguration Read()
        {
            return new XMLDataManagerIniConfiguration { Path = DLKitIni.XMLDataManager.Path };
        }

        /// <summary>
        /// The copy has its own Path, so changing it leaves this instance alone until Save is
        /// called on the copy.
        /// </summary>
        public IDLKitDataManagerConfiguration Clone()
        {
            return new XMLDataManagerIniConfiguration { Path = Path };
        }

        public void Save()
        {
            DLKitIni.XMLDataManager.Path = Path;
        }
    }
}
