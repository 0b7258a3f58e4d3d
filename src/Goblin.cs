/*
 * Runs a melee enemy that finds the Player by tag and, on each physics step, attacks while
 * touching it, chases it along x within chaseRange, or idles, then turns to face it. Contact is
 * tracked by the collision enter and exit handlers. At zero hp it plays Death, raises the static
 * MonsterDefeated event and is destroyed a second later.
 */
using UnityEngine;

public class Goblin : MonoBehaviour
{
    public float speed = 0.5f;
    public float chaseRange = 5f;
    public float attackRange = 1.5f;
    public float damage = 30f;
    public Transform target;
    public Vector3 offset;
    private Vector2 scale;

    Animator anim;
    public float hp = 250f;

    public delegate void OnMonsterDefeated();
    public static event OnMonsterDefeated MonsterDefeated;

    private bool tersentuhPlayer = false;
    private Player player;

    private void Start()
    {
        anim = GetComponent<Animator>();
        scale = transform.localScale;

        // Cari objek player berdasarkan tag
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        player = target.GetComponent<Player>();
    }

    private void FixedUpdate()
    {
        // A dead goblin stays still while its death animation plays before destruction.
        if (hp <= 0) return;
        if (player == null || player.darah <= 0)
        {
            anim.Play("idle");
            return;
        }

        float distance = Vector3.Distance(target.position, transform.position);

        if (tersentuhPlayer)
        {
            anim.Play("attack");
            // Damage is per second: at the default 30 and a 0.02 s physics step, each step removes
            // 0.6 darah, so 100 darah lasts about 3.3 seconds.
            player.darah -= Time.deltaTime * damage;
        }
        else if (distance < chaseRange)
        {
            // Only x follows the target, while y and z stay the goblin's own before offset is
            // added.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.position.x, transform.position.y, transform.position.z) + offset, speed * Time.deltaTime);
            anim.Play("Run");
        }
        else
        {
            anim.Play("idle");
        }

        // Scale is rebuilt from the starting scale, so flips never compound, and an equal x keeps
        // the current facing.
        if (target.position.x < transform.position.x)
        {
            transform.localScale = new Vector2(scale.x, scale.y);  // Makhluk menghadap kanan
        }

        if (target.position.x > transform.position.x)
        {

            transform.localScale = new Vector2(-scale.x, scale.y);  // Makhluk menghadap kiri
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            tersentuhPlayer = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            tersentuhPlayer = false;
        }
    }

    public void TakeDamage(float damage)
    {
        // Hits after death are ignored, so Death and the event fire only once.
        if (hp <= 0) return;
        // Punches lower hp to 0: 250 hp takes five 50-damage hits.
        hp -= damage;
        anim.Play("Takedamage");

        if (hp <= 0)
        {
            Death();
        }
    }

    void Death()
    {
        anim.Play("Death");
        // Panggil event sebelum objek dihancurkan
        MonsterDefeated?.Invoke();
        Destroy(gameObject, 1f);
    }
}
