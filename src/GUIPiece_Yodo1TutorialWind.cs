/*
 * A wind tutorial overlay. Like the trick overlay, it sets the snowboard flag, finds the
 * "snowboard" child and loads its background. Its Update advances a particle system and an
 * ellipsoid emitter by unscaled frame time and keeps the board at unit scale. Hiding deactivates
 * the object and drops the texture.
 */
using UnityEngine;

public class GUIPiece_Yodo1TutorialWind : GUIPiece {
    public GameObject boardNode;
    public GameObject skier;

    public GameObject circleParticle;
    public GameObject ellipParticle;

    public UITexture backgroundTexture;

    ParticleSystem particleSystem;
    EllipsoidParticleEmitter ellipsoidParticle;

	Transform Board;

    protected override void Awake()
    {
        base.Awake();
        // Both components are cached once here, so Update does not look them up on every frame.
        particleSystem = circleParticle.GetComponent<ParticleSystem>();
        ellipsoidParticle = ellipParticle.GetComponent<EllipsoidParticleEmitter>();
    }

    protected override void OnEnable()
    {
		skier.GetComponentInChildren<Animator> ().SetBool ("snowboard", true);
    }

    protected override void OnShowing()
    {
        for (int i = 0; i < boardNode.transform.childCount; i++)
        {
            if (boardNode.transform.GetChild(i).name == "snowboard")
            {
                Board = boardNode.transform.GetChild(i).transform;
                break;
            }
        }
        backgroundTexture.mainTexture = Resources.Load("Texture/gui_window_valdedor_tutorial") as Texture;
    }

    void Update()
    {
        // Advances the system and its children by the unscaled frame time without restarting it,
        // so the effect keeps moving while game time is slowed or stopped.
        particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        ellipsoidParticle.Simulate(Time.unscaledDeltaTime);
		Board.localScale = new Vector3 (1f, 1f, 1f);
    }
    protected override void OnHiding()
    {
        gameObject.SetActive(false);
        backgroundTexture.mainTexture = null;
    }

}
