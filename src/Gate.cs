/*
 * Slides a gate between its locked and unlocked local positions while spinning a gear. Setting
 * Lock animates the move. ImmediatelyLock and ImmediatelyUnLock jump straight to the end position
 * and cancel any running animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// for open and close gate
public class Gate : MonoBehaviour
{
    [SerializeField] Vector3 m_lock_position;
    [SerializeField] Vector3 m_unlock_position;

    Transform m_gear;
    Transform m_gate;

    bool m_is_lock = true;

    public bool Lock {
        get
        {
            return m_is_lock;
        }
        set
        {
            m_is_lock = value;
            GateUpdate();
        }
    }

    public void ImmediatelyLock()
    {
        m_is_lock = true;
        m_gate.localPosition = m_lock_position;
        StopAllCoroutines();
    }
    public void ImmediatelyUnLock()
    {
        m_is_lock = false;
        m_gate.localPosition = m_unlock_position;
        StopAllCoroutines();
    }

    void Awake()
    {
        m_gear = transform.Find("gear");
        m_gate = transform.Find("gate");
        m_lock_position = m_gate.localPosition;
        // The unlocked position mirrors x, so (2, 1, 0) becomes (-2, 1, 0). This overwrites any
        // serialized values with the starting layout.
        m_unlock_position = new Vector3(-m_lock_position.x, m_lock_position.y, m_lock_position.z);
    }

    private void GateUpdate()
    {

        // Stopping the running move first means a toggle halfway restarts from the gate's current
        // position.
        StopAllCoroutines();
        StartCoroutine(coroutineGateLock());
    }

    IEnumerator coroutineGateLock()
    {
        float speed_rot = 100;
        if (Lock)
        {
            // The gear turns one way when locking and the other way when unlocking.
            speed_rot = -100;
        }

        float speed_gate = 10;

        Vector3 start = m_gate.localPosition;

        Vector3 end = m_unlock_position;
        if (Lock)
        {
            end = m_lock_position;
        }

        float ElapsedTime = 0.0f;
        float TotalTime = 3.0f;

        // закрытие/открытие ворот с вращением шестерёнок
        while (Vector3.SqrMagnitude(m_gate.localPosition - end)>0.001f)
        {
            ElapsedTime += Time.deltaTime;
            // Because MoveTowards starts from a fixed point and its allowed distance grows as
            // ElapsedTime·10/3, the gate moves at a steady 3.33 units per second.
            m_gate.localPosition = Vector3.MoveTowards(start, end, ElapsedTime/ TotalTime * speed_gate);
            m_gear.Rotate(Vector3.forward * speed_rot * Time.deltaTime);
            yield return null;
        }

    }

}
