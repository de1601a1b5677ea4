using UnityEngine;

/// <summary>
/// File path helpers.
/// </summary>
public static class FileUtil
{
    /// <summary>
    /// StreamingAssets as a url for WWW, ending with "/" so an asset path can be appended.
    /// </summary>
    public static string streamingAssetPath
    {
        get { return "file://" + Application.streamingAssetsPath + "/"; }
    }
}
