using UnityEngine;

/// <summary>
/// An object that SortDragableObjects.cs orders by depth: its lowest point on screen.
/// </summary>
public interface SortingOrderLowestPos {
	Vector3 LowestPosition { get; }
}
