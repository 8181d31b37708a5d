#region

using System.IO;
using UnityEngine;

#endregion

/// <summary>
/// Starts both feed pages when the menu opens: online through LoadFromInternet, or from the cache
/// through LoadLocaly once NextLevelName says that page was already downloaded in this run. The
/// four cache folders are made first, since the loaders list and move the files in them.
/// </summary>
public class FileDownloader : MonoBehaviour
{
    public delegate void AfterDownloadDelegate();

    public string moreAppsXmlURL;
    public string grownUpsXmlURL;

    private void Start()
    {
        foreach (var folder in new[] { "new", "old", "newGrownUps", "oldGrownUps" })
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/" + folder);
        }
        if (NextLevelName.isDownloadedMoreApps)
        {
            GetComponent<LoadLocaly>().Begin(moreAppsXmlURL);
        }
        else
        {
            GetComponent<LoadFromInternet>().Begin(moreAppsXmlURL);
        }
        if (NextLevelName.isDownloadedGrownUps)
        {
            GetComponent<LoadLocaly>().BeginForGronwUps(grownUpsXmlURL);
        }
        else
        {
            GetComponent<LoadFromInternet>().BeginForGronwUps(grownUpsXmlURL);
        }
    }
}
