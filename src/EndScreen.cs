using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndScreen : Interface
{
    public Text uiText;

    public Scrollbar scrollBar;
    public GameObject scrollButton;
    public RectTransform containerRectTransform;
    public ContentSizeFitter containerSizeFitter;
    public VerticalLayoutGroup scrollVerticalLayout;
    LayoutElement scrollLayoutElement;
    RectTransform scrollRectTransform;

    ScrollRect scrollRect;

    RectTransform parentRectTransform;

    //called just before start
    public void Awake()
    {
        parentRectTransform = GetComponent<RectTransform>();
        scrollRect = scrollVerticalLayout.gameObject.GetComponent<ScrollRect>();
        scrollLayoutElement = scrollVerticalLayout.gameObject.GetComponent<LayoutElement>();
        scrollRectTransform = scrollVerticalLayout.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Handles setting the view active when entering END state
    /// </summary>
    /// <param name="newState">The new state of the game</param>
    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        //when true, show view
        if (newState == GameMasterModel.GameStates.END)
        {
            Show();
        }
        else // false
        {
            Hide();
        }
    }

    //when showing, write the story
    //when showing, start the coroutine to resize
    public override void Show()
    {
        //deal with UI
        uiText.text = " ";
        // Cleared first so the layout sees a text change even when the story is the same.
        uiText.text = gameMasterModel.QuestLog.WriteStory();

        //show canvas
        base.Show();

        //start coroutine
        StartCoroutine(CheckSize());
    }

    public void Update()
    {
        //handle the scroll bar
        if (scrollBar.size >= 0.98f && scrollButton.activeSelf == true)
        {
            scrollButton.SetActive(false);
        }
        else if (scrollBar.size <= 0.98f && scrollButton.activeSelf == false)
        {
            scrollButton.SetActive(true);
        }
        
    }

    //when clicked, go to the main menu
    public void ButtonEndTheEnd()
    {
        SetVoidDelegate(gameMasterModel.StartMainMenu);
        FadeAndChangeState();
    }

    //coroutine to allow the scrollBar to show up
    IEnumerator CheckSize()
    {
        //make sure you can tell whats happening
        containerSizeFitter.enabled = true;
        scrollVerticalLayout.enabled = true;
        // Zeroed so the natural size is measured, not the limits set by a previous showing.
        scrollLayoutElement.minWidth = 0;
        scrollLayoutElement.minHeight = 0;

        // Waits for layout to finish so sizeDelta holds the fitted height.
        yield return new WaitForEndOfFrame();

        //if the story is to tall, we need a scrollbar
        //otherwise everything looks correct
        if (containerRectTransform.sizeDelta.y >= parentRectTransform.rect.height)
        {
            //need to do stuff
            containerSizeFitter.enabled = false;
            // For example, a parent 1000 high caps the container at 900 and the scroll area below
            // at 800, leaving room for the buttons.
            containerRectTransform.sizeDelta = new Vector2(containerRectTransform.sizeDelta.x, parentRectTransform.rect.height * 0.9f);

            float width = scrollRectTransform.sizeDelta.x;

            // The layout group is turned off so it does not override the fixed width set next.
            scrollVerticalLayout.enabled = false;

            scrollLayoutElement.minWidth = width;
            // The child's, not the scroll area's own, which already has this width.
            RectTransform s = (RectTransform)scrollLayoutElement.transform.GetChild(0);
            s.sizeDelta = new Vector2(width, s.sizeDelta.y);

            scrollLayoutElement.minHeight = parentRectTransform.rect.height * 0.8f;
        }
    }

    public void ScrollButton()
    {
        // Steps a tenth of the content toward the bottom, never below 0.
        scrollRect.verticalNormalizedPosition = Mathf.Max(0, scrollRect.verticalNormalizedPosition - 0.1f);
    }


}
