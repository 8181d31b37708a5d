using UnityEngine;

/// <summary>
/// No behaviour yet; Start is empty, so multitouch settings are left unchanged.
/// </summary>
public class MultitouchDisabler : MonoBehaviour {
    // Use this for initialization
    void Start () { }
}
