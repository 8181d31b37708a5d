#region

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// The grown-ups page: its title, its content and the store link for this platform (on Android,
/// Amazon's when amazonStore is set, else Google's).
/// </summary>
public class GrownUpsManager : MonoBehaviour
{
    public string grownUpsTitle, grownUpsContent, grownUpsIOS, grownUpsGoogle, grownUpsAmazon, grownUpsWP8;

    public Text titleText, contentText, linkText;
    public bool amazonStore;

    public void LoadGrownUps()
    {
        titleText.text = grownUpsTitle;
        contentText.text = grownUpsContent;
        linkText.text = StoreLink();
    }

    public void NoInternetAndBackup()
    {
        titleText.text = string.Empty;
        contentText.text = string.Empty;
        linkText.text = string.Empty;
    }

    private string StoreLink()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return grownUpsIOS;
            case RuntimePlatform.Android:
                return amazonStore ? grownUpsAmazon : grownUpsGoogle;
            case RuntimePlatform.WP8Player:
                return grownUpsWP8;
            default:
                return string.Empty;
        }
    }
}
