/*
 * Runs a settings screen that switches the main camera between perspective and orthographic
 * projection. The button for the current mode is disabled, and the field-of-view slider is shown
 * only in perspective mode. The slider value reaches the camera only in GoBack, which then asks
 * MMAnimationManager to return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public  Button CameraPerspective;
    public Button CameraOrtographic;
    public GameObject FovSliderObject;
    public Text SliderValue;
    public Slider FovSlider;
    private bool _canFoVbeChanged;
    private MMAnimationManager _gameManager;

    private void Awake()
    {
        _gameManager = FindObjectOfType<MMAnimationManager>();
        // The slider starts at the camera's current field of view, so leaving without moving it
        // writes the same value back.
        FovSlider.value = Camera.main.fieldOfView;
        if (!Camera.main.orthographic)
        {
            CameraPerspective.interactable = false;
            _canFoVbeChanged = true;
        }
        else
        {
            CameraOrtographic.interactable = false;
            _canFoVbeChanged = false;
        }
        
        // The listeners are added in code, so the buttons need no onClick entries in the
        // inspector.
        CameraPerspective.onClick.AddListener(SwitchToPerspective);
        CameraOrtographic.onClick.AddListener(SwitchToOrtographic);
        ShowFov();
    }

    public void SwitchToOrtographic()
    {
        CameraOrtographic.interactable = false;
        CameraPerspective.interactable = true;
        Camera.main.orthographic = true;
        _canFoVbeChanged = false;
        ShowFov();
        
        
    }
    
    public void SwitchToPerspective()
    {
        CameraOrtographic.interactable = true;
        CameraPerspective.interactable = false;
        Camera.main.orthographic = false;
        _canFoVbeChanged = true;
        ShowFov();
        
        
    }

    public void ShowFov()
    {
        FovSliderObject.SetActive(_canFoVbeChanged);
    }

    public void OnSliderChange()
    {
        // Changing the slider only updates the label; the camera is not touched until GoBack.
        SliderValue.text = FovSlider.value.ToString();
    }

    public void GoBack()
    {
        // The value is written even in orthographic mode, where the field of view has no effect
        // until the camera returns to perspective.
        Camera.main.fieldOfView=FovSlider.value;
        Debug.Log("Received in settings manager");
        _gameManager.EnterMainMenu();
    }
}
