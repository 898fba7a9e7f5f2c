/*
 * Runs the hub's photo gallery: a scrolling strip of screenshot thumbnails plus one large photo
 * that can be dragged, swiped, zoomed, shared or deleted. A small state machine drives the large
 * photo. Selecting a thumbnail moves it to LoadingPhoto, which waits for the texture before
 * tweening it in (ShowingPhoto) and then settling into IdlePhoto. Changing photos tweens the old
 * one out (HidingPhoto) and loads the new one when that tween ends. m_selectedIndex is shared by
 * every handler and is -1 when no photo is selected. Screen open/close hooks pause game time,
 * build and clear the list, and add and remove the share-result callback.
 */
using System;
using UnityEngine;

public class GUIScreen_HubPhotos : GUIScreen
{
    [Header("General")]
    public string titleText;
    public GUITransition[] transitions;
    public GUITransition shareButtonTransition;
    public GUITransition noPhotos;
    public UILabel indexLabel;

    [Header("Photo list")]
    public GUIElementList photoList;
    public UIScrollView scrollView;
    public UIPanel scrollPanel;
    /// <summary>
    /// Half the width of a thumbnail in list-local units. It pads the visibility band and offsets
    /// the viewport checks that decide whether a selected thumbnail is off screen.
    /// </summary>
    public float photoThumbnailVisibleHalfWidth = 120.0f;
    public float photoThumbnailVisibilityPadding = 200.0f;
    /// <summary>
    /// Momentum given to the scroll view when a selected thumbnail is active but past a screen
    /// edge. The sign is chosen per edge in SelectPhoto.
    /// </summary>
    public float photoListOffscreenMomentum = 0.25f;
    
    [Header("Current photo")]
    public UITexture photo;
    public Transform photoPivot;
    public GUITouchInteraction photoTouchInteraction;
    public GUIButton photoButton;
    public HoverRotate photoHover;
    public Transform photoEnterNode;
    public Transform photoShowNode;
    public Transform photoExitNode;
    public Transform photoLeftNode;
    public Transform photoRightNode;
    public UISprite photoBookendLeft;
    public UISprite photoBookendRight;
    /// <summary>
    /// Peak alpha of the bookend sprites, reached when a drag past the first or last photo hits the
    /// drag limit.
    /// </summary>
    public float photoBookendAlphaMax = 0.75f;
    public float photoShowTransitionDuration = 0.5f;
    public float photoHideTransitionDuration = 0.5f;
    public float photoMaximiseTransitionDuration = 0.5f;
    public float photoMinimiseTransitionDuration = 0.35f;
    public float photoMaximiseZoom = 1.5f;
    public float photoMinimiseZoom = 1.0f;
    /// <summary>
    /// Horizontal drag distance (DragX) beyond which IdlePhoto switches to the neighbouring photo.
    /// photoChangeSpeed is the release speed that does the same without reaching this distance.
    /// </summary>
    public float photoChangeDistance = 600.0f;
    public float photoChangeSpeed = 2000.0f;
    /// <summary>
    /// Zoom at or above which the photo becomes maximised. photoMinimiseZoomThreshold is the zoom
    /// at or below which it minimises again. Keep the minimise value below this one: zooms between
    /// the two leave the current mode unchanged, so the mode does not flicker near a single
    /// threshold.
    /// </summary>
    public float photoMaximiseZoomThreshold = 1.25f;
    public float photoMinimiseZoomThreshold = 1.1f;
    public GUITransition[] maximisedPhotoHideTransitions;
    public GUITransition[] maximisedPhotoShowTransitions;
    
    [Header("Buttons")]
    public GUIButton shareButton;
    public GUIButton deleteButton;

    [Header("Share")]
    public GUITransition sharingPopup;

    [Header("Delete")]
    public GUITransition deletePopup;
    public GUIButton deleteConfirmButton;

    [Header("Swipe buttons (disabled")]
    public float photoShareDeleteDistance = 200.0f;
    public float photoShareDeleteScreenEdgeBuffer = 0.1f;
    public float photoShareDeleteSpeed = 2000.0f;

    [Header("Audio")]
    public AudioSourceSettings audioSourceSettings;
    public Sound[] hidePhotoSounds;
    public Sound[] showPhotoSounds;
    public Sound[] zoomStretchSounds;
    /// <summary>
    /// Zoom level from which zooming in further plays a stretch sound. See the IdlePhoto state.
    /// </summary>
    public float zoomStretchThreshold = 3.5f;

    [Header("Camera")]
    public CameraTargetSettings cameraTargetSettings;
    public GoEaseType cameraEaseType = GoEaseType.CubicOut;
    public float cameraEaseDuration = 0.5f;

    [Header("Yodo1Buttons")]
    public GUIButton shareQqButton;
    public GUITransition shareQqButtonTransition;

    public GUIButton ShareWechatMomentButton;
    public GUITransition ShareWechatMomentButtonTransition;

    public GUIButton shareSinaButton;
    public GUITransition shareSinaButtonTransition;

    public GUIButton shareWeichatContactButton;
    public GUITransition shareWeichatContactButtonTransition;

    public GUIButton savePhotoToAlbumButton;
    public GUITransition savePhotoToAlbumTranisition;

    [Header("Share")]
    public string[] shareTextArray = { "SHARE_PHOTO_TEXT", "SHARE_PHOTO_TEXT", "SHARE_PHOTO_TEXT" };
    public GUITransition shareDescribeTransition;

    public string shareText = "SHARE_PHOTO_TEXT";
    public string shareTitle = "SHARE_PHOTO_TITLE";
    public string shareNativePromptText = "SHARE_PHOTO_NATIVEPROMPT";

    private enum State
    {
        None,
        Initialising,
        NoPhotos,
        LoadingPhoto,
        ShowingPhoto,
        IdlePhoto,
        Sharing,
        FinishSharing,
        MaximisingPhoto,
        MinimisingPhoto,
        HidingPhoto,
    }

    /// <summary>
    /// Called at the end of a share, both from PerformSharing and from CallbackShareReward. The
    /// FinishSharing state then waits one second before hiding the popup and returning to
    /// IdlePhoto.
    /// </summary>
    public void FinishSharing()
    {
        m_state.SetState(State.FinishSharing, false);
    }

    /// <summary>
    /// Index of the photo being hidden, recorded by HidePhoto so OnHidePhotoComplete can unload its
    /// image after the exit tween. -1 or an out-of-range value means there is nothing to unload.
    /// </summary>
    private int m_previousIndex = -1;
    /// <summary>
    /// Index of the selected thumbnail in photoList, or -1 for none. HidePhoto sets it to -1, and
    /// callers may then overwrite it with the next index before the hide completes.
    /// </summary>
    private int m_selectedIndex = -1;

    private SimpleStateMachine<State> m_state = new SimpleStateMachine<State>();

    public int SelectedIndex
    {
        get { return m_selectedIndex; }
    }

    /// <summary>
    /// Only takes over the camera while the hub is in the screen stack and the game-over screen is
    /// not. It then eases from the initial target to cameraTargetSettings at the mission start
    /// position, with the ease duration clamped to at least 0.1 s. Returning false leaves the
    /// camera to other handlers.
    /// </summary>
    public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
    {
        // Only do this if we are not running a mission
        if(!GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_GameOver>()) && GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Hub>()))
        {
            currentTarget.Copy(initialTarget);
            currentTarget.pos = Mission.Instance.StartPos;
            currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, Mathf.Max(0.1f, cameraEaseDuration));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Changes the selection and moves the big photo to match, acting on the current state. The
    /// enterNode is stored for ShowPhoto to use later. Selecting the current index does nothing. An
    /// out-of-range index, such as -1, hides the photo through the exit node and clears the
    /// selection.
    /// </summary>
    private void SelectPhoto(int index, Transform enterNode)
    {
        if(index == m_selectedIndex) 
            return;
        
        // Deselect the old thumbnail only when the old index is still a valid list position.
        if(m_selectedIndex >= 0 && m_selectedIndex < photoList.ElementCount)
        {
            GUIElement_HubPhotoThumbnail previousElement = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(m_selectedIndex);
            previousElement.IsSelected = false;
        }

        if(index >= 0 && index < photoList.ElementCount)
        {
            // Set the selected status on the thumbnail
            GUIElement_HubPhotoThumbnail element = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(index);
            element.IsSelected = true;
            element.IsNew = false;

            // Increment the view count on the thumbnail
            Singleton<ScreenshotManager>.Instance.AddScreenshotViewCount(element.ScreenshotId);

            // Tween to see the selected thumbnail
            if(!element.gameObject.activeSelf)
            {
                // Outside of active area
                scrollView.ResetPosition();
                scrollView.MoveAbsolute(new Vector3(-element.transform.TransformPoint(photoThumbnailVisibleHalfWidth * 0.5f, 0.0f, 0.0f).x, 0.0f));
                scrollView.RestrictWithinBounds(true);
            }
            else if(UICamera.mainCamera.WorldToViewportPoint(element.transform.TransformPoint(new Vector3(photoThumbnailVisibleHalfWidth, 0.0f))).x > 1.0f)
            {
                // Beyond the right edge of the screen
                scrollView.currentMomentum = new Vector3(-photoListOffscreenMomentum, 0.0f);
            }
            else if(UICamera.mainCamera.WorldToViewportPoint(element.transform.TransformPoint(new Vector3(-photoThumbnailVisibleHalfWidth, 0.0f))).x < 0.0f)
            {
                // Beyond the left edge of the screen
                scrollView.currentMomentum = new Vector3(photoListOffscreenMomentum, 0.0f);
            }

            // Read by ShowPhoto once loading completes, so the tween starts from the side the user
            // navigated towards.
            m_nextEnterNode = enterNode;

            // Change the photo
            switch(m_state.State)
            {
                case State.None:
                case State.Initialising:
                {
                    m_selectedIndex = index;
                    LoadPhoto();
                }
                break;

                // A photo is still loading, so release that image before loading the new one in
                // its place.
                case State.LoadingPhoto:
                {
                    GUIElement_HubPhotoThumbnail previousElement = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(m_selectedIndex);
                    Singleton<ScreenshotManager>.Instance.UnloadImage(photo, previousElement.ScreenshotId);

                    m_selectedIndex = index;
                    LoadPhoto();
                }
                break;

                case State.ShowingPhoto:
                case State.IdlePhoto:
                {
                    // HidePhoto must run before m_selectedIndex is assigned, because it copies the
                    // old index into m_previousIndex and sets the selection to -1. The new index
                    // written afterwards is what OnHidePhotoComplete loads once the exit tween
                    // ends. Moving to a higher index sends the current photo out to the left node.
                    // For example, going from 2 to 3 exits left while the new one enters from the
                    // right.
                    HidePhoto(index > m_selectedIndex ? photoLeftNode : photoRightNode, false);
                    m_selectedIndex = index;
                }
                break;
                
                // The exit tween is already running, so its completion will load whichever index
                // is stored last.
                case State.HidingPhoto:
                {
                    // Do nothing, just update the current index
                    m_selectedIndex = index;
                }
                break;
            }
        }
        else
        {
            // Order matters as above: HidePhoto clears the selection, and then the out-of-range
            // index is stored, so OnHidePhotoComplete loads nothing.
            HidePhoto(photoExitNode, false);
            m_selectedIndex = index;
        }
    }

    /// <summary>
    /// Starts loading the selected photo's texture and resets the big photo's pose. It requires
    /// m_selectedIndex to be a valid index. The LoadingPhoto state polls photo.mainTexture each
    /// update and calls ShowPhoto once it is set.
    /// </summary>
    private void LoadPhoto()
    {
        // Set the next state
        m_state.SetState(State.LoadingPhoto, false);

        // Load the new photo
        GUIElement_HubPhotoThumbnail element = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(m_selectedIndex);
        Singleton<ScreenshotManager>.Instance.LoadImage(photo, element.ScreenshotId);

        // Update the index label
        indexLabel.text = (photoList.ElementCount - m_selectedIndex).ToString();

        // Reset the hovering
        photoHover.enabled = false;
        photoHover.transform.localPosition = Vector3.zero;
        photoHover.transform.localRotation = Quaternion.identity;

        // Starting position
        photoPivot.position = photoEnterNode.position;

        // Clear all tweening
        Go.killAllTweensWithTarget(photoPivot);
        photoTouchInteraction.Reset();
        photoTouchInteraction.IsPressed = false;
    }

    /// <summary>
    /// Tweens the loaded photo from m_nextEnterNode to the show node. The target includes the
    /// current drag offset, so the hand-off to IdlePhoto, which positions the pivot from the show
    /// node plus drag every frame, does not jump.
    /// </summary>
    private void ShowPhoto()
    {
        // Set the next state
        m_state.SetState(State.ShowingPhoto, false);

        // Reset the touch interaction
        photoTouchInteraction.Reset();

        // Clear all tweening
        Go.killAllTweensWithTarget(photoPivot);

        // Starting position
        photoPivot.position = m_nextEnterNode.position;
        photoPivot.localScale = m_nextEnterNode.localScale;

        Go.to(photoPivot, photoShowTransitionDuration,
            new GoTweenConfig()
                .localPosition(photoShowNode.localPosition + new Vector3(photoTouchInteraction.DragX, photoTouchInteraction.DragY), false)
                .scale(photoShowNode.localScale, false)
                .setEaseType(GoEaseType.QuadOut)
                .onComplete(OnShowPhotoComplete));

        if(showPhotoSounds.Length > 0)
        {
            m_audio.PlayOneShot(showPhotoSounds[UnityEngine.Random.Range(0, showPhotoSounds.Length)].clip);
        }
    }

    /// <summary>
    /// The state is only advanced if it is still ShowingPhoto. This way a hide or share that
    /// started during the tween is not overwritten by IdlePhoto.
    /// </summary>
    private void OnShowPhotoComplete(AbstractGoTween tween)
    {
        if(m_state.State == State.ShowingPhoto)
            m_state.SetState(State.IdlePhoto, false);
        photoHover.enabled = true;
    }

    /// <summary>
    /// Moves the big photo off screen through exitNode and clears the selection, remembering it in
    /// m_previousIndex. When instant is true, the pivot is placed at the node and the completion
    /// runs at once, while m_selectedIndex is still -1. The state then stays HidingPhoto, and the
    /// caller must load any next photo itself.
    /// </summary>
    private void HidePhoto(Transform exitNode, bool instant = false)
    {
        // Set the next state
        m_state.SetState(State.HidingPhoto, false);

        // Hide the delete popup if visible
        deletePopup.Hide();
        // Closing the delete confirmation here keeps it from staying open over a different photo.
        deleteButton.IsSelected = false;

        // Deselect the previous element
        m_previousIndex = m_selectedIndex;
        m_selectedIndex = -1;

        // Clear all tweening
        Go.killAllTweensWithTarget(photoPivot);

        if(!instant)
        {
            Go.to(photoPivot, photoHideTransitionDuration,
                new GoTweenConfig()
                    .position(exitNode.position, false)
                    .scale(exitNode.localScale, false)
                .setEaseType(GoEaseType.QuadOut)
                .onComplete(OnHidePhotoComplete));

            if(hidePhotoSounds.Length > 0)
            {
                m_audio.PlayOneShot(hidePhotoSounds[UnityEngine.Random.Range(0, hidePhotoSounds.Length)].clip);
            }
        }
        else
        {
            photoPivot.position = exitNode.position;
            OnHidePhotoComplete(null);
        }
    }

    /// <summary>
    /// Runs when the exit tween ends, or immediately for instant hides. It first releases the
    /// hidden photo's image. Then, if a caller stored a valid index after HidePhoto, it begins
    /// loading that photo straight away.
    /// </summary>
    private void OnHidePhotoComplete(AbstractGoTween tween)
    {
        // If we did a quick select from the last selected to this new one, unload the photo after the animation has finished
        if(m_previousIndex >= 0 && m_previousIndex < photoList.ElementCount)
        {
            GUIElement_HubPhotoThumbnail previousElement = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(m_previousIndex);
            Singleton<ScreenshotManager>.Instance.UnloadImage(photo, previousElement.ScreenshotId);
        }

        // If we selected another screen then we need to jump immediately into loading that new photo
        if(m_selectedIndex >= 0 && m_selectedIndex < photoList.ElementCount)
        {
            LoadPhoto();
        }
    }

    /// <summary>
    /// Finds the clicked thumbnail's index. With nothing selected the photo comes from
    /// photoEnterNode. Otherwise it enters from the right for a higher index and from the left for
    /// a lower one. For example, selected 2 and clicked 5 enters from photoRightNode.
    /// </summary>
    private void OnScreenshotThumbnailClicked(GUIButton button)
    {
        int index = photoList.FindElementIndex<GUIElement_HubPhotoThumbnail>(s => s.button == button);
        Transform enterNode = m_selectedIndex == -1 ? photoEnterNode : ((index > m_selectedIndex) ? photoRightNode : photoLeftNode);
        SelectPhoto(index, enterNode);
    }

    /// <summary>
    /// Requires a valid m_selectedIndex. Called from the Sharing state once the popup has finished
    /// showing.
    /// </summary>
    private void PerformSharing()
    {
        GUIElement_HubPhotoThumbnail element = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(m_selectedIndex);
        Singleton<ScreenshotManager>.Instance.ShareScreenshot(element.ScreenshotId);
        m_state.SetState(State.FinishSharing, false);
    }

    /// <summary>
    /// Activates only thumbnails whose local x lies in a band around the clipped area of the scroll
    /// panel. With defaults 120 and 200, a clip offset of 0 and a width of 1024, the band is -320
    /// to 1224. Everything else is deactivated. SelectPhoto also relies on this active flag to
    /// detect off-screen thumbnails.
    /// </summary>
    private void UpdateThumbnailVisibility()
    {
        float minX = scrollPanel.clipOffset.x - (photoThumbnailVisibleHalfWidth + photoThumbnailVisibilityPadding);
        float maxX = scrollPanel.clipOffset.x + scrollPanel.width + photoThumbnailVisibilityPadding;

        for(int i = 0; i < photoList.ElementCount; i ++)
        {
            GUIElement_HubPhotoThumbnail element = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(i);
            element.gameObject.SetActive(element.transform.localPosition.x >= minX && element.transform.localPosition.x <= maxX);
        }
    }

    /// <summary>
    /// Toggles the big photo and the "no photos" notice based on whether the list is empty. When
    /// empty, it also hides the main, share and social share transitions.
    /// </summary>
    private void OnPhotoCountChanged()
    {
        bool hasPhotos = photoList.ElementCount > 0;
        photoPivot.gameObject.SetActive(hasPhotos);
        noPhotos.SetVisible(!hasPhotos, false);

        if(!hasPhotos)
        {
            checkSNSShare();
            GUITransitionUtils.HideAll(transitions);
            shareButtonTransition.Hide();
        }
    }

    /// <summary>
    /// Handles a press on the big photo, which only reacts for controller input. It toggles between
    /// maximised and minimised and resets the zoom to the matching level. Touch users change mode
    /// by pinching instead, through the zoom thresholds in IdlePhoto.
    /// </summary>
    private void OnPhotoClicked(GUIButton button)
    {
        // Only if we using the controller
        if(UICamera.currentScheme != UICamera.ControlScheme.Controller)
            return;
        
        if(m_isMaximised)
        {
            MinimisePhoto();
            photoTouchInteraction.zoom.Reset(photoMinimiseZoom);

        }
        else
        {
            MaximisePhoto();
            photoTouchInteraction.zoom.Reset(photoMaximiseZoom);
        }
    }

    /// <summary>
    /// Returning true consumes the navigation. While minimised, left and right move focus to the
    /// delete and share buttons. While maximised, they step to the neighbouring photo, stopping at
    /// the ends, and down is swallowed. Up, and down while minimised, return false so the default
    /// navigation applies.
    /// </summary>
    private bool OnPhotoNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
    {
        if(navigationDir == GUINavigationDir.Left)
        {
            if(!m_isMaximised)
            {
                UICamera.selectedObject = deleteButton.gameObject;
            }
            else if(m_selectedIndex > 0)
            {
                SelectPhoto(m_selectedIndex - 1, photoLeftNode);

            }
            return true;
        }
        else if(navigationDir == GUINavigationDir.Right)
        {
            if(!m_isMaximised)
            {
                UICamera.selectedObject = shareButton.gameObject; 
            }
            else if(m_selectedIndex < photoList.ElementCount - 1)
            {
                SelectPhoto(m_selectedIndex + 1, photoRightNode);
            }
            return true;
        }
        else if(navigationDir == GUINavigationDir.Down)
        {
            // Ignore the down navigatino if we are maximised
            if(m_isMaximised)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing when sharing is unavailable. Otherwise it shows the popup and enters the
    /// Sharing state, which performs the share after the popup's show duration.
    /// </summary>
    private void OnShareClicked(GUIButton button)
    {
        if (!ScreenshotManager.IsSharingAvailable())
            return;

        sharingPopup.Show();
        UICamera.selectedObject = sharingPopup.gameObject;

        m_state.SetState(State.Sharing, false);

        AnalyticsManager.SendEvent("photo_share_clicked");
    }

    private void OnDeleteClicked(GUIButton button)
    {
        // The delete button acts as a toggle: its selected flag decides whether the confirmation
        // popup is shown. Focus moves to the confirm button when it opens.
        deletePopup.SetVisible(button.IsSelected, false);

        if(button.IsSelected)
        {
            UICamera.selectedObject = deleteConfirmButton.gameObject;
        }
    }

    private void OnDeleteConfirmClicked(GUIButton button)
    {
        // The photo is hidden instantly so its image is unloaded before the screenshot data and
        // list element are removed.
        if(m_selectedIndex >= 0 && m_selectedIndex < photoList.ElementCount)
        {
            // Store the current selected index and hide the photo immediately
            int previousIndex = m_selectedIndex;
            HidePhoto(photoExitNode, true);

            // Delete the screenshot data
            GUIElement_HubPhotoThumbnail previousElement = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(previousIndex);
            Singleton<ScreenshotManager>.Instance.DeleteImage(previousElement.ScreenshotId);

            // Remove the existing screenshot from the list
            photoList.RemoveElementAt(previousIndex);
            photoList.UpdateElementPositions();

            // Pick the next photo that we want to go to after
            int index = Mathf.Min(previousIndex, photoList.ElementCount - 1);
            if(index >= 0)
            {
                // After the instant hide the state is still HidingPhoto, so SelectPhoto only
                // stores the index. LoadPhoto is therefore called explicitly to start loading it.
                SelectPhoto(index, index >= previousIndex ? photoRightNode : photoLeftNode);
                LoadPhoto();
                UICamera.selectedObject = photoButton.gameObject;
            }

            // Update based on whether the list is empty
            OnPhotoCountChanged();
            UpdateThumbnailVisibility();

            AnalyticsManager.SendEvent("photo_deleted");
        }

        deletePopup.Hide();
        deleteButton.IsSelected = false;

        // Reset the scroll view bounds
        scrollView.InvalidateBounds();
        scrollView.RestrictWithinBounds(false);
    }

    /// <summary>
    /// Any navigation away from the confirm button closes the delete popup. Left returns focus to
    /// the delete button, and every other direction returns it to the photo. It always returns true
    /// so the default navigation never runs.
    /// </summary>
    private bool OnDeleteConfirmNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
    {
        if(navigationDir == GUINavigationDir.Left)
        {
            deletePopup.Hide();
            deleteButton.IsSelected = false;
            UICamera.selectedObject = deleteButton.gameObject;
        }
        else
        {
            deletePopup.Hide();
            deleteButton.IsSelected = false;
            UICamera.selectedObject = photoButton.gameObject;
        }
        return true;
    }

    /// <summary>
    /// Node the next ShowPhoto tween starts from, set by SelectPhoto.
    /// </summary>
    private Transform m_nextEnterNode;

    private bool m_isMaximised = false;

    /// <summary>
    /// Enters maximised mode. The DragY default is set to minus the show node's y, so when the drag
    /// settles, the pivot's local y, which is the show node's y plus DragY, becomes 0. The zoom no
    /// longer springs back, hover is damped to a quarter, and the surrounding UI and title are
    /// hidden.
    /// </summary>
    private void MaximisePhoto()
    {        
        m_isMaximised = true;

        photoTouchInteraction.DragY.defaultValue = -photoShowNode.localPosition.y;
        photoTouchInteraction.zoom.defaultValue = photoMaximiseZoom;
        photoTouchInteraction.zoom.returnToDefault = false;
        photoHover.MagnitudeScale = 0.25f;
        
        GUITransitionUtils.HideAll(maximisedPhotoHideTransitions);
        GUITransitionUtils.ShowAll(maximisedPhotoShowTransitions);
        shareButtonTransition.Hide();

        GUIPiece.Get<GUIPiece_HubScreenTitle>().Hide();
    }

    /// <summary>
    /// Reverses MaximisePhoto: the drag and zoom defaults return to rest, zoom springs back, hover
    /// runs at full strength, and the UI returns. The share button is only shown again when sharing
    /// is available.
    /// </summary>
    private void MinimisePhoto()
    {
        m_isMaximised = false;

        photoTouchInteraction.DragY.defaultValue = 0.0f;
        photoTouchInteraction.zoom.defaultValue = photoMinimiseZoom;
        photoTouchInteraction.zoom.returnToDefault = true;
        photoHover.MagnitudeScale = 1.0f;
        
        GUITransitionUtils.ShowAll(maximisedPhotoHideTransitions);
        GUITransitionUtils.HideAll(maximisedPhotoShowTransitions);
        if (ScreenshotManager.IsSharingAvailable())
            shareButtonTransition.Show();

        GUIPiece.Get<GUIPiece_HubScreenTitle>().Show(string.Empty);
    }

    /// <summary>
    /// Runs before the screen appears. It pauses game time under the "gui_photos" key, which
    /// OnClosing restores to 1, and resets the state and list. The share callback added here is
    /// removed in OnClosed, so the two must stay paired.
    /// </summary>
    public override void OnOpening()
    {
        base.OnOpening();

        GUIPiece.Get<GUIPiece_HubScreenTitle>().SetTitleText(titleText);

        // Pause the game time
        TimeScaleManager.SetTimeScale("gui_photos", 0.0f);

        // Reset photo screen
        photoPivot.position = photoEnterNode.position;

        // Clear the list
        m_state.SetState(State.None, false);
        photoList.ClearElements();

        Yodo1SDKManager.instance.ShareCallback += CallbackShareReward;
    }

    /// <summary>
    /// Builds one inactive thumbnail per stored screenshot, then reverses and lays them out. It
    /// fixes the scroll bounds and activates the visible band. Setting the state to Initialising
    /// lets the first update after opening select photo 0.
    /// </summary>
    public override void OnOpened()
    {
        base.OnOpened();

        AnalyticsManager.SendEvent("open_photos");

        // Build the screenshot list
        foreach(ScreenshotManager.Screenshot screenshot in Singleton<ScreenshotManager>.Instance.Screenshots)
        {
            GUIElement_HubPhotoThumbnail element = photoList.AddElement<GUIElement_HubPhotoThumbnail>();
            element.ScreenshotId = screenshot.screenshotId;
            element.IsSelected = false;
            // A screenshot that has never been viewed is flagged as new.
            element.IsNew = screenshot.viewCount == 0;
            element.button.Clicked = OnScreenshotThumbnailClicked;
            element.button.navigation.up = photoButton.gameObject;
            element.gameObject.SetActive(false);
        }

        // Reverse the order so the newest is first
        photoList.ReverseElements();
        photoList.UpdateElementPositions();

        // Update the thumbnail list bounds
        scrollView.InvalidateBounds();
        scrollView.ResetPosition();
        scrollView.RestrictWithinBounds(true);
        // Baseline for OnUpdate's check of whether the list has scrolled since the last frame.
        m_prevScrollPanelX = scrollPanel.clipOffset.x;

        // Update the visibility of the thumbnails
        OnPhotoCountChanged();
        UpdateThumbnailVisibility();

        // Clear the current index
        m_selectedIndex = -1;
        // Seeds the previous zoom so the stretch-sound check in IdlePhoto compares against the
        // current zoom on its first frame.
        m_previousZoom = photoTouchInteraction.zoom;

        // Load in the first photo
        m_state.SetState(State.Initialising, false);
    }

    /// <summary>
    /// Undoes OnOpening's time pause, stops any sound, and puts the touch interaction and hover
    /// back to their minimised defaults in case the screen closes while maximised. All screenshots
    /// are then marked as viewed.
    /// </summary>
    public override void OnClosing()
    {
        base.OnClosing();

        // Restart the game time
        TimeScaleManager.SetTimeScale("gui_photos", 1.0f);

        // Kill audio
        m_audio.Stop();

        // Reset the touch interaction
        photoTouchInteraction.DragY.defaultValue = 0.0f;
        photoTouchInteraction.zoom.defaultValue = photoMinimiseZoom;
        photoTouchInteraction.zoom.returnToDefault = true;
        photoHover.MagnitudeScale = 1.0f;

        // Mark all screenshots as viewed
        Singleton<ScreenshotManager>.Instance.MarkAllScreenshotsViewed();
    }

    public override void OnClosed()
    {
        base.OnClosed();
        photoList.ClearElements();

        Yodo1SDKManager.instance.ShareCallback -= CallbackShareReward;
    }

    /// <summary>
    /// Always returns true, so Back is consumed here. When maximised it only minimises. Otherwise
    /// it hides the photo and pops the screen, unless the sharing popup is open, in which case Back
    /// is ignored.
    /// </summary>
    public override bool OnBack()
    {
        if(m_isMaximised)
        {
            MinimisePhoto();
            photoTouchInteraction.zoom.Reset(photoMinimiseZoom);
            UICamera.selectedObject = photoButton.gameObject;
        }
        else if(!sharingPopup.IsShowing)
        {
            // Hide photo
            HidePhoto(photoExitNode, false);
            noPhotos.Hide();

            // Go back
            GUIScreenManager.PopScreen();
        }

        return true;
    }

    /// <summary>
    /// Per-update handler for the state machine. stateRealTime is the real time spent in the
    /// current state, so these waits still run while OnOpening has game time paused.
    /// </summary>
    private void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
    {
        switch(state)
        {
            case State.Initialising:
                // Wait for the first frame before showing content
                if(stateRealTime > 0.0f)
                {
                    GUIPiece.Get<GUIPiece_HubScreenTitle>().Show(string.Empty);

                    // Load the first item if we have photos
                    if(photoList.ElementCount > 0)
                    {
                        // Show the required transitions
                        GUITransitionUtils.ShowAll(transitions);
                        checkSNSShare();
                        if (ScreenshotManager.IsSharingAvailable())
                            shareButtonTransition.Show();

                        // Show first photo
                        SelectPhoto(0, photoEnterNode);
                        UICamera.selectedObject = photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(0).button.gameObject;

                        // Update the thumbnail list bounds
                        scrollView.InvalidateBounds();
                        scrollView.ResetPosition();
                        scrollView.RestrictWithinBounds(true);
                        scrollView.currentMomentum = Vector3.zero;
                    }
                    else
                    {
                        // With no photos there is nothing to load. IdlePhoto only runs the
                        // per-frame photo handling on the hidden pivot.
                        m_state.SetState(State.IdlePhoto, false);
                    }
                }
                break;

            case State.LoadingPhoto:
                // Waits until the texture requested in LoadPhoto is assigned before animating the
                // photo in.
                if(photo.mainTexture)
                {
                    ShowPhoto();
                }
                break;

            case State.ShowingPhoto:
                // The show tween owns position and scale here, but scale is overwritten each frame
                // so a pinch during the tween still applies.
                photoPivot.transform.localScale = photoShowNode.localScale * photoTouchInteraction.zoom;
                break;

            case State.IdlePhoto:
            {
                photoPivot.transform.localPosition = photoShowNode.localPosition + new Vector3(photoTouchInteraction.DragX, photoTouchInteraction.DragY);
                photoPivot.transform.localScale = photoShowNode.localScale * photoTouchInteraction.zoom;
                
                bool showLeftBookend = false;
                bool showRightBookend = false;

                // Swiping left past photoChangeDistance, or letting go while moving left faster
                // than photoChangeSpeed, moves to the next photo. At the last photo, the right
                // bookend fades in instead. For example, DragX -700, distance 600 and limit.min
                // -800 give (700-600)/(800-600)*0.75 = 0.375 alpha.
                if(photoTouchInteraction.DragX.ToFloat() < -photoChangeDistance || (!photoTouchInteraction.IsPressed && photoTouchInteraction.DragX.Speed < -photoChangeSpeed))
                {
                    if(m_selectedIndex < photoList.ElementCount - 1)
                    {
                        SelectPhoto(m_selectedIndex + 1, photoRightNode);
                    }
                    else
                    {
                        showRightBookend = true;
                        photoBookendRight.alpha = (-photoTouchInteraction.DragX.ToFloat() - photoChangeDistance)/(-photoTouchInteraction.DragX.limit.min - photoChangeDistance) * photoBookendAlphaMax;
                    }
                }
                else if(photoTouchInteraction.DragX.ToFloat() > photoChangeDistance || (!photoTouchInteraction.IsPressed && photoTouchInteraction.DragX.Speed > photoChangeSpeed))
                {
                    if(m_selectedIndex > 0)
                    {
                        SelectPhoto(m_selectedIndex - 1, photoLeftNode);
                    }
                    else
                    {
                        showLeftBookend = true;
                        photoBookendLeft.alpha = (photoTouchInteraction.DragX.ToFloat() - photoChangeDistance)/(photoTouchInteraction.DragX.limit.max - photoChangeDistance) * photoBookendAlphaMax;
                    }
                }
                else if(!m_isMaximised && photoTouchInteraction.zoom.ToFloat() >= photoMaximiseZoomThreshold)
                {
                    MaximisePhoto();
                }
                else if(m_isMaximised && photoTouchInteraction.zoom.ToFloat() <= photoMinimiseZoomThreshold)
                {
                    MinimisePhoto();
                }
                else
                {
                    // The idle hover wobble is paused while the photo is being touched.
                    photoHover.enabled = !photoTouchInteraction.IsPressed;
                }

                // Stretch sound when zoom is above the threshold
                if(zoomStretchSounds.Length > 0 &&
                   photoTouchInteraction.zoom.ToFloat() >= zoomStretchThreshold && 
                   photoTouchInteraction.zoom.ToFloat() > m_previousZoom && 
                   !m_audio.isPlaying)
                {
                    m_audio.clip = zoomStretchSounds[UnityEngine.Random.Range(0, zoomStretchSounds.Length)].clip;
                    m_audio.loop = false;
                    m_audio.Play();
                }
                m_previousZoom = photoTouchInteraction.zoom.ToFloat();

                // Bookends are hidden on every frame that has no overscroll past the ends.
                photoBookendLeft.enabled = showLeftBookend;
                photoBookendRight.enabled = showRightBookend;
            }
            break;

            case State.Sharing:
            {
                // Update the photo position and scale
                photoPivot.transform.localPosition = photoShowNode.localPosition + new Vector3(photoTouchInteraction.DragX, photoTouchInteraction.DragY);
                photoPivot.transform.localScale = photoShowNode.localScale * photoTouchInteraction.zoom;

                // Share screenshot
                if(stateRealTime > sharingPopup.showDuration)
                {
                    PerformSharing();
                }
            }
            break;

            case State.FinishSharing:
            {
                // Keeps the sharing popup up for one real second before returning to the idle
                // photo and refocusing it.
                if(stateRealTime >= 1.0f)
                {
                    sharingPopup.Hide();
                    m_state.SetState(State.IdlePhoto, false);
                    UICamera.selectedObject = photoButton.gameObject;
                }
            }
            break;
        }
    }

    private AudioSource m_audio;
    /// <summary>
    /// m_prevScrollPanelX holds the clip offset seen on the last update and is compared in
    /// OnUpdate. m_previousZoom holds the last zoom, used for the stretch-sound check.
    /// </summary>
    private float m_transitionDuration;
    private float m_prevScrollPanelX;
    private float m_previousZoom;

    protected override void Awake()
    {
        base.Awake();

        // Creates the audio source and wires the state handler and buttons once. The social share
        // buttons are each checked for presence before wiring.
        m_audio = audioSourceSettings.CreateSource(gameObject);

        m_state.StateUpdated += OnStateUpdated;

        photoButton.Clicked += OnPhotoClicked;
        photoButton.CustomNavigate += OnPhotoNavigate;

        shareButton.Clicked += OnShareClicked;

        deleteButton.Clicked += OnDeleteClicked;

        deleteConfirmButton.Clicked += OnDeleteConfirmClicked;
        deleteConfirmButton.CustomNavigate += OnDeleteConfirmNavigate;

        if (shareQqButton)
        {
            shareQqButton.Clicked += OnShareQqClicked;
        }

        if (shareWeichatContactButton)
        {
            shareWeichatContactButton.Clicked += OnShareWeiConClicked;
        }

        if (shareSinaButton)
        {
            shareSinaButton.Clicked += OnShareSinaClicked;
        }

        if (ShareWechatMomentButton)
        {
            ShareWechatMomentButton.Clicked += OnShareWeimonClicked;
        }

        savePhotoToAlbumButton.Clicked += OnSavePhotoToAlbumClicked;
    }

    /// <summary>
    /// Advances the state machine every update. It also re-runs thumbnail visibility whenever the
    /// list is being dragged or its clip offset moved since the last check, which covers momentum
    /// and programmatic scrolling.
    /// </summary>
    public override void OnUpdate()
    {
        m_state.UpdateState();

        // Update the thumbnail visibility
        if(scrollView.isDragging || scrollPanel.clipOffset.x != m_prevScrollPanelX)
        {
            UpdateThumbnailVisibility();
            m_prevScrollPanelX = scrollPanel.clipOffset.x;
        }
    }

    /// <summary>
    /// With no stored screenshots, every social share and save transition is hidden. Otherwise only
    /// the save-to-album transition is hidden.
    /// </summary>
    private void checkSNSShare()
    {
        if (Singleton<ScreenshotManager>.Instance.Screenshots.Count <= 0)
        {
            shareQqButtonTransition.Hide();
            ShareWechatMomentButtonTransition.Hide();
            shareWeichatContactButtonTransition.Hide();
            shareSinaButtonTransition.Hide();
            savePhotoToAlbumTranisition.Hide();
        }
        else
        {
            savePhotoToAlbumTranisition.Hide();
        }
    }

    private void hideSNSShare()
    {
        shareQqButtonTransition.Hide();
        ShareWechatMomentButtonTransition.Hide();
        shareWeichatContactButtonTransition.Hide();
        shareSinaButtonTransition.Hide();
    }

    /// <summary>
    /// The social share handlers below follow the same pattern. Each reads the list and selection
    /// through the registered GUIScreen_HubPhotos instance and returns early when the list is
    /// empty. It then posts the selected photo's full file path with a caption translated from one
    /// of the first three entries of shareTextArray.
    /// </summary>
    private void OnShareWeimonClicked(GUIButton button)
    {
        if (GUIScreen.Get<GUIScreen_HubPhotos>().photoList.ElementCount <= 0)
        {
            return;
        }

        AnalyticsManager.SendEvent("photo_share_clicked");
        GUIElement_HubPhotoThumbnail element = GUIScreen.Get<GUIScreen_HubPhotos>().photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(GUIScreen.Get<GUIScreen_HubPhotos>().SelectedIndex);
        string path = Singleton<ScreenshotManager>.Instance.GetImageFullPath(element.ScreenshotId);

        string statusText = GUIUtils.GetTermTranslation(shareTextArray[UnityEngine.Random.Range(0, 3)]);
        string type = "weixin";
        Yodo1SDKManager.PostStatus(statusText, Yodo1U3dConstants.Yodo1SNSType.Yodo1SNSTypeWeixinMoments, path, type);
    }

    private void OnShareSinaClicked(GUIButton button)
    {
        if (GUIScreen.Get<GUIScreen_HubPhotos>().photoList.ElementCount <= 0)
        {
            return;
        }

        AnalyticsManager.SendEvent("photo_share_clicked");

        GUIElement_HubPhotoThumbnail element = GUIScreen.Get<GUIScreen_HubPhotos>().photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(GUIScreen.Get<GUIScreen_HubPhotos>().SelectedIndex);
        string path = Singleton<ScreenshotManager>.Instance.GetImageFullPath(element.ScreenshotId);

        string statusText = GUIUtils.GetTermTranslation(shareTextArray[UnityEngine.Random.Range(0, 3)]);
        string type = "appicon.png";
        Yodo1SDKManager.PostStatus(statusText, Yodo1U3dConstants.Yodo1SNSType.Yodo1SNSTypeSinaWeibo, path, type);
    }

    private void OnShareWeiConClicked(GUIButton button)
    {
        if (GUIScreen.Get<GUIScreen_HubPhotos>().photoList.ElementCount <= 0)
        {
            return;
        }

        AnalyticsManager.SendEvent("photo_share_clicked");
        GUIElement_HubPhotoThumbnail element = GUIScreen.Get<GUIScreen_HubPhotos>().photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(GUIScreen.Get<GUIScreen_HubPhotos>().SelectedIndex);
        string path = Singleton<ScreenshotManager>.Instance.GetImageFullPath(element.ScreenshotId);


        string statusText = GUIUtils.GetTermTranslation(shareTextArray[UnityEngine.Random.Range(0, 3)]);
        string type = "weixin";
        Yodo1SDKManager.PostStatus(statusText, Yodo1U3dConstants.Yodo1SNSType.Yodo1SNSTypeWeixinContacts, path, type);
    }

    /// <summary>
    /// Saves the selected photo's file to the device album through the SDK manager. It does nothing
    /// when the list is empty.
    /// </summary>
    private void OnSavePhotoToAlbumClicked(GUIButton button)
    {
        if (GUIScreen.Get<GUIScreen_HubPhotos>().photoList.ElementCount <= 0)
        {
            return;
        }

        GUIElement_HubPhotoThumbnail element = GUIScreen.Get<GUIScreen_HubPhotos>().photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(GUIScreen.Get<GUIScreen_HubPhotos>().SelectedIndex);
        string path = Singleton<ScreenshotManager>.Instance.GetImageFullPath(element.ScreenshotId);

        Yodo1SDKManager.SaveSharePhotoToAlbum(path);
    }

    private void OnShareQqClicked(GUIButton button)
    {
        if (GUIScreen.Get<GUIScreen_HubPhotos>().photoList.ElementCount <= 0)
        {
            return;
        }

        AnalyticsManager.SendEvent("photo_share_clicked");

        GUIElement_HubPhotoThumbnail element = GUIScreen.Get<GUIScreen_HubPhotos>().photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(GUIScreen.Get<GUIScreen_HubPhotos>().SelectedIndex);
        string path = Singleton<ScreenshotManager>.Instance.GetImageFullPath(element.ScreenshotId);

        string statusText = GUIUtils.GetTermTranslation(shareTextArray[UnityEngine.Random.Range(0, 3)]);
        string type = "appicon.png";
        Yodo1SDKManager.PostStatus(statusText, Yodo1U3dConstants.Yodo1SNSType.Yodo1SNSTypeTencentQQ, path, type);
    }


    /// <summary>
    /// Result of a share through the SDK. The first successful share, while IsFristShare is 0,
    /// grants 50 tokens, logs the reward, shows the reward piece and sets the flag to 1 so it
    /// cannot repeat. The save and sync run on every callback, and the screen then enters
    /// FinishSharing.
    /// </summary>
    public void CallbackShareReward(bool result)
    {
        if (SaveGameManager.IsFristShare == 0 && result)
        {
            Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_SHARD_", Yodo1SDKManager.EventKind.NONE, String.Empty);
            int tokenCount = 50;
            SaveGameManager.AddTokens(tokenCount, string.Empty);
            Yodo1DataAnalytics.TalkingDataOnReward(tokenCount, "PHOTO_REWARD",
                Yodo1DataAnalytics.CurrencyType.TOKEN);
            GUIPiece.Get<GUIPiece_Reward>().setToken(tokenCount);
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("REWARD_VIDEO_SUCCESS"));
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
            SaveGameManager.IsFristShare = 1;
            
        }

        SaveGameManager.Save();
        SaveGameManager.Synchronise(false);

        shareDescribeTransition.Hide();

        GUIScreen.Get<GUIScreen_HubPhotos>().FinishSharing();
    }

}
