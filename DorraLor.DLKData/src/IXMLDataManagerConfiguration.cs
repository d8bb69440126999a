/*
 * XML data manager settings that hold only a Path.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IXMLDataManagerConfiguration
    {
        String Path { get; set; }
    }
}
