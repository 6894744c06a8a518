/*
 * A placed hazard fires once when a player other than its owner enters its trigger, applies the
 * effect chosen by HazardType to that player, awards the owner POINT_VALUE, then destroys itself.
 * Init must be called after spawning: it sets the owner, whose PlayerMovement GamePadIndex decides
 * which score changes, and copies the colour of the owner's Sprite child. Boost hazards spin
 * constantly, and their angle at contact sets the push direction. Scores change through
 * GameController's static fields.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Hazard : MonoBehaviour
{
    /// <summary>
    /// Added to the owner on every trigger; a Leech also takes LEECH_SUBTRACT_VALUE from the
    /// opponent, a 750-point swing.
    /// </summary>
    public const int POINT_VALUE = 500;
    public const int LEECH_SUBTRACT_VALUE = 250;

    private const string PLAYER_TAG = "Player";

    public GameObject Owner;
    public CompDevHazard HazardType;
    public GameObject EffectPrefab;

    private const float ROTATION_SPEED = 150f;
    protected float Rotation;

    void Awake()
    {
        Rotation = 0;
    }

    void Update()
    {
        // Boost hazards keep spinning, their angle decides the push direction
        if (HazardType == CompDevHazard.Boost)
        {
            // The modulo keeps the angle within 0 to 360; at 150 degrees per second one turn takes
            // 2.4 seconds.
            Rotation = (Rotation + ROTATION_SPEED * Time.deltaTime) % 360f;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, Rotation));
        }
    }

    public void Init(GameObject owner, CompDevHazard hazardType)
    {
        Owner = owner;

        // Take on the colour of the player who placed it
        GetComponent<SpriteRenderer>().color = owner.transform.Find("Sprite").GetComponent<SpriteRenderer>().color;

        HazardType = hazardType;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The owner never sets off its own hazard; the effect runs before Destroy, which takes
        // effect at the end of the frame.
        if (other.tag == PLAYER_TAG && other.gameObject != Owner)
        {
            Trigger(other.gameObject);
            Destroy(gameObject);
        }
    }

    private void Trigger(GameObject other)
    {
        // The force comes from the victim's DashForce, so Boost and Pulse pushes scale with the
        // victim's own dash.
        PlayerMovement ownerMovement = Owner.GetComponent<PlayerMovement>();
        float force = other.GetComponent<PlayerMovement>().DashForce;
        Rigidbody2D otherBody = other.GetComponent<Rigidbody2D>();

        switch (HazardType)
        {
            case CompDevHazard.Stop:
                otherBody.velocity = Vector2.zero;
                break;

            case CompDevHazard.Boost:
                {
                    // Rotates the right vector by the spin angle: at Rotation 90 the push points
                    // straight up, scaled by force.
                    Vector2 direction = Quaternion.AngleAxis(Rotation, Vector3.forward) * Vector3.right;
                    direction *= force;
                    otherBody.AddForce(direction, ForceMode2D.Impulse);
                }
                break;

            case CompDevHazard.Leech:
                // A pad 0 owner takes from Player2 and a pad 1 owner from Player1; any other index
                // changes no score.
                if (ownerMovement.GamePadIndex == 0)
                    GameController.Player2Score -= LEECH_SUBTRACT_VALUE;
                else if (ownerMovement.GamePadIndex == 1)
                    GameController.Player1Score -= LEECH_SUBTRACT_VALUE;
                break;

            case CompDevHazard.Pulse:
                {
                    // Push the player away from the hazard's centre
                    Vector2 otherPos = other.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform.position;
                    Vector2 hazardPos = new Vector2(transform.position.x, transform.position.y);

                    Vector2 push = (otherPos - hazardPos).normalized * force;
                    otherBody.AddForce(push, ForceMode2D.Impulse);
                }
                break;

            case CompDevHazard.Teleport:
                {
                    // Sends the victim to a random free grid spot, which needs EmptySpots to have
                    // been filled when the countdown ended.
                    Vector2 spawnPoint = GameController.GetValidSpawnPoint();
                    other.transform.position = spawnPoint;

                    // The effect object is optional and is spawned at the destination.
                    if (EffectPrefab != null)
                        Instantiate(EffectPrefab, new Vector3(spawnPoint.x, spawnPoint.y, 0), Quaternion.identity);
                }
                break;
        }

        // The owner scores for every triggered hazard
        if (ownerMovement.GamePadIndex == 0)
            GameController.Player1Score += POINT_VALUE;
        else if (ownerMovement.GamePadIndex == 1)
            GameController.Player2Score += POINT_VALUE;
    }
}
