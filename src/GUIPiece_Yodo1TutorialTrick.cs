/*
 * A trick tutorial overlay with an animated skier. Enabling sets the animator's snowboard flag.
 * Showing finds the child named "snowboard" under boardNode and loads the background. StartTrick
 * raises the trick flag and records the real time. Update lowers the flag half a second later and
 * keeps the board at unit scale. Hiding deactivates the object and drops the texture.
 */
using UnityEngine;

public class GUIPiece_Yodo1TutorialTrick : GUIPiece
{
    public GameObject skier;
    public GameObject boardNode;
    public UITexture backgroundTexture;
    float TimeLast;
    float TimeBeginAction;
    Transform Board;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        skier.GetComponentInChildren<Animator>().SetBool("snowboard", true);
    }

    protected override void OnShowing()
    {
        for (int i = 0; i < boardNode.transform.childCount; i++)
        {
            // Only the first child with this exact name is used. Board must be found here before
            // Update can run.
            if (boardNode.transform.GetChild(i).name == "snowboard")
            {
                Board = boardNode.transform.GetChild(i).transform;
                break;
            }
        }
        backgroundTexture.mainTexture = Resources.Load("Texture/gui_window_valdedor_tutorial") as Texture;
    }

    public void StartTrick()
    {
        TimeBeginAction = Time.realtimeSinceStartup;
        skier.GetComponentInChildren<Animator>().SetBool("trick_right", true);
    }

    void Update()
    {
        // Real time is used, so the delay holds even when timeScale is paused. For example, if the
        // trick starts at 10.0 s, the flag is cleared on the first frame after 10.5 s.
        if (Time.realtimeSinceStartup > TimeBeginAction + 0.5f)
            skier.GetComponentInChildren<Animator>().SetBool("trick_right", false);
        // The scale is forced back to 1 on every frame, so other changes to the board's scale last
        // at most one frame.
        Board.localScale = new Vector3(1f, 1f, 1f);

    }
    protected override void OnHiding()
    {
        gameObject.SetActive(false);
        backgroundTexture.mainTexture = null;
    }

}
