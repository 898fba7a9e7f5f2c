/*
 * Drives a gift-shop button's look. Init sets the label and, if the button is enabled, starts a
 * periodic icon wobble and lifts the particle render queue to 3010; otherwise it stops the
 * particles. SetButtonUnable disables the button, darkens it and stops the wobble. OnDisable sets
 * the queue back to 3000.
 */
using UnityEngine;

public class GiftShopButton : MonoBehaviour
{
    public GUIButton m_button;
    public UISprite m_buttonPic;
    public UISprite m_iconPic;
    public UILabel m_label;
    public ParticleSystem m_particle;

    public enum GiftType
    {
        MAPGIFT = 0,
        RICHGIFT,
        LEVELlFULL
    }

    bool act = false;
    float duration = 0.08f;

    void Start()

    {

    }

    public void Init(GiftType type)
    {

        m_label.text = GUIUtils.GetTermTranslation("COMPLETE_CHALLENGES");

        if (!m_button.IsDisabled)
        {
            AddRotation(m_iconPic.gameObject);

            GameTools.SetRenderQueue<ParticleSystem>(m_particle, 3010);

        }
        else
        {

            DisableParticle();
        }
    }

    public void SetButtonUnable()
    {
        m_button.IsDisabled = true;

        DisableParticle();

        m_buttonPic.color = Yodo1SDKManager.instance.darkColor;
        m_iconPic.color = Yodo1SDKManager.instance.darkColor;
        m_label.color = Yodo1SDKManager.instance.darkColor;

        StopShake();
    }

    void StopShake()
    {
        CancelInvoke("ShakeGift");
        if (m_iconPic.GetComponent<TweenRotation>())
            m_iconPic.GetComponent<TweenRotation>().enabled = false;
        m_iconPic.transform.localEulerAngles = Vector3.zero;
    }

    void AddRotation(GameObject go)
    {
        // Ping-pongs between 15 and -10 degrees around z, each sweep lasting duration seconds.
        // With a duration of zero or less it jumps to the end pose and stays off.
        TweenRotation tweener = UITweener.Begin<TweenRotation>(go, duration);
        tweener.from = new Vector3(0f, 0f, 15f);
        tweener.to = new Vector3(0f, 0f, -10f);
        tweener.style = UITweener.Style.PingPong;

        if (duration <= 0f)
        {
            tweener.Sample(1f, true);
            tweener.enabled = false;
        }

        // Cancelled first so repeated calls keep a single schedule; ShakeGift then fires every 1.5
        // s after a 1.5 s delay.
        CancelInvoke("ShakeGift");
        InvokeRepeating("ShakeGift", 1.5f, 1.5f);

    }

    void ShakeGift()
    {
        // Turns the tween on and off on alternate calls, so the icon wobbles for 1.5 s, then rests
        // upright for 1.5 s.
        act = !act;
        m_iconPic.GetComponent<TweenRotation>().enabled = act;
        if (!act)
            m_iconPic.transform.localEulerAngles = Vector3.zero;

    }

    public void OnDisable()
    {
        GameTools.SetRenderQueue<ParticleSystem>(m_particle, 3000);
    }

    public void DisableParticle()
    {
        if (m_particle)
        {
            m_particle.Clear();
            m_particle.Stop();
        }
    }
}
