/*
 * Loads the scene named in the inspector in the background, showing its progress as text and a
 * fill bar, and switches to it once loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    [SerializeField]
    private string sceneToLoad;

    [SerializeField]
    private Text percentText;

    [SerializeField]
    private Image progressImage;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(sceneToLoad);
        // While activation is held back, Unity stops progress at 0.9, so the loop below ends there
        // instead of at 1.
        loading.allowSceneActivation = false;
        while (loading.progress < 0.9f)
        {
            string texto = $"{loading.progress * 100}%";
            // Strings longer than four characters keep their first three: 0.45 gives "45%", which
            // is kept, while 0.4523 gives "45.23%", shown as "45.".
            percentText.text = texto.Length > 4 ? texto.Substring(0, 3): texto;
            progressImage.fillAmount = loading.progress;
            yield return null;
        }
        // The last tenth is never reported by progress, so the full values are set by hand before
        // activation.
        percentText.text = "100%";
        progressImage.fillAmount = 1;
        loading.allowSceneActivation = true;
    }
}
