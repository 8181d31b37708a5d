/*
 * Lays out one sprite icon per image under this object's transform and opens an app's URL when an
 * icon is tapped. CleanDrawPlace removes the icons and empties the three parallel lists, and
 * Redraw rebuilds every icon from the lists as they stand. Each icon gets a Touch component and a
 * 2D box on the Touch layer. MouseDown remembers the icon under the pointer, and MouseUp opens a
 * URL only when the pointer lifts over that same icon. The URL is found by the icon's index in
 * drawnIcons, which matches the lists because Redraw adds icons in list order.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// Draws the more-apps page under this object: an icon per image, iconsInRow to a row, the first
/// howManyFunForAllApps in rows of their own above the others. A tap on an icon opens its link.
/// The three lists go together: entry i of each is the same app.
/// </summary>
public class ImagePlacer : MonoBehaviour, TouchableInterface
{
    public List<Texture2D> imageList = new List<Texture2D>();
    public List<string> imageNames = new List<string>();
    public List<string> imageUrls = new List<string>();
    public int howManyFunForAllApps;

    public int iconsInRow = 3;
    public Vector2 spacing = new Vector2(2.5f, 2.5f);

    private readonly List<GameObject> drawnIcons = new List<GameObject>();
    private GameObject pressedIcon;

    public void CleanDrawPlace()
    {
        RemoveIcons();
        imageList.Clear();
        imageNames.Clear();
        imageUrls.Clear();
    }

    public void Redraw()
    {
        RemoveIcons();
        int row = 0, column = 0;
        for (var i = 0; i < imageList.Count; i++)
        {
            // A row ends when it is full or just before icon howManyFunForAllApps. With iconsInRow
            // 3 and a value of 2, icons 0-1 sit in row 0, icons 2-4 in row 1 and icon 5 in row 2.
            // The i > 0 test keeps a value of 0 from opening an empty first row.
            if (column == iconsInRow || (i > 0 && i == howManyFunForAllApps))
            {
                row++;
                column = 0;
            }
            var texture = imageList[i];
            var icon = new GameObject(imageNames[i]);
            icon.transform.SetParent(transform, false);
            // Column offsets centre a full row on the parent: with 3 icons and a spacing of 2.5,
            // they sit at -2.5, 0 and 2.5. A shorter row keeps the same left-aligned slots.
            icon.transform.localPosition = new Vector3((column - (iconsInRow - 1) / 2f) * spacing.x, -row * spacing.y, 0);
            icon.layer = LayerMask.NameToLayer("Touch");
            icon.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // Dividing by 100 matches the sprite's default of 100 pixels per unit, so the box
            // covers the visible icon.
            icon.AddComponent<BoxCollider2D>().size = new Vector2(texture.width / 100f, texture.height / 100f);
            icon.AddComponent<Touch>();
            drawnIcons.Add(icon);
            column++;
        }
    }

    private void RemoveIcons()
    {
        foreach (var icon in drawnIcons)
        {
            Destroy(icon);
        }
        // Clearing the list keeps IndexOf and IconAt from matching icons that are already
        // destroyed.
        drawnIcons.Clear();
    }

    public void MouseDown(Vector3 inputPosition)
    {
        pressedIcon = IconAt(inputPosition);
    }

    public void MouseUp(Vector3 inputPosition)
    {
        var icon = IconAt(inputPosition);
        // A tap counts only if the down and the up hit the same icon, so dragging off an icon and
        // releasing opens nothing.
        if (icon != null && icon == pressedIcon)
        {
            Application.OpenURL(imageUrls[drawnIcons.IndexOf(icon)]);
        }
        pressedIcon = null;
    }

    public void MouseDrag(Vector3 inputPosition) { }

    public void MouseOver(Vector3 InputPosition) { }

    public void MouseExit(Vector3 InputPosition) { }

    private GameObject IconAt(Vector3 inputPosition)
    {
        // The ray starts at the pointer's world point and runs along the camera's forward axis.
        // Colliders that are not this placer's icons are skipped, and the first icon hit wins.
        foreach (var hit in Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(inputPosition), Camera.main.transform.forward))
        {
            if (drawnIcons.Contains(hit.collider.gameObject))
            {
                return hit.collider.gameObject;
            }
        }
        return null;
    }
}
