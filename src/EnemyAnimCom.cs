/*
 * Enemy animation component whose lifecycle methods do nothing.
 */
using UnityEngine;

public class EnemyAnimCom : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
