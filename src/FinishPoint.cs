/*
 * A Player-tagged collider entering this trigger advances to the next level.
 */
using UnityEngine;

public class FinishPoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ControllerScript.instance.NextLevel();
        }
    }
}
