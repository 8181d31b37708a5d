#region

using System.Collections.Generic;
using System.Xml.Linq;

#endregion

/// <summary>
/// Reads the two feeds (the README shows both). More apps: a root with &lt;button&gt; (the More Apps
/// button's image), &lt;howManyFunForAllApps&gt; and one &lt;app&gt; per app with its &lt;image&gt; and
/// &lt;link&gt;. Grown ups: a root with &lt;title&gt;, &lt;content&gt;, &lt;ios&gt;, &lt;google&gt;,
/// &lt;amazon&gt; and &lt;wp8&gt;. A missing element reads as empty.
/// </summary>
public class XMLParser
{
    public List<string> images = new List<string>();
    public List<string> imageLinks = new List<string>();
    public int howManyFunForAllApps;
    public string moreAppsLink = string.Empty;

    public string grownUpsTitle, grownUpsContent, grownUpsIOS, grownUpsGoogle, grownUpsAmazon, grownUpsWP8;

    public void ParseLinks(string path)
    {
        var root = XDocument.Load(path).Root;
        moreAppsLink = Text(root, "button");
        howManyFunForAllApps = (int?)root.Element("howManyFunForAllApps") ?? 0;
        foreach (var app in root.Elements("app"))
        {
            images.Add(Text(app, "image"));
            imageLinks.Add(Text(app, "link"));
        }
    }

    public void ParseForGrownUps(string path)
    {
        var root = XDocument.Load(path).Root;
        grownUpsTitle = Text(root, "title");
        grownUpsContent = Text(root, "content");
        grownUpsIOS = Text(root, "ios");
        grownUpsGoogle = Text(root, "google");
        grownUpsAmazon = Text(root, "amazon");
        grownUpsWP8 = Text(root, "wp8");
    }

    private static string Text(XElement parent, string name)
    {
        return ((string)parent.Element(name) ?? string.Empty).Trim();
    }
}
