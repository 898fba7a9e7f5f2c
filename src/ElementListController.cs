/*
 * Builds and animates the challenge rows shown under a hub item-progress element. The controller
 * is a lazily created singleton whose instance getter runs Init once, creating the category map
 * and caching the hub profile screen. Dispose clears both the map and the static reference.
 * CreateCategory finds or creates the ItemListCategory child list, and the CreateItemElement
 * overloads fill it with one row per challenge and per medal. The tween and coroutine helpers
 * share cDuration, so moves, height changes and delayed clears finish together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElementListController
{
    private static ElementListController _instance;
    public ListView listView;
    enum CategoryTab
    {
        NONE,
        MISSION_MAIN_PENGUINPEAKS,
        MISSION_MAIN_JURASSICLARK,
        MISSION_MAIN_TWISTERCANYON,
        MISSION_MAIN_MONSTERMOUNTAIN,
        MISSION_MAIN_NORTHPOLE,
        COSTUME,
        EQUIPMENT,
        VEHICLE
    };
    CategoryTab rootType = CategoryTab.NONE;
    private IDictionary<CategoryTab, GUIElement_HubItemProgress> dicCategory;

    public static ElementListController instance
    {
        get
        {
            // Init runs only when a new controller is built here.
            if (_instance == null)
            {
                _instance = new ElementListController();
                _instance.Init();
            }
            return _instance;
        }
    }
    private void OnHubItemProgressButtonClicked(GUIButton button)
    {

    }
    private bool isMove;
    /// <summary>
    /// Clears isMove once a cDuration tween would have finished; the caller must start this as a
    /// coroutine.
    /// </summary>
    IEnumerator WaitforMove()
    {
        yield return new WaitForSeconds(cDuration);
        isMove = false;
    }
    private readonly float cDuration = 0.5f;//0.25+0.25  
    /// <summary>
    /// Waits out the same cDuration before clearing, so rows are not removed while they are still
    /// animating.
    /// </summary>
    IEnumerator WaitforClearElements(GUIElementList elementList)
    {
        yield return new WaitForSeconds(cDuration);
        elementList.ClearElements();
    }
    private const string path = "Yodo1Extend/GUIElement_GameChallenge_Valdedor";
    private const float spacing = 105f;
    private Transform CreateCategory(GUIElement_HubItemProgress itemElement)
    {
        Transform listChilren = null;
        List<Transform> list = new List<Transform>();
        // Searches the element's hierarchy by name and takes a result only when there is exactly
        // one hit; zero hits or several hits fall back to a direct-child lookup.
        Finder.Find(itemElement.transform, list, new FinderByIteration(new FinderByIterationByName("ItemListCategory")));
        if (list.Count == 1)
        {
            listChilren = list[0];
        }
        else
        {
            listChilren = itemElement.transform.Find("ItemListCategory");
        }
        // When no list exists, a child list is created at the element's origin with unit scale,
        // using the row prefab at path and custom alignment.
        if (!listChilren)
        {
            GameObject eleListObj = new GameObject("ItemListCategory");
            eleListObj.transform.parent = itemElement.transform;
            eleListObj.transform.localPosition = Vector3.zero;
            eleListObj.transform.localScale = Vector3.one;
            GUIElementList eleList = eleListObj.AddComponent<GUIElementList>();
            eleList.elementPrefab = Resources.Load<GUIElement_GameChallenge_Valdedor>(path);
            eleList.alignment = GUIElementList.Alignment.Custom;
            eleList.spacing = 100;
            listChilren = eleListObj.transform;
        }
        return listChilren;
    }
    //移动到点
    void MoveToPos(GameObject button, Vector3 v3)
    {
        // The tween starts from the object's current position, so a move that is interrupted
        // partway continues from there instead of jumping.
        TweenPosition tpos = UITweener.Begin<TweenPosition>(button, cDuration);
        tpos.from = tpos.value;
        tpos.to = v3;


        if (cDuration <= 0f)
        {
            tpos.Sample(1f, true);
            tpos.enabled = false;
        }
        tpos.enabled = true;
    }
    //关联高度
    void MoveToPos(GameObject go, int to)
    {
        // Same pattern as the position move, but tweens the widget height to the given value.
        TweenHeight th = UITweener.Begin<TweenHeight>(go, cDuration);
        th.from = th.value;
        th.to = to;


        if (cDuration <= 0f)
        {
            th.Sample(1f, true);
            th.enabled = false;
        }
        th.enabled = true;
    }
    /// <summary>
    /// Returns the total number of rows added across all items in the set.
    /// </summary>
    private int CreateItemElement(GUIElementList elementList, ItemSet itemSet)
    {
        int result = 0;
        foreach (Item item in itemSet.itemsList)
        {
            result += this.CreateItemElement(elementList, item);
        }
        return result;
    }
    private int CreateItemElement(GUIElementList elementList, Item item)
    {
        int i = 0;
        List<GUIElement_GameChallenge_Valdedor> eleList = new List<GUIElement_GameChallenge_Valdedor>();
        // Hidden items add nothing and return 0.
        if (item.Hidden)
        {
            return 0;
        }
        int count = item.MaxStars;

        // Rows are added only for items whose MaxStars is above zero: one row per challenge, named
        // after that challenge, and one row per medal. Example: 2 challenges and 1 medal return 3.
        if (count > 0)
        {
            if (item.challenges != null)
            {
                for (int j = 0; j < item.challenges.Count; j++)
                {
                    GUIElement_GameChallenge_Valdedor element = elementList.AddElement<GUIElement_GameChallenge_Valdedor>();
                    element.name = item.challenges[j].name;
                    eleList.Add(element);
                    i++;
                    element.Challenge = item.challenges[j];
                }
            }
            if (item.Yodo1medals != null)
            {
                for (int j = 0; j < item.Yodo1medals.Count; j++)
                {
                    GUIElement_GameChallenge_Valdedor element = elementList.AddElement<GUIElement_GameChallenge_Valdedor>();
                    eleList.Add(element);
                    i++;
                    element.Medal = item.Yodo1medals[j];
                }
            }
        }

        return i;
    }
    GUIScreen_HubProfile hubProfile;
    void Init()
    {
        dicCategory = new Dictionary<CategoryTab, GUIElement_HubItemProgress>();
        hubProfile = GUIScreen.Get<GUIScreen_HubProfile>();
    }
    public void Dispose()
    {
        // Clearing the static reference makes the next instance access create and initialise a new
        // controller.
        dicCategory = null;
        ElementListController._instance = null;
    }
    private bool updateElement;
    public class ListView
    {

    }
}
