using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image that switches between named sprites of its own list and can be shown greyed out.
/// </summary>
[RequireComponent(typeof(Image))]
public class StatuImage : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> sprites = new List<Sprite>();

    [SerializeField]
    private Material grayMaterial;

    public Sprite GetSprite(string spriteName)
    {
        return sprites.Find(s => s != null && s.name == spriteName);
    }

    public void SetSprite(string spriteName)
    {
        GetComponent<Image>().sprite = GetSprite(spriteName);
    }

    public void SetGray(bool gray)
    {
        GetComponent<Image>().color = gray ? Color.gray : Color.white;
    }

    public Material GetGray()
    {
        return grayMaterial;
    }
}
