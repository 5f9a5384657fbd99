/*
 * Shows a 100-by-100 button in the top-left corner that controls playback of the movie texture on
 * the same object, and logs the movie's path once the texture raises its finished event.
 */
using UnityEngine;

[RequireComponent(typeof(MobileMovieTexture))]
public class TestMobileTexture : MonoBehaviour
{
    private MobileMovieTexture m_movieTexture;
    void Awake()
    {
        m_movieTexture = GetComponent<MobileMovieTexture>();
        m_movieTexture.onFinished += OnFinished;
    }

    void OnFinished (MobileMovieTexture sender)
    {
        Debug.Log(sender.Path + " has finished ");
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0,0,100,100)
            , m_movieTexture.isPlaying ? "Pause":"Play")
        )
        {
            // If the movie is playing, pause it. If it is paused, resume it. Otherwise start it
            // with Play().
            if(m_movieTexture.isPlaying)
                m_movieTexture.pause = true;
            else if(m_movieTexture.pause)
                m_movieTexture.pause  = false;
            else
                m_movieTexture.Play();
        }
    }
}
