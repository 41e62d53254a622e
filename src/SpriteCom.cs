/*
 * Activates each object reached by IterateGameObject, other than this one, only if its name equals
 * the colour's enum name.
 */
using UnityEngine;

public class SpriteCom : MonoBehaviour
{
    public void SetColor(eColor c)
    {
        gameObject.IterateGameObject(delegate (GameObject child) 
        {
            if (child != gameObject)
            {
                child.SetActive(child.name.Equals(c.ToString()));
            }
        });
    }
}
