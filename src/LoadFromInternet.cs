/*
 * Fetches a remote XML catalogue and the images it lists into a "new" folder under
 * persistentDataPath, and only after every item arrives swaps that folder into the "old" cache and
 * has imagePlacer redraw. A second, shorter path fetches the grown-ups XML into "newGrownUps",
 * hands its parsed fields to grownUpsStuffManager and swaps it into "oldGrownUps". Any download
 * error or a 10-second stall empties the new folder and hands the same URL to LoadLocaly, which
 * rebuilds the screen from the cached copy. The isLoadingNow flags are set when a run starts and
 * cleared when it ends or falls back, and Update reads them every frame to show a native preloader
 * only on the matching screen.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#endregion

public class LoadFromInternet : MonoBehaviour
{
    /// <summary>
    /// Receives each downloaded texture, its file name and its link in three lists kept at the same
    /// index, then draws them in Redraw.
    /// </summary>
    public ImagePlacer imagePlacer;
    /// <summary>
    /// Gets a sprite built from the more-apps button image when that image downloads.
    /// </summary>
    public SpriteRenderer moreAppsImage;
    public GrownUpsManager grownUpsStuffManager;

    /// <summary>
    /// Held from ParseXML until AfterImageDownload, because the images download in between and
    /// imagePlacer only gets the value once the whole batch has succeeded.
    /// </summary>
    private int howManyFunForAllApps;
    /// <summary>
    /// xmlURL is kept so the fallback can pass it to LoadLocaly. XMLfileName is the text after the
    /// last '/', for example "a/b/apps.xml" gives "apps.xml"; with no '/' LastIndexOf returns -1
    /// and the whole URL is kept.
    /// </summary>
    private string xmlURL, XMLfileName;

    private string xmlURLForGrownUps, XMLfileNameForGrownUps;

    /// <summary>
    /// Read by Update each frame to decide whether the preloader should be up.
    /// </summary>
    private bool isLoadingNowMoreApps;
    private bool isLoadingNowGrownUps;

    /// <summary>
    /// Lets ShowLoading and HideLoading act once per change instead of once per frame.
    /// </summary>
    private bool isShowingLoaderNow = false;

    /// <summary>
    /// The "new" folder must already exist, since GetFiles throws on a missing directory. It is
    /// emptied first so leftovers from an earlier failed run are not later moved into "old".
    /// </summary>
    public void Begin(string xmlURL)
    {
        this.xmlURL = xmlURL;
        var index = xmlURL.LastIndexOf('/');
        XMLfileName = xmlURL.Substring(index + 1);

        StartLoadingMoreApps();
        DeleteDownloadedFiles("new");
        var tmpURL = new List<string>();
        tmpURL.Add(xmlURL);
        // First pass: no button link, a one-item list holding the XML, and no image placing;
        // success goes to AfterXMLDownload, which parses the saved file.
        StartCoroutine(DownloadItems(string.Empty, tmpURL, null, AfterXMLDownload, false));
    }

    public void BeginForGronwUps(string xmlURLForGrownUps)
    {
        this.xmlURLForGrownUps = xmlURLForGrownUps;
        var index = xmlURLForGrownUps.LastIndexOf('/');
        XMLfileNameForGrownUps = xmlURLForGrownUps.Substring(index + 1);

        StartLoadingGrownUps();
        DeleteDownloadedFiles("newGrownUps");
        var tmpURL = new List<string>();
        tmpURL.Add(xmlURLForGrownUps);
        // Only the XML is downloaded for grown-ups; success parses it through
        // AfterXMLDownloadForGrownUps.
        StartCoroutine(DownloadItemsForGrownUps(tmpURL, AfterXMLDownloadForGrownUps));
    }

    /// <summary>
    /// Downloads each URL in order into "newGrownUps". The timer adds scaled frame time, so at 60
    /// fps the 10-second limit is about 600 frames; on timeout the wait loop ends, this check stops
    /// the outer loop and nothing is saved for that URL.
    /// </summary>
    private IEnumerator DownloadItemsForGrownUps(
        List<string> urls, FileDownloader.AfterDownloadDelegate theDelegate)
    {
        var error = false;
        for (var i = 0; i < urls.Count; i++)
        {
            var tmpWWW = new WWW(urls[i]);
            var timer = 0.0f;
            var timeOut = 10.0f;
            while (!tmpWWW.isDone)
            {
                if (timer > timeOut)
                {
                    error = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            if (error) break;
            var index = urls[i].LastIndexOf('/');
            var fileName = urls[i].Substring(index + 1);
            if (!string.IsNullOrEmpty(tmpWWW.error))
            {
                error = true;
                print("error downloading");
            }
            else
            {
                SaveFile(Application.persistentDataPath + "/newGrownUps/" + fileName, tmpWWW.bytes);
            }
        }
        if (!error)
        {
            theDelegate();
        }
        else
        {
            DeleteDownloadedFiles("newGrownUps");
            EndLoadingGrownUps();
            // LoadLocaly is reached through the FileDownloader component's GameObject and reads
            // the "oldGrownUps" cache built by an earlier successful run.
            GetComponent<FileDownloader>().GetComponent<LoadLocaly>().BeginForGronwUps(xmlURLForGrownUps);
        }
    }

    /// <summary>
    /// WriteAllBytes creates or overwrites the file, but its folder must already exist.
    /// </summary>
    private void SaveFile(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// Used twice. The first call takes an empty moreAppsButtonLink to fetch only the XML. The
    /// second, from ParseXML, fetches the button image and every app image with needToPlaceImages
    /// true. With that flag set, links must have at least as many entries as urls, because links[i]
    /// is read by the same index.
    /// </summary>
    private IEnumerator DownloadItems(string moreAppsButtonLink, List<string> urls,
        List<string> links, FileDownloader.AfterDownloadDelegate theDelegate, bool needToPlaceImages)
    {
        var error = false;
        if (!moreAppsButtonLink.Equals(string.Empty))
        {
            var tmpWWW = new WWW(moreAppsButtonLink);
            var timer = 0.0f;
            var timeOut = 10.0f;
            while (!tmpWWW.isDone)
            {
                if (timer > timeOut)
                {
                    error = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            // Unlike the image loop, a timeout here does not stop the method. The unfinished request
            // is not read, and the error flag sends the whole batch to the cache fallback.
            var index = moreAppsButtonLink.LastIndexOf('/');
            var fileName = moreAppsButtonLink.Substring(index + 1);
            if (error || !string.IsNullOrEmpty(tmpWWW.error))
            {
                error = true;
                print("ERROR DOWNLOADING MORE APPS LINK");
            }
            else
            {
                SaveFile(Application.persistentDataPath + "/new/" + fileName, tmpWWW.bytes);

                // The saved bytes are decoded again into a texture, and the sprite covers the
                // whole texture with a centred pivot.
                var buttonTex = tmpWWW.texture;
                moreAppsImage.sprite =
                    Sprite.Create(buttonTex, new Rect(0, 0, buttonTex.width, buttonTex.height),
                        new Vector2(0.5f, 0.5f));

                // Static flag read elsewhere to know the button now has an image.
                MoreAppsButton.needMoreAppsButton = true;
            }
        }
        for (var i = 0; i < urls.Count; i++)
        {
            var tmpWWW = new WWW(urls[i]);
            var timer = 0.0f;
            var timeOut = 10.0f;
            while (!tmpWWW.isDone)
            {
                if (timer > timeOut)
                {
                    error = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            // A timeout leaves the request unread and stops the batch, so a partly downloaded set
            // never reaches the callback.
            if (error) break;
            var index = urls[i].LastIndexOf('/');
            var fileName = urls[i].Substring(index + 1);
            if (!string.IsNullOrEmpty(tmpWWW.error))
            {
                error = true;
                print("error downloading");
            }
            else
            {
                SaveFile(Application.persistentDataPath + "/new/" + fileName, tmpWWW.bytes);
                // The three appends keep imageList, imageNames and imageUrls aligned by index; one
                // failing image skips all three for that index.
                if (needToPlaceImages)
                {
                    var tmpTex = tmpWWW.texture;
                    imagePlacer.imageList.Add(tmpTex);
                    imagePlacer.imageNames.Add(fileName);
                    imagePlacer.imageUrls.Add(links[i]);
                }
            }
        }
        if (!error)
        {
            theDelegate();
        }
        else
        {
            print("ERROR!");
            // The partial batch is thrown away so a later success cannot move half of it into
            // "old".
            DeleteDownloadedFiles("new");
            EndLoadingMoreApps();
            GetComponent<FileDownloader>().GetComponent<LoadLocaly>().Begin(xmlURL);
        }
    }

    private void AfterXMLDownloadForGrownUps()
    {
        ParseXMLForGrownUps();
    }

    private void AfterXMLDownload()
    {
        ParseXML();
    }

    /// <summary>
    /// Fields are copied before LoadGrownUps so the manager builds from the fresh values.
    /// "oldGrownUps" is emptied before the move because MoveTo fails on an existing target file.
    /// </summary>
    private void ParseXMLForGrownUps()
    {
        var parser = new XMLParser();
        parser.ParseForGrownUps(Application.persistentDataPath + "/newGrownUps/" + XMLfileNameForGrownUps);
        grownUpsStuffManager.grownUpsTitle = parser.grownUpsTitle;
        grownUpsStuffManager.grownUpsContent = parser.grownUpsContent;
        grownUpsStuffManager.grownUpsIOS = parser.grownUpsIOS;
        grownUpsStuffManager.grownUpsGoogle = parser.grownUpsGoogle;
        grownUpsStuffManager.grownUpsAmazon = parser.grownUpsAmazon;
        grownUpsStuffManager.grownUpsWP8 = parser.grownUpsWP8;
        grownUpsStuffManager.LoadGrownUps();
        DeleteOldFiles("oldGrownUps");
        MoveFiles("newGrownUps", "oldGrownUps");
        // Static flag set only after the new files are in the cache.
        NextLevelName.isDownloadedGrownUps = true;
        EndLoadingGrownUps();
    }

    private void ParseXML()
    {
        var parser = new XMLParser();
        // images and imageLinks are full URLs, downloaded as they stand; their file names become
        // the names saved in "new".
        parser.ParseLinks(Application.persistentDataPath + "/new/" + XMLfileName);
        // With no more-apps link, nothing more is downloaded. The loading ends and the "new"
        // folder is not moved to "old".
        if (!parser.moreAppsLink.Equals(string.Empty))
        {
            var imagesFromXml = parser.images;
            var linksFromXml = parser.imageLinks;
            howManyFunForAllApps = parser.howManyFunForAllApps;
            var moreAppsLinkFromXml = parser.moreAppsLink;
            // Cleared before the download starts, because DownloadItems appends to imagePlacer's
            // lists rather than replacing them.
            imagePlacer.CleanDrawPlace();
            StartCoroutine(DownloadItems(moreAppsLinkFromXml, imagesFromXml, linksFromXml,
                AfterImageDownload, true));
        }
        else
        {
            print("NO MOREAPPS LINK");
            EndLoadingMoreApps();
        }
    }

    /// <summary>
    /// Runs only when the button and every image downloaded, so the cache is replaced only by a
    /// complete set. The count is handed over just before Redraw, which uses it.
    /// </summary>
    private void AfterImageDownload()
    {
        DeleteOldFiles("old");
        MoveFiles("new", "old");
        NextLevelName.isDownloadedMoreApps = true;
        EndLoadingMoreApps();
        imagePlacer.howManyFunForAllApps = howManyFunForAllApps;
        imagePlacer.Redraw();
    }

    /// <summary>
    /// Deletes files only; subfolders are left in place.
    /// </summary>
    private void DeleteOldFiles(string folderName)
    {
        var directory = new DirectoryInfo(Application.persistentDataPath + "/" + folderName + "/");
        var oldFiles = directory.GetFiles();
        foreach (var file in oldFiles)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Leaves "new" empty. Any file already in the target folder
    /// makes MoveTo throw, which is why DeleteOldFiles runs first.
    /// </summary>
    private void MoveFiles(string newFolderName, string oldFolderName)
    {
        var directory = new DirectoryInfo(Application.persistentDataPath + "/" + newFolderName + "/");
        var files = directory.GetFiles();
        foreach (var file in files)
        {
            file.MoveTo(Application.persistentDataPath + "/" + oldFolderName + "/" + file.Name);
        }
    }

    private void DeleteDownloadedFiles(string folderName)
    {
        var directory = new DirectoryInfo(Application.persistentDataPath + "/" + folderName + "/");
        var toDelfiles = directory.GetFiles();
        foreach (var file in toDelfiles)
        {
            file.Delete();
        }
    }

    private void StartLoadingMoreApps()
    {
        isLoadingNowMoreApps = true;
    }

    private void StartLoadingGrownUps()
    {
        isLoadingNowGrownUps = true;
    }

    private void EndLoadingGrownUps()
    {
        isLoadingNowGrownUps = false;
    }

    private void EndLoadingMoreApps()
    {
        isLoadingNowMoreApps = false;
    }

    /// <summary>
    /// The preloader opens only on a false-to-true change of isShowingLoaderNow, so a
    /// frame-by-frame call does not stack preloaders.
    /// </summary>
    private void ShowLoading()
    {
        if (!isShowingLoaderNow)
        {
            isShowingLoaderNow = true;
            MNP.ShowPreloader("Loading", "Please wait, while page is being downloaded.");
        }
    }

    private void HideLoading()
    {
        if (isShowingLoaderNow)
        {
            isShowingLoaderNow = false;
            MNP.HidePreloader();
        }
    }

    /// <summary>
    /// Leaving the screen hides the preloader while the download keeps running; returning shows it
    /// again if loading has not ended.
    /// </summary>
    private void Update()
    {
        if ((SceneDivider.whichScreen.Equals("MoreApps") && isLoadingNowMoreApps) ||
            (SceneDivider.whichScreen.Equals("GrownUps") && isLoadingNowGrownUps))
        {
            ShowLoading();
        }
        else
        {
            HideLoading();
        }
    }
}
