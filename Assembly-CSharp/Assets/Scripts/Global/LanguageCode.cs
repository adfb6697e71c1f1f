/*
 * Reports whether the current UI culture's language code is English.
 */
using System.Globalization;

//设备语言
public class LanguageCode {
	
	public static bool IsEn() {
		return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
	}
}
