/*
 * A tutorial overlay that loads its background texture from Resources on each showing and clears
 * the reference on hiding, so the texture is only held while it is shown.
 */
using UnityEngine;

public class GUIPiece_Yodo1TutorialHand : GUIPiece
{
    public UITexture backgroundTexture;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        backgroundTexture.mainTexture = Resources.Load("Texture/gui_window_valdedor_tutorial") as Texture;
    }

    protected override void OnHiding()
    {
        base.OnHiding();
        backgroundTexture.mainTexture = null;
    }
}
