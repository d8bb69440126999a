using System;
using System.Data;
using System.Data.Common;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// Internal class that containts static DataAccessHelper methods.
    /// </summary>
    static class DataAccessHelper
    {
        #region aggiungi parametro a dbcommand
        /// <summary>
        /// Builds a string parameter from the command's own provider, so the parameter type matches
        /// the connection it will run on. The parameter is returned but not added to the command;
        /// the caller still has to add it to Parameters.
        /// </summary>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, string value)
        {
            DbParameter param = dbCommand.CreateParameter();
            param.ParameterName = parmName;
            // DbType is set explicitly rather than inferred from the value, so a null string still
            // gets a string type.
            param.DbType = DbType.String;
            param.Value = value;
            return param;
        }
        /// <summary>
        /// Create an instance of integer DbParameter.
        /// </summary>
        /// <param name="dbCommand">The command that where the parameter will be added.</param>
        /// <param name="parmName">Parameter name.</param>
        /// <param name="value">Parameter value.</param>
        /// <returns>The parameter created.</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, int value)
        {
            // Same pattern as the string overload. The overload is chosen by the static type of
            // the argument, so passing a long or a decimal will not land here.
            DbParameter param = dbCommand.CreateParameter();
            param.ParameterName = parmName;
            param.DbType = DbType.Int32;
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Create an instance of boolean DbParameter.
        /// </summary>
        /// <param name="dbCommand">The command that where the parameter will be added.</param>
        /// <param name="parmName">Parameter name.</param>
        /// <param name="value">Parameter value.</param>
        /// <returns>The parameter created.</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, bool value)
        {
            DbParameter param = dbCommand.CreateParameter();
            param.ParameterName = parmName;
            // A bool is stored as DbType.Boolean; the provider maps it to its own boolean or bit
            // type.
            param.DbType = DbType.Boolean;
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Create an instance of double DbParameter.
        /// </summary>
        /// <param name="dbCommand">The command that where the parameter will be added.</param>
        /// <param name="parmName">Parameter name.</param>
        /// <param name="value">Parameter value.</param>
        /// <returns>The parameter created.</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, double value)
        {
            DbParameter param = dbCommand.CreateParameter();
            param.ParameterName = parmName;
            // A float argument widens to double and lands in this overload.
            param.DbType = DbType.Double;
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Create an instance of DateTime DbParameter.
        /// </summary>
        /// <param name="dbCommand">The command that where the parameter will be added.</param>
        /// <param name="parmName">Parameter name.</param>
        /// <param name="value">Parameter value.</param>
        /// <returns>The parameter created.</returns>
        internal static DbParameter CreateParameter(DbCommand dbCommand, string parmName, DateTime value)
        {
            DbParameter param = dbCommand.CreateParameter();
            param.ParameterName = parmName;
            // DbType.DateTime is used, so precision beyond what the provider's DateTime type keeps
            // may be lost on the way to the database.
            param.DbType = DbType.DateTime;
            param.Value = value;
            return param;
        }
        #endregion aggiungi parametro a dbcommand
    }
}
