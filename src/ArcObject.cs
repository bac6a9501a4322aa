using UnityEngine;

/// <summary>
/// A pickup or effect thrown on a ballistic arc: coins, iron, gems and orbs from the generic pool,
/// the gear tossed to the merchant, and the click items (music track, TV) that land on the floor.
/// </summary>
public class ArcObject : MonoBehaviour
{
    private Vector2 velocity;
    private float gravity;
    private float spin;
    private float lifetime;
    private float timer;
    private bool bounce;
    private float groundY;
    private bool landed;

    /// <summary>
    /// spinLeft/spinRight: the spin is a random value in [-spinLeft, spinRight], times 10 degrees a
    /// second. sideSpeed: the throw's x speed is random in [-sideSpeed, sideSpeed]. upSpeed: its y
    /// speed is random in [upSpeed, 2 * upSpeed]. A non-zero velocity replaces that random throw.
    /// gravity pulls down in units/s². A lifetime of -1 keeps the object; otherwise it goes back
    /// to the pool (or is destroyed) after that many seconds. A non-zero groundY is a floor the
    /// object lands on and stays (or bounces once off, with bounce).
    /// </summary>
    public void Init(float spinLeft, float sideSpeed, float spinRight, float upSpeed, float _gravity, float _lifetime, Vector2 _velocity = default(Vector2), bool _bounce = false, float _groundY = 0)
    {
        velocity = _velocity != Vector2.zero ? _velocity : new Vector2(Random.Range(-sideSpeed, sideSpeed), Random.Range(upSpeed, upSpeed * 2));
        spin = Random.Range(-spinLeft, spinRight) * 10f;
        gravity = _gravity;
        lifetime = _lifetime;
        bounce = _bounce;
        groundY = _groundY;
        timer = 0;
        landed = false;
    }

    void Update()
    {
        float dt = Time.deltaTime;

        if (!landed)
        {
            velocity = new Vector2(velocity.x, velocity.y - gravity * dt);
            transform.position = transform.position + new Vector3(velocity.x * dt, velocity.y * dt, 0);
            transform.Rotate(new Vector3(0, 0, spin * dt));

            // Lands only on the way down, so an item thrown from below the floor still rises to it.
            if (groundY != 0 && velocity.y < 0 && transform.position.y <= groundY)
            {
                transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
                if (bounce)
                {
                    velocity = new Vector2(velocity.x * 0.5f, -velocity.y * 0.5f);
                    bounce = false;
                }
                else
                {
                    landed = true;
                    transform.rotation = Quaternion.identity;
                }
            }
        }

        if (lifetime == -1)
            return;

        timer += dt;
        if (timer >= lifetime)
        {
            // Pooled copies (GameManager.GetGeneric) are named after their pool.
            if (GameManager.genericPoolInctive.ContainsKey(name))
                GameManager.GenericDead(this, name);
            else
                Destroy(gameObject);
        }
    }
}
