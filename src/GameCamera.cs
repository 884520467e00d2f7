/*
 * Each LateUpdate, moves the camera toward the transform that CameraBehaviour supplies. On the
 * highest-action event it drops time scale to 0.2, shakes the camera and vibrates, then restores
 * the previous scale. Vibration is skipped in the Windows editor and when LocalDataManager reports
 * it is off.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance;
    public CameraBehaviour CameraBehaviour;
    [System.NonSerialized]
    public Transform CameraTransform;
    [System.NonSerialized]
    public Camera MainCamera;
    [System.NonSerialized]
    public Vector3 nowPoint;
    private Transform desiredTransform;
    private float preTimeScale;

    /// <summary>
    /// Subscribes to GameManager here, so GameManager.Instance must already exist when this Awake
    /// runs.
    /// </summary>
    void Awake()
    {
        Instance = this;
        MainCamera = Camera.main;
        CameraTransform = transform;
        GameManager.Instance.OnHighestAction += OnHighest;
    }

    #region 相机控制
    void UpdateCamera()
    {
        desiredTransform = CameraBehaviour.GetDesiredCameraTransform();
        if (desiredTransform)
        {
            // A forced change snaps the camera to the target and clears the flag, so only one
            // frame snaps.
            if (CameraBehaviour.isForceChange)
            {
                CameraBehaviour.isForceChange = false;
                CameraTransform.position = desiredTransform.position;
                CameraTransform.rotation = desiredTransform.rotation;
            }
            else
            {
                if (CameraBehaviour.isSp)
                {
                    // At 60 fps a factor of 5 * deltaTime closes about 8% of the gap per frame;
                    // the slow mode's factor of 10 closes about 17%.
                    CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 5 * Time.deltaTime);
                    CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 5 * Time.deltaTime);
                }
                else
                {
                    if (CameraBehaviour.isSlowChange)
                    {
                        CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 10 * Time.deltaTime);
                        CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 10 * Time.deltaTime);
                    }
                    else
                    {
                        // At 60 fps, 100 * deltaTime is above 1 and Lerp clamps it, so the camera
                        // reaches the target. The shake offset is added only in this branch.
                        CameraTransform.position = Vector3.Lerp(CameraTransform.position, desiredTransform.position, 100 * Time.deltaTime) + shakePos;
                        CameraTransform.rotation = Quaternion.Lerp(CameraTransform.rotation, desiredTransform.rotation, 100 * Time.deltaTime);
                    }

                }
            }
        }

    }
    #endregion

    #region 相机震动
    public void RecoverTime()
    {
        Time.timeScale = preTimeScale;
    }

    public void OnHighest(Actor actor)
    {
        // Invoke counts scaled time, so at 0.2 the 0.1 s delay lasts about 0.5 s of real time.
        // A second call within the slow-down keeps the scale saved by the first.
        if (Time.timeScale != 0.2f)
        {
            preTimeScale = Time.timeScale;
        }
        Time.timeScale = 0.2f;
        StartShakeDunk();
        Invoke("RecoverTime",0.1f);
    }

    public void StopShake()
    {
        StopAllCoroutines();
        shakePos = Vector3.zero;
    }

    public void StartShake(bool isBig)
    {
        // Stops a running shake but starts none, so this method only vibrates.
        StopAllCoroutines();
        shakePos = Vector3.zero;
        // 调整震动方式
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (LocalDataManager.isVibrating())
            {
                if (isBig)
                {
                    Platform.VibrateBig();
                }
                else
                {
                    Platform.VibrateSmall();
                }
            }
        }
    }

    public void StartShakeDunk()
    {
        StopAllCoroutines();
        StartCoroutine(Shake());
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (LocalDataManager.isVibrating())
            {
                Platform.VibrateBig();
            }
        }
    }

    IEnumerator Shake()
    {
        // For 0.1 s of scaled time, picks a new random offset every frame, up to 5 units
        // vertically and 1 unit on the other axes, then clears it.
        float time = 0.1f;
        while (time>0)
        {
            time -= Time.deltaTime;
            shakePos.x = Random.Range(-1f, 1f);
            shakePos.y = Random.Range(-5f, 5f);
            shakePos.z = Random.Range(-1f, 1f);
            yield return null;
        }
        shakePos = Vector3.zero;
    }
    private Vector3 shakePos = Vector3.zero;
    #endregion

    private void LateUpdate()
    {
        UpdateCamera();
    }
}
