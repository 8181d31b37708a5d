#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#endregion

public class LoadLocaly : MonoBehaviour
{
    public ImagePlacer imagePlacer;

    private int howManyFunForAllApps;
    /// <summary>
    /// Once set, the message comes back on each new visit to the screen, because Update clears
    /// isShowingMessageNow whenever another screen is showing.
    /// </summary>
    private bool errorLoadingMoreApps = false;
    private bool errorLoadingGrownUps = false;

    public GrownUpsManager grownUpsStuffManager;

    public Button buttonForReturningForGrownUps;
    public Button buttonForReturning;
    public SpriteRenderer moreAppsImage;

    private bool isShowingMessageNow = false;

    /// <summary>
    /// The file name is cut from the URL the same way LoadFromInternet does, so it matches the name
    /// saved in "old".
    /// </summary>
    public void Begin(string xmlURL)
    {
        var index = xmlURL.LastIndexOf('/');
        var XMLfileName = xmlURL.Substring(index + 1);
        if (File.Exists(Application.persistentDataPath + "/old/" + XMLfileName))
        {
            var parser = new XMLParser();
            parser.ParseLinks(Application.persistentDataPath + "/old/" + XMLfileName);
            var imagesFromXml = parser.images;
            var linksFromXml = parser.imageLinks;
            howManyFunForAllApps = parser.howManyFunForAllApps;
            var moreAppsLinkFromXml = parser.moreAppsLink;
            // Reduced to the bare file name, for example "a/b/btn.png" gives "btn.png". An empty
            // link stays empty, since LastIndexOf returns -1 and Substring(0) keeps it, so
            // DownloadItems skips the button.
            index = moreAppsLinkFromXml.LastIndexOf('/');
            moreAppsLinkFromXml = moreAppsLinkFromXml.Substring(index + 1);
            // Names replace the URLs in the parser's list itself, matching the names that
            // LoadFromInternet used when saving.
            for (var i = 0; i < imagesFromXml.Count; i++)
            {
                index = imagesFromXml[i].LastIndexOf('/');
                imagesFromXml[i] = imagesFromXml[i].Substring(index + 1);
            }
            StartCoroutine(DownloadItems(moreAppsLinkFromXml, imagesFromXml, linksFromXml));
        }
        else
        {
            errorLoadingMoreApps = true;
        }
    }

    public void BeginForGronwUps(string xmlURLForGrownUps)
    {
        var index = xmlURLForGrownUps.LastIndexOf('/');
        var XMLfileName = xmlURLForGrownUps.Substring(index + 1);
        if (File.Exists(Application.persistentDataPath + "/oldGrownUps/" + XMLfileName))
        {
            var parser = new XMLParser();
            parser.ParseForGrownUps(Application.persistentDataPath + "/oldGrownUps/" + XMLfileName);
            grownUpsStuffManager.grownUpsTitle = parser.grownUpsTitle;
            grownUpsStuffManager.grownUpsContent = parser.grownUpsContent;
            grownUpsStuffManager.grownUpsIOS = parser.grownUpsIOS;
            grownUpsStuffManager.grownUpsGoogle = parser.grownUpsGoogle;
            grownUpsStuffManager.grownUpsAmazon = parser.grownUpsAmazon;
            grownUpsStuffManager.grownUpsWP8 = parser.grownUpsWP8;
            grownUpsStuffManager.LoadGrownUps();
        }
        else
        {
            errorLoadingGrownUps = true;

            // With no cached copy the manager is told to show its offline state as well as the
            // message.
            grownUpsStuffManager.NoInternetAndBackup();
        }
    }

    /// <summary>
    /// Subscribed to the message's OnComplete when it opens on the grown-ups screen.
    /// </summary>
    void OnMessageCloseForGrownUps()
    {
        buttonForReturningForGrownUps.OnPressAction();
    }

    void OnMessageClose()
    {
        buttonForReturning.OnPressAction();
    }
    
    /// <summary>
    /// Reads cached files from disk. yield return waits for each request to finish with no time
    /// limit. One failed image does not stop the loop, so later images are still added, but Redraw
    /// runs only if none failed.
    /// </summary>
    private IEnumerator DownloadItems(string MoreAppsLink, List<string> urls, List<string> links)
    {
        var error = false;
        
        
        if (!MoreAppsLink.Equals(string.Empty))
        {
            var tmpWWW = new WWW("file:///" + Application.persistentDataPath + "/old/" + MoreAppsLink);
            yield return tmpWWW;
            if (!string.IsNullOrEmpty(tmpWWW.error))
            {
                error = true;
                print("error loading");
            }
            else
            {
                var buttonTex = tmpWWW.texture;
                moreAppsImage.sprite =
                    Sprite.Create(buttonTex, new Rect(0, 0, buttonTex.width, buttonTex.height),
                        new Vector2(0.5f, 0.5f));

                MoreAppsButton.needMoreAppsButton = true;
            }
        }
        // Cleared after the button loads and before the images are appended, so the lists hold
        // only this cache's images.
        imagePlacer.CleanDrawPlace();
        for (var i = 0; i < urls.Count; i++)
        {
            var tmpWWW = new WWW("file:///" + Application.persistentDataPath + "/old/" + urls[i]);
            yield return tmpWWW;
            if (!string.IsNullOrEmpty(tmpWWW.error))
            {
                error = true;
                print("error loading");
            }
            else
            {
                // urls already hold bare names, so LastIndexOf returns -1 here and fileName equals
                // urls[i].
                var index = urls[i].LastIndexOf('/');
                var fileName = urls[i].Substring(index + 1);
                var tmpTex = tmpWWW.texture;
                imagePlacer.imageList.Add(tmpTex);
                imagePlacer.imageNames.Add(fileName);
                // links[i] is read by the same index, so links must have at least as many entries
                // as urls.
                imagePlacer.imageUrls.Add(links[i]);
            }
        }
        if (!error)
        {
            imagePlacer.howManyFunForAllApps = howManyFunForAllApps;
            imagePlacer.Redraw();
        }
        else
        {
            errorLoadingMoreApps = true;
        }
    }

    /// <summary>
    /// Polled every frame, so the message appears as soon as an error flag is set while its screen
    /// is showing.
    /// </summary>
    private void Update()
    {
        if ((SceneDivider.whichScreen.Equals("MoreApps") && errorLoadingMoreApps) 
            || (SceneDivider.whichScreen.Equals("GrownUps") && errorLoadingGrownUps))
        {
            ShowMessage();
        }
        else
        {
            isShowingMessageNow = false;
        }
    }

    /// <summary>
    /// isShowingMessageNow stays true until Update sees another screen, so the message opens once
    /// per visit.
    /// </summary>
    private void ShowMessage()
    {
        if (!isShowingMessageNow)
        {
            isShowingMessageNow = true;
            MobileNativeMessage msg = new MobileNativeMessage("No internet connection", "Sorry, you have no internet connection and previous page version is unavailable.", "Return");
            // Return presses the back button of the screen the message shows on.
            msg.OnComplete += SceneDivider.whichScreen.Equals("MoreApps") ? (Action)OnMessageClose : OnMessageCloseForGrownUps;
        }
    }
}
