using UnityEngine;

/// <summary>
/// Touching the Instance is enough to create the GPS_manager singleton in the first scene.
/// </summary>
public class GPSInit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var obj = GPS_manager.Instance;
    }
}
