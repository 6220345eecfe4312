/*
 * Runs a lightning weapon that drains a power reserve while it is used. Each PVO_Consume call
 * shows the spotlight, lowers power, dims the crystal glow and casts a jittered ray from the
 * screen centre, then fires the main bolt at the hit point or at a fixed distance ahead. On a hit,
 * random rolls may place a pooled marker, chain reflected extra bolts kept alive by a coroutine,
 * and damage objects tagged Enemy. Once power drops below zero it tells the attack controller and
 * the game manager, while PVO_Stop only hides the spotlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

public class IE_Artifact : MonoBehaviour
{

    // Main light that's going to be re - angled
    public GameObject go_Spotlight;

    // Total power this artifact has in numbers
    public float f_TotalPower;

    // Consumption speed
    public float f_ConsumptionSpeed;

    // Attack reference
    public Transform t_AttackReference;

    // Attack controller
    public IE_AttackController _AttackController;

    // Accuracy
    public Vector2 v2_Accuracy;

    // Main lightning bolt
    public LightningBoltScript _Lightning;

    // Extra lightning bolts
    public LightningBoltScript _ExtraBolt1;
    /// <summary>
    /// Bolt 2 chains from the end of bolt 1, and bolt 4 chains from the end of bolt 3.
    /// </summary>
    public LightningBoltScript _ExtraBolt2;
    public LightningBoltScript _ExtraBolt3;
    public LightningBoltScript _ExtraBolt4;

    // Bolt jump distances
    public float f_MinBoltJumpDistance;
    /// <summary>
    /// Scale along the reflected direction is drawn from the range negative minimum to maximum, so
    /// min 1 and max 3 gives a value in -1..3, and a negative scale sends the bolt back toward the
    /// incoming side.
    /// </summary>
    public float f_MaxBoltJumpDistance;

    // Durations of extra bolts - seconds
    public float f_MinExtraBoltDuration;
    /// <summary>
    /// Bounds for the random duration that CO_TriggerExtraBolt keeps each extra bolt firing.
    /// </summary>
    public float f_MaxExtraBoltDuration;

    /// <summary>
    /// Distance along the camera's forward vector used as the bolt target when the ray hits
    /// nothing.
    /// </summary>
    public float f_DefaultLightningDistance;

    /// <summary>
    /// Provides the marker object placed at hit points, which is activated after being positioned.
    /// </summary>
    public IE_ObjectPooler _BoltPooler;

    // Reflect vector position addition
    public Vector3 v3_ReflectVectorAddition;

    // Ray layer mask
    public LayerMask lm_LightningMask;

    // Delta change in power
    float f_Multiplier;

    // Zaps
    public AudioClip[] ac_Zaps;

    // Lightning crystal
    public Material mat_Crystal;

    #region Mono

    private void Awake()
    {
        f_Multiplier = 666.6666f;
    }

    #endregion

    #region PVO Methods

    /// <summary>
    /// Only hides the light; power and bolts are left as they are.
    /// </summary>
    public void PVO_Stop()
    {
        go_Spotlight.SetActive(false);
    }

    public void PVO_Consume()
    {

        // Check if the spotlight is active
        if (!go_Spotlight.activeInHierarchy)
        {
            // Re-enables the light that PVO_Stop turned off, so firing again restores it.
            go_Spotlight.SetActive(true);
        }

        // Drain is scaled by frame time, so with a speed of 10 and a 0.02 s frame each call
        // removes 0.2.
        f_TotalPower -= f_ConsumptionSpeed * Time.deltaTime;

        // Glow follows remaining power: 100 power gives 100 * 0.15 / 100 = 0.15, and it reaches 0
        // as power runs out.
        mat_Crystal.SetFloat("_EmissionGain", (f_TotalPower * 0.15f / 100f));

        _Lightning.StartPosition = t_AttackReference.position;

        // Viewport (0.5, 0.5) is the screen centre, and each axis is offset by up to plus or minus
        // its accuracy value to scatter shots.
        Ray _ray = Camera.main.ViewportPointToRay(new Vector3(0.5f + Random.Range(-v2_Accuracy.x, v2_Accuracy.x), 0.5f + Random.Range(-v2_Accuracy.y, v2_Accuracy.y),1));

        Vector3 v_LightningTarget = Camera.main.gameObject.transform.position + Camera.main.gameObject.transform.forward * f_DefaultLightningDistance;

        RaycastHit _hit;

        // The ray uses the default layers and unlimited length.
        if (Physics.Raycast(_ray, out _hit))
        {

            v_LightningTarget = _hit.point;


            // Random.value lies in 0..1, so this branch runs on roughly 15% of calls.
            if (Random.value > 0.85f)
            {

                _Lightning.EndPosition = _hit.point;

                // Trigger smart hit info object
                GameObject _hitInfoGO = _BoltPooler.GetPooledObject();
                _hitInfoGO.transform.position = _hit.point;
                // Turns the marker to face out along the surface normal.
                _hitInfoGO.transform.LookAt(_hit.point + _hit.normal);
                _hitInfoGO.SetActive(true);

                // Combined with the outer roll, bolt 1 fires on about 0.15 * 0.3 = 4.5% of calls
                // and bolt 2 on about 1.8%.
                if (Random.value > 0.7f)
                {
                    _ExtraBolt1.StartPosition = _hit.point;
                    // The incoming ray is mirrored about the surface normal and jittered per axis
                    // by v3_ReflectVectorAddition, then scaled by a random jump distance.
                    _ExtraBolt1.EndPosition = _hit.point + (Vector3.Reflect(_ray.direction, _hit.normal) + new Vector3(Random.Range(-v3_ReflectVectorAddition.x, v3_ReflectVectorAddition.x),
                        Random.Range(-v3_ReflectVectorAddition.y, v3_ReflectVectorAddition.y),
                        Random.Range(-v3_ReflectVectorAddition.z, v3_ReflectVectorAddition.z))) * Random.Range(-f_MinBoltJumpDistance, f_MaxBoltJumpDistance);
                    
                    StartCoroutine(CO_TriggerExtraBolt(_ExtraBolt1));


                    if (Random.value > 0.6f)
                    {
                        // + SFX (For testing)
                        GameObject _go = new GameObject();
                        _go.transform.position = _ExtraBolt1.EndPosition;
                        AudioSource _as = _go.AddComponent<AudioSource>();
                        _as.loop = false;
                        _as.minDistance = 100f;
                        _as.spatialBlend = 1;
                        AudioClip _clip = ac_Zaps[Random.Range(0, ac_Zaps.Length)];
                        _as.PlayOneShot(_clip);
                        // A temporary spatial audio object is destroyed once the clip's length has
                        // passed.
                        Destroy(_go, _clip.length);


                        _ExtraBolt2.StartPosition = _ExtraBolt1.EndPosition;
                        _ExtraBolt2.EndPosition = _ExtraBolt1.EndPosition + (Vector3.Reflect(_ray.direction, _hit.normal) + new Vector3(Random.Range(-v3_ReflectVectorAddition.x, v3_ReflectVectorAddition.x),
                            Random.Range(-v3_ReflectVectorAddition.y, v3_ReflectVectorAddition.y),
                            Random.Range(-v3_ReflectVectorAddition.z, v3_ReflectVectorAddition.z))) 
                            * Random.Range(-f_MinBoltJumpDistance, f_MaxBoltJumpDistance);

                        StartCoroutine(CO_TriggerExtraBolt(_ExtraBolt2));

                    }

                }

                // Independent of the bolt 1 roll, so both chains can fire together: bolt 3 on
                // about 7.5% of calls and bolt 4 on about 3%.
                if (Random.value > 0.5f)
                {
                    _ExtraBolt3.StartPosition = _hit.point;
                    _ExtraBolt3.EndPosition = _hit.point + (Vector3.Reflect(_ray.direction, _hit.normal) + new Vector3(Random.Range(-v3_ReflectVectorAddition.x, v3_ReflectVectorAddition.x),
                        Random.Range(-v3_ReflectVectorAddition.y, v3_ReflectVectorAddition.y),
                        Random.Range(-v3_ReflectVectorAddition.z, v3_ReflectVectorAddition.z))) * Random.Range(-f_MinBoltJumpDistance, f_MaxBoltJumpDistance);
                    
                    StartCoroutine(CO_TriggerExtraBolt(_ExtraBolt3));

                    if (Random.value > 0.6f)
                    {
                        // + SFX (For testing)
                        GameObject _go = new GameObject();
                        _go.transform.position = _ExtraBolt3.EndPosition;
                        AudioSource _as = _go.AddComponent<AudioSource>();
                        _as.minDistance = 100f;
                        _as.loop = false;
                        _as.spatialBlend = 1;
                        AudioClip _clip = ac_Zaps[Random.Range(0, ac_Zaps.Length)];
                        _as.PlayOneShot(_clip);
                        Destroy(_go, _clip.length);



                        _ExtraBolt4.StartPosition = _ExtraBolt3.EndPosition;
                        _ExtraBolt4.EndPosition = _ExtraBolt3.EndPosition + (Vector3.Reflect(_ray.direction, _hit.normal) + new Vector3(Random.Range(-v3_ReflectVectorAddition.x, v3_ReflectVectorAddition.x),
                            Random.Range(-v3_ReflectVectorAddition.y, v3_ReflectVectorAddition.y),
                            Random.Range(-v3_ReflectVectorAddition.z, v3_ReflectVectorAddition.z))) * Random.Range(-f_MinBoltJumpDistance, f_MaxBoltJumpDistance);

                        StartCoroutine(CO_TriggerExtraBolt(_ExtraBolt4));

                    }
                }

            }

            // Check enemy
            if (_hit.transform.tag == "Enemy")
            {
                // Only checked when the ray hits, and it does not depend on the random bolt rolls.
                _hit.transform.GetComponent<IE_EnemyHealth>().PVO_Damage(1000, true);
            }
        }


        // The main bolt fires on every call, at the hit point if there is one and otherwise at the
        // default point.
        _Lightning.EndPosition = v_LightningTarget;
        _Lightning.Trigger();

        // Checked after firing, so the shot that empties the reserve is still drawn, and a value
        // of exactly zero does not stop the weapon.
        if (f_TotalPower < 0)
        {
            _AttackController.PVO_ArtifactStopped();
            
            IE_GameManager.instance.PVO_PlayerDead("Transmission has stopped!");
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Calls Trigger on the bolt every frame until a random duration between the min and max has
    /// elapsed, and does nothing if that duration is zero or less.
    /// </summary>
    IEnumerator CO_TriggerExtraBolt(LightningBoltScript bolt)
    {
        float _t = 0;

        float time = Random.Range(f_MinExtraBoltDuration, f_MaxExtraBoltDuration);

        // Timer
        while (_t < time)
        {

            _t += Time.deltaTime;

            bolt.Trigger();

            // Waits one frame so that the next trigger happens on the following frame.
            yield return null;

        }
    }

    #endregion

}
