/*
 * getLocale returns an empty string; a native _getLocale import is declared beside it.
 */
using UnityEngine;

using System.Runtime.InteropServices;

public class XcodeBinding : MonoBehaviour
{
	
	[DllImport("__Internal")]
	private static extern string _getLocale();

	public static string getLocale ()
	{
		return string.Empty;
	}
}
