using UnityEngine;

/// <summary>
/// On the camera rig: follows the transform sent with "SetTrsfToCam", kept inside the map so the view
/// never shows past its edges.
/// </summary>
public class AutoFollowCamScript : MonoBehaviour
{
    // the map, read by MoveBackground too
    public Transform m_tiled_map_transform;

    TiledMapStates m_tiled_map_states;
    Transform m_target;

    void Start()
    {
        m_tiled_map_states = m_tiled_map_transform.GetComponent<TiledMapStates>();
    }

    void OnEnable()
    {
        Messenger<Transform>.AddListener("SetTrsfToCam", SetTarget);
    }

    void OnDisable()
    {
        Messenger<Transform>.RemoveListener("SetTrsfToCam", SetTarget);
    }

    void SetTarget(Transform target)
    {
        m_target = target;
    }

    void Update()
    {
        if (m_target == null || m_tiled_map_states == null)
        {
            return;
        }

        // half the view: orthographicSize is half its height, the width follows the screen aspect
        float half_height = Camera.main.orthographicSize;
        float half_width = half_height * Screen.width / Screen.height;

        // the map runs right and down from its top-left corner
        Vector3 corner = m_tiled_map_states.PositionMap;
        float x = Limit(m_target.position.x, corner.x + half_width, corner.x + m_tiled_map_states.WidthMap - half_width);
        float y = Limit(m_target.position.y, corner.y - Mathf.Abs(m_tiled_map_states.HeightMap) + half_height, corner.y - half_height);

        transform.position = new Vector3(x, y, transform.position.z);
    }

    // a map smaller than the view keeps the view at its middle
    float Limit(float value, float min, float max)
    {
        if (min > max)
        {
            return (min + max) / 2;
        }
        return value < min ? min : (value > max ? max : value);
    }
}
