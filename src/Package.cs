/*
 * Picks a random destination, rewards by straight-line distance and scales the particle trail to
 * match, then spawns one linked target marker; a delivered package leaves an explosion copying its
 * particle color and size when destroyed.
 */
using UnityEngine;

public class Package : MonoBehaviour
{
    public GameObject PackageTargetPrefab;
    public GameObject ExplosionPrefab;
    public PackageTarget PTarget;
    public GameObject Carrier;
    public int ScoreReward;
    public ParticleSystem Particles;
    public bool Delivered = false;

    public Vector2 Target = Vector2.zero;

    /// <summary>
    /// Must run before SpawnTarget, which places the marker at Target.
    /// </summary>
    public void CalculateTarget()
    {
        Target = GameController.GetValidSpawnPoint();
        
        // The reward is the distance truncated to a whole number.
        ScoreReward = (int)Vector2.Distance(new Vector2(transform.position.x, transform.position.y), Target);
        float p = ScoreReward / Mathf.Max(GameController.GridBounds.size.x, GameController.GridBounds.size.y);
        Particles.startColor = Color.yellow;
        // At p of zero particles start at size 0.75 and live 2 seconds, growing with p.
        Particles.startSize = 0.75f + 2.25f * p;
        Particles.startLifetime = 2.0f + 4.0f * p;
    }

    public void SpawnTarget() {
        // Keeps at most one marker per package.
        if (PTarget == null)
        {
            GameObject ntarget = Instantiate(PackageTargetPrefab, new Vector3(Target.x, Target.y, 0), Quaternion.identity);

            PTarget = ntarget.GetComponent<PackageTarget>();
            PTarget.ParentPackage = this;
        }
    }
    void OnDestroy() {
        // Only delivered packages explode; any other destruction leaves nothing behind.
        if (Delivered){
            GameObject nexplosion = Instantiate(ExplosionPrefab, this.transform.position, Quaternion.identity);
            ParticleSystem pexplosion = nexplosion.GetComponent<ParticleSystem>();
            pexplosion.startColor = Particles.startColor;
            pexplosion.startSize = Particles.startSize;
        }
    }
}
