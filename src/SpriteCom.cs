using UnityEngine;

/// <summary>
/// Shows only the child objects whose name equals the colour's enum name.
/// </summary>
public class SpriteCom : MonoBehaviour
{
    public void SetColor(eColor c)
    {
        gameObject.IterateGameObject(delegate (GameObject obj) 
        {
            if (obj != gameObject)
            {
                obj.SetActive(obj.name.Equals(c.ToString()));
            }
        });
    }
}
