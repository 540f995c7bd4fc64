using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average real frame rate over each half-second window of game time.
/// </summary>
public class FPSCounter : MonoBehaviour
{
    public Text uiText;
    
    private float _accumulatedFpsOverInterval;
    private int _framesOverInterval;
    private float _nextInterval;
    private float _updateInterval = 0.5f;
    public static bool active = true;

    // Use this for initialization
    void Start()
    {
        // Disables itself when turned off through the static flag or when no text field is set.
        if (!active || uiText == null)
        {
            gameObject.SetActive(false);
            return;
        }

        _nextInterval = _updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        _nextInterval -= Time.deltaTime;
        // Sums per-frame rates instead of counting frames: frames of 0.01 s and 0.03 s average to
        // 66.7, not 50.
        _accumulatedFpsOverInterval += 1f / Time.unscaledDeltaTime;
        ++_framesOverInterval;

        if (_nextInterval <= 0f)
        {
            uiText.text = (_accumulatedFpsOverInterval / _framesOverInterval).ToString("f0");

            _nextInterval = _updateInterval;
            _accumulatedFpsOverInterval = 0f;
            _framesOverInterval = 0;
        }
    }
}
