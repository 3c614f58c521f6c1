/*
 * Spawns the player prefab named in the PlayerPrefs key "CurrBall" at the spawner and hands it to
 * the camera through "SetTrsfToCam". It remembers the last checkpoint from "CheckPoint" messages.
 * On "Restart" it moves the player there, or back to the spawner, reactivates it and clears its
 * motion.
 */
using UnityEngine;
using UnityEngine.UI;

// class spawn player
public class SpawnerPlayer : MonoBehaviour
{
    // player
    Transform m_player;
    // current checkpoint
    CheckPoint m_curr_checkpoint;

    string m_curr_ball = "PlayerBall_v3";

    // Use this for initialization
    void Start()
    {
        if(PlayerPrefs.HasKey("CurrBall"))
        {
            m_curr_ball = PlayerPrefs.GetString("CurrBall");
        }

        // create player
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Player/"+ m_curr_ball);

        // An unknown or missing prefab name falls back to the default ball.
        if(prefab == null)
        {
            prefab = Resources.Load<GameObject>("Prefabs/Player/PlayerBall_v3");
        }

        GameObject player = Instantiate(prefab);

        m_player = player.transform;
        m_player.position = transform.position;
        // set transform for camera
        Messenger<Transform>.Broadcast("SetTrsfToCam", m_player);

    }

    private void OnEnable()
    {
        Messenger.AddListener("Restart", Restart);
        Messenger<CheckPoint>.AddListener("CheckPoint", CheckPointTake);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Restart", Restart);
        Messenger<CheckPoint>.RemoveListener("CheckPoint", CheckPointTake);
    }

    void Restart()
    {
        if (m_curr_checkpoint == null)
        {
            m_player.position = transform.position;
        }
        else
        {
            m_player.position = m_curr_checkpoint.transform.position;
        }

        // Reactivates the player, which may have been deactivated when it was destroyed.
        m_player.gameObject.SetActive(true);
        // Clears both linear and angular velocity so no motion carries over into the restart.
        m_player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        m_player.GetComponent<Rigidbody2D>().angularVelocity = 0;

        Messenger<Transform>.Broadcast("SetTrsfToCam", m_player);
    }

    void CheckPointTake(CheckPoint ch)
    {
        m_curr_checkpoint = ch;
    }
}
