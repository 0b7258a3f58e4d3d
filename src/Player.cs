/*
 * Controls the player: each frame it checks for death by darah or by falling below fallThreshold,
 * tests ground contact under its collider, moves and jumps unless mid-punch, and punches on left
 * click. A punch damages Goblins within punchRadius of punchPoint and locks movement for 0.3 s.
 * Death disables the collider, freezes the body and loads build scene 1 a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public float kecepatan = 5f;
    public float kekuatanLompat = 300f;
    public float radius = 0.1f;
    public float darah = 100f;
    public int damage = 50;
    public float fallThreshold = -10f;
    public float punchRadius = 0.5f;
    Animator anim;
    Vector2 scale;
    Rigidbody2D rb;
    public bool sedangInjekTanah;
    private bool sedangMemukul;

    public Transform punchPoint;
    public LayerMask enemyLayer;

    private bool isDead = false;

    private void Start()
    {
        anim = GetComponent<Animator>();
        scale = transform.localScale;
        rb = GetComponent<Rigidbody2D>();

        if (anim == null || rb == null)
        {
            Debug.LogError("Animator atau Rigidbody2D tidak ditemukan!");
        }
    }

    private void Update()
    {
        // Once dead, everything is skipped, so Die and the reload coroutine start only once.
        if (isDead) return;

        if (darah <= 0)
        {
            Die();
        }
        else
        {
            if (transform.position.y < fallThreshold)
            {
                Die();
                return;
            }

            Collider2D col = GetComponent<Collider2D>();
            if (col != null)
            {
                // The probe point is the bottom centre of the collider bounds, and only colliders
                // on the Default layer count as ground.
                Vector2 bottomPosition = new Vector2(col.bounds.center.x, col.bounds.min.y);
                sedangInjekTanah = Physics2D.OverlapCircle(bottomPosition, radius, LayerMask.GetMask("Default"));
            }

            if (!sedangMemukul)
            {
                HandleMovement();
            }

            if (Input.GetMouseButtonDown(0))
            {
                Punch();
            }
        }
    }

    private void HandleMovement()
    {
        if (Input.GetKeyDown(KeyCode.Space) && sedangInjekTanah)
        {
            rb.AddForce(Vector2.up * kekuatanLompat);
        }

        // GetAxis returns -1 to 1, so speed is at most kecepatan: 5 × 0.016 s ≈ 0.08 units per
        // frame.
        float gerakHorizontal = Input.GetAxis("Horizontal") * kecepatan;
        transform.Translate(gerakHorizontal * Time.deltaTime, 0, 0);

        // With zero input neither branch runs, so the last facing is kept.
        if (gerakHorizontal < 0)
        {
            transform.localScale = new Vector2(scale.x, scale.y);
        }
        else if (gerakHorizontal > 0)
        {
            transform.localScale = new Vector2(-scale.x, scale.y);
        }

        if (!sedangMemukul)
        {
            if (!sedangInjekTanah)
            {
                anim.Play("jump");
            }
            else if (gerakHorizontal != 0)
            {
                anim.Play("walk");
            }
            else
            {
                anim.Play("idle");
            }
        }
    }

    private void Punch()
    {
        if (sedangMemukul) return;

        sedangMemukul = true;
        anim.Play("punch");

        if (punchPoint != null)
        {
            // Hits land at once on click, and each overlapping collider carrying a Goblin applies
            // the damage.
            Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(punchPoint.position, punchRadius, enemyLayer);
            foreach (Collider2D enemy in hitEnemies)
            {
                Goblin goblin = enemy.GetComponent<Goblin>();
                if (goblin != null)
                {
                    goblin.TakeDamage(damage);
                }
            }
        }

        StartCoroutine(ResetPunch());
    }

    private IEnumerator ResetPunch()
    {
        yield return new WaitForSeconds(0.3f);
        sedangMemukul = false;
    }

    public void TakeDamage(float damage)
    {
        darah -= damage;
        // The hurt animation plays only while alive; at zero or below, Update calls Die on its
        // next frame.
        if (darah > 0)
        {
            anim.Play("takeDamage");
        }
    }

    void Die()
    {
        isDead = true;
        anim.SetBool("IsDead", true);
        anim.Play("death");

        // With the collider off and the body kinematic at zero velocity, the body stays in place
        // and takes no more hits.
        GetComponent<Collider2D>().enabled = false;
        rb.linearVelocity = Vector2.zero;
        rb.isKinematic = true;

        StartCoroutine(ReloadScene());
    }

    private IEnumerator ReloadScene()
    {
        yield return new WaitForSeconds(1f);
        // Loads build index 1, not necessarily the current scene.
        SceneManager.LoadScene(1);
    }

    private void OnDrawGizmos()
    {
        if (punchPoint != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(punchPoint.position, punchRadius);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each entry into an Enemy-tagged trigger costs 20 darah.
        if (other.CompareTag("Enemy"))
        {
            TakeDamage(20);
        }
    }
}
