using UnityEngine;

/// <summary>
/// No behaviour yet; Start is empty, so multitouch settings are left unchanged.
/// </summary>
public class MultitouchDisabler : MonoBehaviour { public MultitouchDisabler() : base() { }
    // Use this for initialization
    void Start () { }
}
