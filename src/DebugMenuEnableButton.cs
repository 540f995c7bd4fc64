/*
 * Turns a touch on this object's collider into a switch for the debug tools: the tweaker, the FPS
 * counter and the vertex graph. Setup registers OnTouch with SimplyTouch at tool priority and
 * hides the counter and graph on a first load. The switch state lives in a static field, so it
 * persists across scene loads. A touch that hits is held and marked used until it is released, so
 * one press toggles only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMenuEnableButton : MasterBehaviour
{
    STTouch _touch;
    Collider _touchCollider;
    FPSCounter _fpsCounter;
    VertGraphUpdater _vertGraph;

    static bool active = false;

    public override void Setup()
    {
        _touchCollider = GetComponent<Collider>();
        SingleBehaviour<SimplyTouch>.Instance.AddTouchDelegate(OnTouch, STTouchPriority.tool);

        // A first load means there was no earlier level, or the earlier level index is not above
        // the current one; e.g. going from level 2 back to level 1 leaves the tools as they were.
        bool firstTime = SharedGameState.previousLoadedLevel == -1 || SharedGameState.previousLoadedLevel <= Application.loadedLevel;
        _fpsCounter = GameObject.FindObjectOfType<FPSCounter>();
        if (firstTime && _fpsCounter != null)
        {
            _fpsCounter.gameObject.SetActive(false);
            FPSCounter.active = false;
        }
        _vertGraph = GameObject.FindObjectOfType<VertGraphUpdater>();
        if (firstTime && _vertGraph != null)
        {
            _vertGraph.gameObject.SetActive(false);
            VertGraphUpdater.active = false;
        }
    }

    void OnTouch(List<STTouch> touches)
    {
        if (_touch == null)
        {
            STTouch chosenTouch = SimplyTouch.FilterTouch(STTouchState.Press, false);

            if (chosenTouch != null)
            {
                Ray ray = chosenTouch.ToRay(RootBehaviour<MainMenuManager>.Instance.guiManager.guiCamera);
                RaycastHit hitInfo;
                // The ray is cast from the GUI camera and must hit this collider within 100 units.
                if (_touchCollider.Raycast(ray, out hitInfo, 100f))
                {
                    active = !active;
                    ParameterTweaker.enabled = active;
                    if (_fpsCounter != null)
                    {
                        FPSCounter.active = active;
                        _fpsCounter.gameObject.SetActive(active);
                    }
                    if (_vertGraph != null)
                    {
                        VertGraphUpdater.active = active;
                        _vertGraph.gameObject.SetActive(active);
                        _vertGraph.enabled = active;
                    }

                    _touch = chosenTouch;
                    _touch.Used = true;
                }
            }
        }
        else if (_touch.State == STTouchState.Release)
        {
            _touch.Used = false;
            _touch = null;
        }
    }
}
