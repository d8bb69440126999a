/// <summary> 
/// Description of IFPProIniMySqlSection this interface may be implemented 
///  by classes needing access to FPPro Ini files "MySQL section" . 
/// </summary> 
namespace DorraLor.Core.FPPro
{
	/// <summary>
	/// Implementers expose the MySQL section settings of an FPPro ini file; every value is handled
	/// as a string.
	/// </summary>
	public interface IFPProIniMySqlSection
	{
		string Db_Name { get; set; }

		string Db_Server_Name { get; set; }

		string Db_User { get; set; }

		string Db_Passord { get; set; }

		string Db_Option { get; set; }

		/// <summary>
		/// The port is kept as text, so callers must parse and check it themselves.
		/// </summary>
		string Db_Port { get; set; }
	}
}
