/*
 * Version states of a data source, stored as bit flags so that several can be combined in one
 * value.
 */
using System;

namespace DorraLor.DLKData
{
    [Flags]
    public enum DataSourceVersionType
    {
        /// <summary>
        /// Zero means no flag is set. Each later value is a distinct power of two, so test for a
        /// state with a bitwise AND.
        /// </summary>
        Unknown = 0,
        Compatible = 1,
        DataSourceVersionToUpdate = 2,
        DataSourceSchemaToUpdateFrom_001_000_000_000 = 4,
        DataSourceSchemaToUpdateFrom_002_000_000_005 = 8,
        DataSourceSchemaToUpdateFrom_002_005_000_000 = 16,
        DataSourceSchemaToUpdateFrom_002_005_000_002 = 32,
        DataSourceSchemaToUpdateFrom_002_006_001_000 = 64
    }
}
