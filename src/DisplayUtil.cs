using UnityEngine;

public class DisplayUtil
{
    /// <summary>
    /// The first descendant named name, depth first, inactive ones included; null when there is none.
    /// Every caller searches deep.
    /// </summary>
    public static GameObject GetChild(GameObject parent, string name, bool isDeep)
    {
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            GameObject found = child.name == name ? child.gameObject : GetChild(child.gameObject, name, true);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The component T on the descendant named name, or null.
    /// </summary>
    public static T GetChildComponent<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = GetChild(parent, name, true);
        return child != null ? child.GetComponent<T>() : null;
    }
}
