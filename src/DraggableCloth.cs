/*
 * Shows a wobbling cloth mesh that trails a ClothAccessory. Setup gathers the game's curves, the
 * character's clothes and the ClothManager, and picks a random renderer listed for the accessory's
 * cloth type. It gives that renderer its own copy of the wobbly material, carrying the accessory's
 * texture. Update enables the jiggle bone after a short delay and then feeds the bone's direction
 * into the material each frame. LateUpdate copies the accessory's pose while it is inside the box;
 * outside the box it eases the position, tilts toward the motion and plays the grab and
 * over-character scale curves, and UnSetup hides the renderer and destroys the material copy.
 */
using UnityEngine;

public class DraggableCloth : MonoBehaviour
{
    public ClothTypeToMeshData[] clothTypeToMeshData;
    public Transform jiggleBone;

    ClothAccessory _accessory;
    CharacterClothes _characterClothing;
    ClothManager _clothManager;
    Vector3 _rotation = Vector3.forward;
    Renderer _clothRenderer;
    int _innertiaID;
    AnimationCurve _grabClothAnimationCurve;
    AnimationCurve _clothOnCharacterAnimationCurve;

    float _enableJiggleBoneTimer;
    float _scaleAnimationTime;
    float _scaleAnimationDuration;
    bool _animatingRotation;
    float _animateRotationTime;
    Quaternion _originalRotation;
    static Quaternion _forwardRotation;

    static DraggableCloth()
    {
        // LookRotation of the forward axis is the identity rotation; it is the reference for
        // limiting the tilt.
        _forwardRotation = Quaternion.LookRotation(Vector3.forward);
    }

    public void Awake()
    {
        _innertiaID = Shader.PropertyToID("_InnertiaVector");
    }

    public void Setup(ClothAccessory accessory)
    {
        _accessory = accessory;

        _animatingRotation = false;

        _grabClothAnimationCurve = RootBehaviour<Game>.Instance.curveManager.clothPlaceRotationCurve;
        _characterClothing = RootBehaviour<Game>.Instance.characterManager.characterInstance.characterClothes;
        _clothManager = RootBehaviour<Game>.Instance.clothManager;
        _clothOnCharacterAnimationCurve = RootBehaviour<Game>.Instance.curveManager.clothOnCharacterScaleCurve;
        _scaleAnimationDuration = _clothOnCharacterAnimationCurve.keys[_clothOnCharacterAnimationCurve.length - 1].time;

        for (int i = 0; i < clothTypeToMeshData.Length; i++)
        {
            var data = clothTypeToMeshData[i];
            // Setup needs an entry matching the accessory's cloth type, since otherwise
            // _clothRenderer is not set here.
            if (data.clothType == accessory.clothType)
            {
                _clothRenderer = data.meshRenderer[Random.Range(0, data.meshRenderer.Length)];
                _clothRenderer.gameObject.SetActive(true);
                Debug.Log("选择人物？DraggableCloth.Setup");
                break;
            }
        }

        _enableJiggleBoneTimer = 0.1f;
        _scaleAnimationTime = 0f;
        _clothRenderer.sharedMaterial = _clothManager.wooblyClothMaterial;
        // Reading material after setting sharedMaterial makes Unity give this renderer its own
        // copy, so the texture and the shader vector affect only this cloth; UnSetup destroys that
        // copy.
        _clothRenderer.material.mainTexture = accessory.clothMaterial.mainTexture;
        transform.position = _accessory.transform.position;
    }

    public void Update()
    {
        if (_enableJiggleBoneTimer > 0f)
        {
            _enableJiggleBoneTimer -= Time.deltaTime;
            if (_enableJiggleBoneTimer < 0f)
            {
                jiggleBone.gameObject.SetActive(true);
                Debug.Log("选择人物？DraggableCloth.Update");
            }
        }

        if (_enableJiggleBoneTimer < 0f)
        {
            var local = _clothRenderer.transform.InverseTransformVector(jiggleBone.forward);
            // Combines the bone's forward axis in the renderer's space with the renderer's world
            // height; e.g. a forward of (0,0,1), a height of 2 and an innertiaScale of one give
            // (0,0,1,2).
            var value = new Vector4(local.x, local.y, local.z, _clothRenderer.transform.position.y);
            value = Vector4.Scale(value, _clothManager.innertiaScale);
            _clothRenderer.material.SetVector(_innertiaID, value);
        }
    }

    public void LateUpdate()
    {
        bool insideBox = _accessory.insideBox;

        var newPosition = transform.position;
        var posTarget = _accessory.transform.position;
        var newRotation = transform.rotation;
        var newScale = _accessory.transform.localScale;

        if (!insideBox)
        {
            // Only the first frame outside the box starts the grab animation; only Setup clears
            // the flag, so leaving the box a second time does not restart it.
            if (!_animatingRotation)
            {
                _animateRotationTime = Time.time;
                _originalRotation = transform.rotation;
                _animatingRotation = true;
                jiggleBone.gameObject.SetActive(true);
                Debug.Log("选择人物？DraggableCloth.LateUpdate");
            }

            if (_animatingRotation)
            {
                var rotationProgress = _grabClothAnimationCurve.Evaluate(Time.time - _animateRotationTime);
                newScale += Vector3.one * 0.3f * rotationProgress;

                // LerpUnclamped lets curve values outside 0 to 1 overshoot the target rotation.
                newRotation = Quaternion.LerpUnclamped(_originalRotation, Quaternion.LookRotation(Vector3.down + Vector3.forward * 0.8f, Vector3.forward), rotationProgress);
            }

            // Closes a share of the gap each frame; at 60 frames per second, 20/60 closes a third
            // of it.
            posTarget = Vector3.Lerp(newPosition, posTarget, Time.deltaTime * 20f);

            //scale
            var currentlyPlaying = !_accessory.falling && _accessory.validDrag && _characterClothing.ClothOverDroppableArea(_accessory);
            // Moves toward the curve's last key time at 2 per second while the cloth is dragged
            // validly over a droppable area, and back to 0 at 1 per second otherwise.
            _scaleAnimationTime = Mathf.MoveTowards(_scaleAnimationTime, currentlyPlaying ? _scaleAnimationDuration : 0f, Time.deltaTime * (currentlyPlaying ? 2f : 1f));

            //rotation
            var to = (posTarget - newPosition) / Time.deltaTime;
            to.y *= 0.9f;
            to.x *= 0.5f;
            // Lerp clamps its factor, so vertical speeds up to 2 give a forward part of 10, a
            // speed of 6 gives 15, and 10 or more gives 20; faster vertical moves therefore tilt
            // less.
            to.z = Mathf.Lerp(10f, 20f, (Mathf.Abs(to.y) - 2f) / 8f);
            var toRot = Quaternion.LookRotation(to);

            var angle = Quaternion.Angle(_forwardRotation, toRot);
            // Caps the tilt at 45 degrees: an angle of 90 gives t of 0.5, and any angle up to 45
            // gives t of 1.
            var t = angle == 0f ? 0f : Mathf.Min(45f, angle) / angle;

            var newRot = Quaternion.Slerp(_forwardRotation, toRot, t) * Vector3.forward;

            _rotation = Vector3.Slerp(_rotation, newRot, Time.deltaTime * 10f);

            var scaleAmount = _clothOnCharacterAnimationCurve.Evaluate(_scaleAnimationTime);
            if (_accessory.animatingAttachmentToBody)
            {
                scaleAmount += _accessory.attachmentAnimationLerp;
            }

            newRotation *= Quaternion.LookRotation(_rotation + Vector3.down * scaleAmount);
            newScale *= 1f + scaleAmount;
        }

        transform.position = posTarget;
        transform.rotation = newRotation;
        transform.localScale = newScale;
    }

    public void UnSetup()
    {
        _clothRenderer.gameObject.SetActive(false);
        Destroy(_clothRenderer.material);
        _clothRenderer = null;
        _accessory = null;
    }
}

[System.Serializable]
public class ClothTypeToMeshData
{
    public ClothType clothType;
    public MeshRenderer[] meshRenderer;
}
