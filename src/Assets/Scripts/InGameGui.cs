using UnityEngine;

/// <summary>
/// Adds nothing to InGameCanvas; its Start and Update are empty.
/// </summary>
public class InGameGui : InGameCanvas
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
