/*
 * Plane component that PlaneCom attaches and disposes when it is destroyed; its callbacks and
 * Dispose have empty bodies.
 */
using UnityEngine;

public class PlaneAnimCom : MonoBehaviour
{
    private void Awake()
    {
       
    }
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }

    public void Dispose()
    {

    }
}
