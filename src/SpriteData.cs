/*
 * Maps sprite names to their slots in the sprites array, building the map on the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;
 

[ExecuteInEditMode]
public class SpriteData : MonoBehaviour
{
    public Sprite[] sprites;
    int indexS;
    Dictionary<string, int> Index = new Dictionary<string, int>();

    public Sprite[] SetSP
    {
        set { sprites = value; }
    }

    public Sprite GetSprite( string spName)
    {  
        // The map is built only once, so arrays assigned later through SetSP are not indexed.
        // Duplicate names throw.
        if (Index.Count == 0)
        {
            for (int i = 0; i < sprites.Length ; i++)
                Index.Add(sprites[i].name, i); 
        }

        if (Index.TryGetValue(spName, out indexS))
            return sprites[indexS];
        return null;
    } 
}
