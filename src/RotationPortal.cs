using UnityEngine;

public class RotationPortal : MonoBehaviour
{
    public float m_rotate_angle = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The angle is in degrees per second; a negative value turns clockwise.
        transform.Rotate(new Vector3(0, 0, m_rotate_angle * Time.deltaTime));
    }
}
