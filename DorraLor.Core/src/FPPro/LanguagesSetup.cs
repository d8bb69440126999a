/*
 * Chooses the program's language and its Windows code page once, from the LanguageSetup value in
 * the general ini section, the first time the class is used. The static constructor matches that
 * value against three-letter codes. Both properties then return the result unchanged, so this
 * class never sees a later change to the ini setting.
 */
using DorraLor.Core.Strings;
namespace DorraLor.Core.FPPro
{
	public static class LanguagesSetup
	{
		private const string ENGLISH = "ENG";

		private const string CHINESE = "CHI";

		private const string DEUTSCH = "DEU";

		private const string ITALIANO = "ITA";

		private const string FRANCAIS = "FRA";

		private const string ESPAGNOL = "ESP";

		private const string PORTUGUES = "POR";

		private const string GREEK = "GRE";

		private const string RUSSIAN = "RUS";

		private const string POLSKI = "POL";

		private const string HRVATSKI = "HRV";

		private const string SLOVENSCINA = "SLO";

		private const string BULGARIAN = "BUL";

		private const string TURKISH = "TUR";

		private const string CATALA = "CAT";

		private const string CZECK = "CZE";

		/// <summary>
		/// Written only by the static constructor and read through CurrentFpProLanguage.
		/// </summary>
		private static LanguageSetup _currentLanguage;

		private static int _currentLanguageWindowsCodePage;

		public static LanguageSetup CurrentFpProLanguage
		{
			get
			{
				return LanguagesSetup._currentLanguage;
			}
		}

		public static int CurrentLanguageWindowsCodePages
		{
			get
			{
				return LanguagesSetup._currentLanguageWindowsCodePage;
			}
		}

		/// <summary>
		/// Runs once per application domain, before the first access to either property.
		/// </summary>
		static LanguagesSetup()
		{
			// These defaults stay when the setting is null or matches none of the codes. Matching
			// is exact and case-sensitive, so "eng" leaves Italian with 1252.
			LanguagesSetup._currentLanguage = LanguageSetup.ITALIANO;
			LanguagesSetup._currentLanguageWindowsCodePage = 1252;
			string languageSetup = FPProIni.General.LanguageSetup;
			switch (languageSetup)
			{
				case ITALIANO:
					LanguagesSetup._currentLanguage = LanguageSetup.ITALIANO;
					// Code page 1252 is the Windows Western European set, shared by the
					// Latin-script languages here.
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case ENGLISH:
					LanguagesSetup._currentLanguage = LanguageSetup.ENGLISH;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case DEUTSCH:
					LanguagesSetup._currentLanguage = LanguageSetup.DEUTSCH;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case FRANCAIS:
					LanguagesSetup._currentLanguage = LanguageSetup.FRANCAIS;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case ESPAGNOL:
					LanguagesSetup._currentLanguage = LanguageSetup.ESPAGNOL;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case PORTUGUES:
					LanguagesSetup._currentLanguage = LanguageSetup.PORTUGUES;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case GREEK:
					LanguagesSetup._currentLanguage = LanguageSetup.GREEK;
					// 1253 is the Windows Greek code page.
					LanguagesSetup._currentLanguageWindowsCodePage = 1253;
					break;
				case RUSSIAN:
					LanguagesSetup._currentLanguage = LanguageSetup.RUSSIAN;
					// 1251 is the Windows Cyrillic code page, also used for Bulgarian.
					LanguagesSetup._currentLanguageWindowsCodePage = 1251;
					break;
				case POLSKI:
					LanguagesSetup._currentLanguage = LanguageSetup.POLSKI;
					// 1250 is the Windows Central European code page, used for Polish, Croatian,
					// Slovenian and Czech.
					LanguagesSetup._currentLanguageWindowsCodePage = 1250;
					break;
				case HRVATSKI:
					LanguagesSetup._currentLanguage = LanguageSetup.HRVATSKI;
					LanguagesSetup._currentLanguageWindowsCodePage = 1250;
					break;
				case SLOVENSCINA:
					LanguagesSetup._currentLanguage = LanguageSetup.SLOVENSCINA;
					LanguagesSetup._currentLanguageWindowsCodePage = 1250;
					break;
				case BULGARIAN:
					LanguagesSetup._currentLanguage = LanguageSetup.BULGARIAN;
					LanguagesSetup._currentLanguageWindowsCodePage = 1251;
					break;
				case TURKISH:
					LanguagesSetup._currentLanguage = LanguageSetup.TURKISH;
					// 1254 is the Windows Turkish code page.
					LanguagesSetup._currentLanguageWindowsCodePage = 1254;
					break;
				case CATALA:
					LanguagesSetup._currentLanguage = LanguageSetup.CATALA;
					LanguagesSetup._currentLanguageWindowsCodePage = 1252;
					break;
				case CZECK:
					LanguagesSetup._currentLanguage = LanguageSetup.CZECK;
					LanguagesSetup._currentLanguageWindowsCodePage = 1250;
					break;
				case CHINESE:
					LanguagesSetup._currentLanguage = LanguageSetup.CHINESE;
					// 936 is the Windows code page for Simplified Chinese.
					LanguagesSetup._currentLanguageWindowsCodePage = 936;
					break;
			}
		}
	}
}
