/*
 * Moves a 2D camera after the player or a chosen target, leaning it toward the mouse and easing it
 * there each frame. It also shakes a child camera transform with a full-screen tint and creates a
 * minimap camera that can be switched on and off. Update rebuilds the target from the player
 * unless alternativeTarget or _static is set, then moves the camera while the game is neither over
 * nor paused. The shake methods set shared fields and schedule their own stop through Invoke;
 * Update and OnGUI read those fields. _camera must be assigned before Start, because the minimap
 * camera is parented to it.
 */
using System;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so it points at the most recently awakened controller.
    /// </summary>
    public static CameraController instance;
    public bool _static;
    Camera miniMapCam;

    [Header("Camera moviment")]
    private Transform _player;
    private Vector2 mousePosition;
    private Vector2 cameraPos;
    [HideInInspector] public Vector2 target;
    public bool alternativeTarget;
    public float maxDist;
    public float delayMov;
    public float minDistDelay;
    private Vector2 correntVel;

    [Header("Camera shake")]
    public Texture2D imageEffect;
    public  Color colorEffect;
    public Transform _camera;
    float _amplitude;
    [HideInInspector] public bool isShake;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!_static)
        {
            // When _static is false, this throws if no object carries the Player tag.
            _player = GameObject.FindWithTag("Player").transform;
            target = _player.position;
        }

        // Create Mini map Camera
        GameObject miniMapCameraGameObject = new GameObject("miniMap");
        miniMapCameraGameObject.transform.position = new Vector3(0, 0, -6);
        miniMapCameraGameObject.AddComponent<Camera>();
        // As a child of _camera, the minimap camera follows the camera, including its shake
        // offset.
        miniMapCameraGameObject.transform.parent = _camera;
        miniMapCam = miniMapCameraGameObject.GetComponent<Camera>();
        // Depth-only clearing and a depth of 1 make the minimap draw on top of cameras with a
        // lower depth.
        miniMapCam.clearFlags = CameraClearFlags.Depth;
        miniMapCam.cullingMask = LayerMask.GetMask("minimapLayer");
        miniMapCam.orthographic = true;
        miniMapCam.orthographicSize = 30;
        miniMapCam.depth = 1;
        miniMapCam.nearClipPlane = 0.3f;
        miniMapCam.farClipPlane = 10f;
        miniMapCam.useOcclusionCulling = false;
        miniMapCam.allowHDR = false;
        miniMapCam.allowMSAA = false;
        // The minimap camera starts off; openMiniMap and closeMiniMap switch it.
        miniMapCam.enabled = false;
    }

    void Update()
    {
        if (!alternativeTarget && !_static)
        {
            target = _player.position;
        }

        if (!_static && !GameManager.instance.isGameOver && !GameManager.instance.paused)
        {
            mousePosition = PlayerController.instance.mousePosition;
            // The camera aims a sixth of the way from the target toward the mouse: with target x =
            // 0 and mouse x = 12, cameraPos.x = 2.
            cameraPos.x = ((mousePosition.x - target.x) / 6) + target.x;
            cameraPos.y = ((mousePosition.y - target.y) / 6) + target.y;
    
            // correntVel carries the SmoothDamp velocity between frames, and delayMov is the
            // smoothing time.
            var newPosX = Mathf.SmoothDamp(transform.position.x, cameraPos.x, ref correntVel.x, delayMov);
            var newPosY = Mathf.SmoothDamp(transform.position.y, cameraPos.y, ref correntVel.y, delayMov);
    
            transform.position = new Vector3(newPosX, newPosY, transform.position.z);
        }

        if (isShake)
        {
            // Each frame picks a new random offset within radius _amplitude; outside a shake, the
            // offset resets to zero.
            _camera.transform.localPosition = UnityEngine.Random.insideUnitSphere * _amplitude;
        }
        else
        {
            _camera.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void OnGUI()
    {
        if (isShake)
        {
            GUI.color = colorEffect;
            // The tint's strength comes from colorEffect's alpha: shake leaves it as it is, while
            // shakeHit sets it to 0.25 and StopHitShate clears it.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imageEffect);
        }
    }

    public void shake(float amplitude, float duration)
    {
        _amplitude = amplitude;
        isShake = true;

        // A stopShake still pending from an earlier call will also fire, so overlapping shakes end
        // at the first scheduled stop.
        Invoke("stopShake", duration);
    }
    
    public void shakeHit(float amplitude, float duration)
    {
        _amplitude = amplitude;
        isShake = true;
        colorEffect.a = 0.25f;
        
        Invoke("stopShake", duration);
        Invoke("StopHitShate", duration);
    }

    public void StopHitShate()
    {
        colorEffect.a = 0;
    }

    public void stopShake()
    {
        isShake = false;
    }

    public void openMiniMap()
    {
        miniMapCam.enabled = true;
    }

    public void closeMiniMap()
    {
        miniMapCam.enabled = false;
    }
}
