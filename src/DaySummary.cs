using UnityEngine;

/// <summary>
/// Description:This script is for the advancement of day
/// </summary>
public class DaySummary : MonoBehaviour {

    /// <summary>
    /// Buttons and label are assigned in the inspector; this script does not use them yet.
    /// </summary>
    public UIButton yesBtn;
    public UIButton noBtn;
    public UILabel summarylbl;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
