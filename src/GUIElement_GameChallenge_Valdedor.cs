/*
 * Fills one list row from either a challenge or a mission medal. Assigning the Challenge or Medal
 * property stores it and, when the value tests true, rebuilds the description, completion star,
 * progress counter and dark overlay. SizeOffset reports the row size, which grows when the
 * description wraps.
 */
using UnityEngine;

public class GUIElement_GameChallenge_Valdedor : GUIElement_Base
{
    public UILabel descriptionLabel;
    public UISprite starSprite;
    public UISprite darkSprite;
    public UISprite bgSprite;
    public GameObject countContainer;
    public UILabel countLabel;

    private Challenge m_challenge;
    private MissionMedal m_medal;

    public Challenge Challenge
    {
        get { return m_challenge; }
        set
        {
            m_challenge = value;
            if (value)
            {
                SetupChallenge();
            }

        }
    }

    private void SetupChallenge()
    {
        int cacheChallengeValue = 0;
        bool showCount = false;
        descriptionLabel.text = m_challenge.Description;
        starSprite.gameObject.SetActive(m_challenge.IsComplete);

        // A counter appears only for unfinished count challenges that need more than one. For
        // example, a saved value of 3 with a requirement of 5 shows "3/5", and 0 is shown instead
        // when progress is not saved.
        if (!m_challenge.IsComplete && m_challenge is Challenge_Count)
        {
            Challenge_Count t_challenge = (m_challenge as Challenge_Count);
            showCount = (t_challenge.countRequirements.count > 1);
            // Reset to -1 on every call, so the label below is rewritten unless Count is itself
            // -1.
            cacheChallengeValue = -1; // force refresh
            int challengeValue = SaveGameManager.GetChallengeValue(t_challenge.name);
            if (t_challenge.countRequirements.count > 1 && t_challenge.Count != cacheChallengeValue)
            {
                countLabel.text = string.Format("{0}/{1}", (t_challenge.countRequirements.persistentMode == PersistentMode.DoNotSave) ? 0 : challengeValue, t_challenge.countRequirements.count);
                cacheChallengeValue = t_challenge.Count;
            }
        }

        countContainer.gameObject.SetActive(showCount);

        // The container sits at x=360 when shown and x=290 when hidden, keeping its y and z.
        if (countContainer.activeSelf)
            countContainer.gameObject.transform.localPosition = new Vector3(360, countContainer.gameObject.transform.localPosition.y, countContainer.gameObject.transform.localPosition.z);
        else
            countContainer.gameObject.transform.localPosition = new Vector3(290, countContainer.gameObject.transform.localPosition.y, countContainer.gameObject.transform.localPosition.z);



        // The dark overlay marks rows that have neither a counter nor a completion star.
        darkSprite.gameObject.SetActive(!showCount && !m_challenge.IsComplete);
    }

    public MissionMedal Medal
    {
        get { return m_medal; }
        set
        {
            m_medal = value;
            if (value)
            {
                SetupMedal();
            }
        }
    }

    private void SetupMedal()
    {
        GUIUtils.SetTerm(descriptionLabel, m_medal.Description);
        countContainer.SetActive(false);
        starSprite.gameObject.SetActive(m_medal.IsComplete);
        // Reads the star's isActiveAndEnabled, which is also false while this row is inactive in
        // the hierarchy, so the overlay then shows even for a completed medal.
        darkSprite.gameObject.SetActive(!starSprite.isActiveAndEnabled);
    }

    public override Vector2 SizeOffset
    {
        get
        {

            // A description taller than 56 units makes the row 158 high instead of 102.
            if (descriptionLabel.height > 56)
            {
                return new Vector2(bgSprite.width, 158f);
            }

            return new Vector2(bgSprite.width, 102f);
        }
    }
}
