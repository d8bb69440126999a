using System;
using System.Data.Common;
using System.Data;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    ///     Generate data access helper
    /// </summary>
    internal static class DataAccessHelper
    {       
        #region Internal Methods
        /// <summary>
        ///     Create database parameter with value
        /// </summary>
        /// <param name="dbCommand">command</param>
        /// <param name="parmName">parameter name</param>
        /// <param name="value">parameter value</param>
        /// <returns>database parameter</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, string value)
        {
            // The parameter comes from the command itself, so it has the provider's concrete type.
            DbParameter dbParameter = dbCommand.CreateParameter();

            dbParameter.ParameterName = parmName;
            dbParameter.DbType = DbType.String;
            dbParameter.Value = value;

            return dbParameter;
        }

        /// <summary>
        ///     Create database parameter with value
        /// </summary>
        /// <param name="dbCommand">command</param>
        /// <param name="parmName">parameter name</param>
        /// <param name="value">parameter value</param>
        /// <returns>database parameter</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, int value)
        {
            // Used for the 0/1 printable flag and primary keys in updates.
            DbParameter dbParameter = dbCommand.CreateParameter();

            dbParameter.ParameterName = parmName;
            dbParameter.DbType = DbType.Int32;
            dbParameter.Value = value;

            return dbParameter;
        }


        /// <summary>
        /// Sent as DbType.Boolean; the provider decides how true and false are stored.
        /// </summary>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, bool value)
        {
            DbParameter dbParameter = dbCommand.CreateParameter();

                dbParameter.ParameterName = parmName;
                dbParameter.DbType = DbType.Boolean;            
            dbParameter.Value = value;

            return dbParameter;
        }
        #endregion
    }
}
