/*
 * Copies parentSprite's sprite name onto this object's UISprite every frame, in edit mode too.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class GUIIconShadow : MonoBehaviour
{
    public UISprite parentSprite;

    private UISprite m_sprite;
    
    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
    }
    
    public void Update()
    {
        m_sprite.spriteName = parentSprite.spriteName;
    }
}
