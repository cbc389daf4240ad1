/*
 * Loops a two-part smoke effect with no end. After a random wait it fires the first animator and
 * sound, and half a second later the second. It then waits for both animations to finish, resets
 * them and restarts itself.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

public class RandomSmokeSounds : MonoBehaviour
{
    [SerializeField] private AudioSource audioS_1;
    [SerializeField] private AudioSource audioS_2;
    [SerializeField] private Animator anim_1;
    [SerializeField] private Animator anim_2;

    private void Start()
    {
        StartCoroutine(RandomSmoke());
    }

    IEnumerator RandomSmoke()
    {
        // The integer overload of Random.Range excludes its upper bound, so the wait is a whole
        // number of seconds from 3 to 7.
        int time = Random.Range(3, 8);

        yield return new WaitForSeconds(time);

        anim_1.SetTrigger("trigger");
        audioS_1.Play();

        yield return new WaitForSeconds(0.5f);

        anim_2.SetBool("second", true);
        audioS_2.Play();

        yield return new WaitUntil(() => anim_1.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !anim_1.IsInTransition(0));
        yield return new WaitUntil(() => anim_2.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !anim_2.IsInTransition(0));

        anim_1.SetTrigger("trigger");
        anim_2.SetBool("second", false);

        // A fresh coroutine is started and this one then ends, so only one loop runs at a time.
        StartCoroutine(RandomSmoke());
    }
}
