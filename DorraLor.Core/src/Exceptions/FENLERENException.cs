using System;

namespace DorraLor.Core.Exceptions
{
    /// <summary>
    /// An error whose message is meant for the user as it is.
    /// </summary>
    public class FENLERENException : ApplicationException
    {
        public FENLERENException(string message) : base(message) { }
    }

    public static class ErrorStrings
    {
        public const string ErrorMySQLConnector = "The MySQL ADO.NET provider (invariant name MySql.Data.MySqlClient) is not registered.";
    }
}
