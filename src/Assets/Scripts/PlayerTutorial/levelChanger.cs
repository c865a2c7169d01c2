/*
 * Fades out, then loads a scene: fadeToLevel fires the FadeOut trigger on the object's Animator
 * and starts a coroutine that waits fadeTime seconds before loading levelName.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelChanger : MonoBehaviour
{
    public float fadeTime = 1f;

    public void fadeToLevel(string levelName)
    {
        GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(loadAfterFade(levelName));
    }

    private IEnumerator loadAfterFade(string levelName)
    {
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(levelName);
    }
}
