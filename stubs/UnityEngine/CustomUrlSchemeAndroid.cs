// Stand-in for the URL-scheme plugin: which apps the phone has, and the query of the URL that another
// app opened this one with, which the plugin's Java side keeps in PlayerPrefs "UrlQuery".
using System.Collections.Generic;
using UnityEngine;

public class CustomUrlSchemeAndroid : MonoBehaviour
{
    /// <summary>None until the host installs one.</summary>
    public static readonly HashSet<string> installedPackages = new HashSet<string>();

    public static bool IsPackageInstalled(string packageName) => installedPackages.Contains(packageName);

    public static string GetLaunchedUrlQuery(bool clear = true)
    {
        string query = PlayerPrefs.GetString("UrlQuery");
        if (clear) PlayerPrefs.DeleteKey("UrlQuery");
        return query;
    }
}
