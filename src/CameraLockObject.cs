/*
 * Marks an anchor point for CameraLock and holds the two GameObject references EnemyHealthLock and
 * HealthLock.
 */
using UnityEngine;

public class CameraLockObject : MonoBehaviour
{
    public GameObject EnemyHealthLock;
    public GameObject HealthLock;
}
