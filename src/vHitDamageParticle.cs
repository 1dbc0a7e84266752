/*
 * Applies damage to an enemy when it is struck. A bullet hit costs 20 health, raises the AI's
 * detection ranges to 60 and adds the player transform to the sensor's targets. Contact with a
 * Player-tagged object on layer 0 costs 50 health, but only while RCCCarChange.selectScreen is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class vHitDamageParticle : MonoBehaviour
{
    public Invector.v_AIMotor aiMotor;
    public GameObject defaultHitEffect;
    public List<HitEffect> customHitEffects = new List<HitEffect>();
    public v_SpriteHealth healthEnemy;
    public v_AISphereSensor sphereSensor;
    public Transform mainplayer;
    void Start()
    {
        Debug.Log(aiMotor);
    }
  

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "bullet")
        {

            aiMotor.minDetectDistance = 60f;
            aiMotor.maxDetectDistance = 60f;
            aiMotor.distanceToLostTarget = 60f;
            healthEnemy.DamageOnBullet(20f);
            // The sensor is optional; without it, only the damage and the range change apply.
            if(sphereSensor != null)
            {
                sphereSensor.targetsInArea.Add(mainplayer);
            }
            

        }
        // This check runs on every collision, separately from the bullet check above.
        if (RCCCarChange.selectScreen)
        {
            if (col.gameObject.CompareTag("Player"))
            {
                if (col.gameObject.layer == 0)
                {
                    healthEnemy.DamageOnCar(50f);
                    Debug.Log("Enmey Health");
                }

            }
        }
       
    }
}

public class HittEffectInfo
{
    public Vector3 position;
    public Quaternion rotation;
    public string hitName;

    /// <summary>
    /// hitName defaults to an empty string when no name is passed.
    /// </summary>
    public HittEffectInfo(Vector3 position, Quaternion rotation, string hitName = "")
    {
        this.position = position;
        this.rotation = rotation;
        this.hitName = hitName;
    }
}

/// <summary>
/// Declares no members; here it only serves as the element type of customHitEffects.
/// </summary>
public class HitEffect
{
}
