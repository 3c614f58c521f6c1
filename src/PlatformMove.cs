using UnityEngine;

// for moving platform giro
public class PlatformMove : MonoBehaviour
{
    /// <summary>
    /// Fetched but not used in this class.
    /// </summary>
    Rigidbody2D m_rb2d;

    private void Awake()
    {
        m_rb2d = GetComponent<Rigidbody2D>();
    }
}
