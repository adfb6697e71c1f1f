/*
 * Static lookup tables filled elsewhere. GetStringName fetches a localized string by id and
 * substitutes the [N] placeholder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Fenvorix;

public class Data
{
	public static Dictionary<int, string> stringName = new Dictionary<int, string>();

	public static string GetStringName(StringName sn, string replaceTxt = null) {
		// The indexer throws on an unknown id. With replaceTxt "X", a template "[N] won" becomes
		// "X won"; a null or empty entry becomes "NoneString".
		string txt = stringName[(int)sn];
		if (!string.IsNullOrEmpty(txt)) {
			if (txt.Contains("[N]") && replaceTxt != null) {
				txt = txt.Replace("[N]", replaceTxt);
			}			
		} else if (txt == string.Empty || txt == null) {
			txt = "NoneString";
		}
		return txt;
	}
	/// <summary>
	/// Same lookup, keyed by a raw integer for ids used directly.
	/// </summary>
	public static string GetStringName(Int32 idx, string replaceTxt = null) {
		string txt = stringName[idx];
		if (!string.IsNullOrEmpty(txt)) {
			if (txt.Contains("[N]") && replaceTxt != null) {
				txt = txt.Replace("[N]", replaceTxt);
			}			
		} else if (txt == string.Empty || txt == null) {
			txt = "NoneString";
		}
		return txt;
	}
	
	public static Dictionary<int, string> firstName = new Dictionary<int, string>();
	public static Dictionary<int, string> lastName = new Dictionary<int, string>();
	public static Dictionary<int, string> engName = new Dictionary<int, string>();
	
	public static string strQuest;
}
