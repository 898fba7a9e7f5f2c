/*
 * Gives each subclass type a static Instance that holds the last object to run Awake, set after
 * the base applies its materials. On destroy, it is cleared only if it still refers to that
 * object.
 */
using UnityEngine;

public class MissionEnvironmentModifierSingleton<T> : MissionEnvironmentModifier where T : MissionEnvironmentModifierSingleton<T>
{
    private static T s_instance = null;

    public static T Instance
    {
        get { return s_instance; }
    }

    protected override void Awake()
    {
        base.Awake();

        s_instance = (T)this;
    }

    protected override void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
    }
}
