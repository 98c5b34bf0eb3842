using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main-menu buttons. Hovering plays the AudioSource's own clip, and clicking layers the Click clip
/// on top of it.
/// </summary>
public class NewGameController : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip Click;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        Time.timeScale = 1;
        // The scene name must match a scene in the build settings, or loading fails at runtime.
        SceneManager.LoadScene("MainGame");
    }

    public void PointerEnter()
    {
        audioSource.Play();
    }

    public void PointerClick()
    {
        audioSource.PlayOneShot(Click);
    }
}
