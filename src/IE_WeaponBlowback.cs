/*
 * Produces a recoil kick on this component's own transform. Each call to PVO_Blowback restarts a
 * coroutine that moves the local position and/or rotation out to an offset, then back to the
 * resting pose captured in Awake. The offset is a fixed or randomized vector. It can be scaled by
 * a power value that grows with each shot, then by aim multipliers set through
 * PVO_CurrentWeaponAimChanged. Each phase blends with a progress value that advances by frame time
 * times an in or out speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_WeaponBlowback : MonoBehaviour
{
    private Transform t_Target;

    public bool b_IsCameraBlowback;
    public bool b_UsePositionBlowback;
    public bool b_UseRotationBlowback;

    public Vector3 v3_InitialPos;
    public Vector3 v3_InitialRot;

    //POSITION PART

    [Header ("Position Settings")]
    public bool b_POS_RandomizeVector;
    public bool b_POS_IncreasePower;
    public Vector3 v3_POS_AdditionalVector;
    public Vector3 v3_POS_MIN_AddVector;
    public Vector3 v3_POS_MAX_AddVector;
    public float f_POS_InSpeed;
    public float f_POS_OutSpeed;
    public float f_POS_PowerStart;
    public float f_POS_PowerEnd;
    public float f_POS_PowerAcc;
    /// <summary>
    /// Holds the configured start power from Awake, so the grown power can be restored after a
    /// completed kick.
    /// </summary>
    private float f_INIT_POS_PowerStart;
    public float f_PronePositionMultiplier;
    public float f_CrouchPositionMultiplier;
    
    //ROTATION PART

    [Header("Rotation Settings")]
    public bool b_ROT_RandomizeVector;
    public bool b_ROT_IncreasePower;
    public Vector3 v3_ROT_AdditionalVector;
    public Vector3 v3_ROT_MIN_AddVector;
    public Vector3 v3_ROT_MAX_AddVector;
    public float f_ROT_InSpeed;
    public float f_ROT_OutSpeed;
    public float f_ROT_PowerStart;
    public float f_ROT_PowerEnd;
    public float f_ROT_PowerAcc;
    private float f_INIT_ROT_PowerStart;

    [System.NonSerialized]
    public bool b_ControlsActive = true;

    //IE
    private Coroutine co_Blowback;

    //NEW CHANGES

    private float f_POS_UsedAimMultiplier = 1f;
    /// <summary>
    /// Both aim multipliers default to 1, so offsets stay unscaled until
    /// PVO_CurrentWeaponAimChanged is called.
    /// </summary>
    private float f_ROT_UsedAimMultiplier = 1f;

    void Awake ()
    {
        //CACHE
        t_Target = this.transform;
        f_INIT_POS_PowerStart = f_POS_PowerStart;
        f_INIT_ROT_PowerStart = f_ROT_PowerStart;

        // The resting pose is captured once. Every return phase goes back to it, not to wherever
        // the transform was when the shot began.
        v3_InitialPos = t_Target.localPosition;
        v3_InitialRot = t_Target.localEulerAngles;
    }

    IEnumerator CO_Blowback ()
    {
        float fl_PosProcess = 0f;
        float fl_AngleProcess = 0f;

        // A disabled part starts at 1.1, already past the loop's threshold of 1, so the loops wait
        // only on enabled parts. With both disabled, neither loop runs.
        if (b_UsePositionBlowback)
        {
            fl_PosProcess = 0f;
        }
        else
        {
            fl_PosProcess = 1.1f;
        }

        if (b_UseRotationBlowback)
        {
            fl_AngleProcess = 0f;
        }
        else
        {
            fl_AngleProcess = 1.1f;
        }

        // Starting from the current pose lets a kick that interrupts an earlier one blend from
        // where the transform is now instead of snapping.
        Vector3 defPos_Current = t_Target.localPosition;
        Vector3 defAngle_Current = t_Target.localEulerAngles;

        Quaternion q_DefRot = t_Target.localRotation;

        Vector3 v3_GivenPos = Vector3.zero;
        Vector3 v3_TargetAngle = Vector3.zero;

        if (b_UsePositionBlowback)
        {
            #region POSITION DEFINING
            if (b_POS_RandomizeVector)
            {
                v3_GivenPos = new Vector3(
                Random.Range(v3_POS_MIN_AddVector.x, v3_POS_MAX_AddVector.x),
                Random.Range(v3_POS_MIN_AddVector.y, v3_POS_MAX_AddVector.y),
                Random.Range(v3_POS_MIN_AddVector.z, v3_POS_MAX_AddVector.z));
            }
            else
            {
                v3_GivenPos = v3_POS_AdditionalVector;
            }

            if (b_POS_IncreasePower)
            {
                // Power grows by PowerAcc each kick while it is below PowerEnd. With start 1, acc
                // 0.5 and end 2, successive kicks scale by 1.5, then 2, then 2. With acc 0.7, it
                // goes 1.7 then 2.4, passing PowerEnd once.
                if (f_POS_PowerEnd > f_POS_PowerStart)
                {
                    f_POS_PowerStart += f_POS_PowerAcc;
                }
                v3_GivenPos = v3_GivenPos * f_POS_PowerStart;
            }

            v3_GivenPos = v3_GivenPos * f_POS_UsedAimMultiplier;
            #endregion
        }

        if (b_UseRotationBlowback)
        {
            #region ROTATION DEFINING
            if (b_ROT_RandomizeVector)
            {
                v3_TargetAngle = new Vector3(
                    Random.Range(v3_ROT_MIN_AddVector.x, v3_ROT_MAX_AddVector.x),
                    Random.Range(v3_ROT_MIN_AddVector.y, v3_ROT_MAX_AddVector.y),
                    Random.Range(v3_ROT_MIN_AddVector.z, v3_ROT_MAX_AddVector.z));
            }
            else
            {
                v3_TargetAngle = v3_ROT_AdditionalVector;
            }

            if (b_ROT_IncreasePower)
            {
                if (f_ROT_PowerEnd > f_ROT_PowerStart)
                {
                    f_ROT_PowerStart += f_ROT_PowerAcc;
                }
                v3_TargetAngle = v3_TargetAngle * f_ROT_PowerStart;
            }

            v3_TargetAngle = v3_TargetAngle * f_ROT_UsedAimMultiplier;
            #endregion
        }

        // Euler angles are in degrees. The tilt is added to the resting rotation.
        Quaternion q_TargetRot = Quaternion.Euler(v3_InitialRot + v3_TargetAngle);

        // Lerp clamps its parameter to 1, so the last frame lands exactly on the target. With
        // InSpeed 10 at 60 fps, this takes about 6 frames. An enabled part with speed 0 never
        // reaches 1, so the loop runs until the next PVO_Blowback stops it.
        while (fl_PosProcess < 1f || fl_AngleProcess < 1f)
        {
            fl_PosProcess += Time.deltaTime * f_POS_InSpeed;
            fl_AngleProcess += Time.deltaTime * f_ROT_InSpeed;

            if (b_UsePositionBlowback)
            {
                t_Target.localPosition = Vector3.Lerp(defPos_Current, v3_InitialPos + v3_GivenPos, fl_PosProcess);
            }

            if (b_UseRotationBlowback)
            {
                t_Target.localRotation = Quaternion.Lerp(q_DefRot, q_TargetRot, fl_AngleProcess);
            }

            yield return null;
        }

        // The pose actually reached becomes the start of the return phase.
        defPos_Current = t_Target.localPosition;
        defAngle_Current = t_Target.localEulerAngles;

        q_DefRot = t_Target.localRotation;

        if (b_UsePositionBlowback)
        {
            fl_PosProcess = 0f;
        }
        else
        {
            fl_PosProcess = 1.1f;
        }

        if (b_UseRotationBlowback)
        {
            fl_AngleProcess = 0f;
        }
        else
        {
            fl_AngleProcess = 1.1f;
        }

        // v3_GivenPos is reused as the return target, the resting position.
        v3_GivenPos = v3_InitialPos;
        q_TargetRot = Quaternion.Euler(v3_InitialRot);

        while (fl_PosProcess < 1f || fl_AngleProcess < 1f)
        {
            fl_PosProcess += Time.deltaTime * f_POS_OutSpeed;
            fl_AngleProcess += Time.deltaTime * f_ROT_OutSpeed;

            if (b_UsePositionBlowback)
            {
                t_Target.localPosition = Vector3.Lerp(defPos_Current, v3_GivenPos, fl_PosProcess);
            }

            if (b_UseRotationBlowback)
            {
                t_Target.localRotation = Quaternion.Lerp(q_DefRot, q_TargetRot, fl_AngleProcess);
            }

            yield return null;
        }

        // Power resets only after both phases finish. A kick stopped by a new PVO_Blowback skips
        // this, so rapid fire keeps the accumulated growth.
        if (b_POS_IncreasePower)
        {
            f_POS_PowerStart = f_INIT_POS_PowerStart;
        }

        if (b_ROT_IncreasePower)
        {
            f_ROT_PowerStart = f_INIT_ROT_PowerStart;
        }
    }

    public void PVO_Blowback ()
    {
        // While b_ControlsActive is false, calls are ignored and a running kick continues.
        if (b_ControlsActive)
        {
            // Stopping the running kick first keeps only one coroutine writing the transform.
            if (co_Blowback != null)
            {
                StopCoroutine(co_Blowback);
            }
            co_Blowback = StartCoroutine(CO_Blowback());
        }
    }

    /// <summary>
    /// New multipliers take effect on the next kick, because a running coroutine has already
    /// computed its offsets.
    /// </summary>
    public void PVO_CurrentWeaponAimChanged (float posMultiplier, float rotMultiplier)
    {
        f_POS_UsedAimMultiplier = posMultiplier;
        f_ROT_UsedAimMultiplier = rotMultiplier;
    }
}
