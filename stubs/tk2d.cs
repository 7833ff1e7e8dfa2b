// Stand-in for 2D Toolkit (tk2d): sprites by name from their collections, text meshes and buttons.
// Nothing is drawn; host/ prints what they show.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData
{
    public tk2dSpriteDefinition[] spriteDefinitions;
}

public class tk2dSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;

    public void SetSprite(tk2dSpriteCollectionData collection, int id)
    {
        Collection = collection;
        spriteId = id;
    }

    /// <summary>Looks the name up in the current collection only; a missing name keeps the sprite.</summary>
    public void SetSprite(string name)
    {
        int id = Array.FindIndex(Collection.spriteDefinitions, d => d.name == name);
        if (id < 0)
            Console.WriteLine("Error: no sprite " + name + " in the collection of " + gameObject.name);
        else
            spriteId = id;
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = new Color(1, 1, 1, 1), color2 = new Color(1, 1, 1, 1);
    public bool useGradient;
}

/// <summary>A tap sends messageName, with value where there is one, to targetObject while the button is enabled.</summary>
public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName, value;

    public void Tap()
    {
        if (enabled)
            targetObject.SendMessage(messageName, value);
    }
}
