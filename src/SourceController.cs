using UnityEngine;

/// <summary>
/// The sound board. The scene fills the clips; every sound plays through its own AudioSource, which
/// UIController.Mute silences.
/// </summary>
public class SourceController : MonoBehaviour
{
	public static SourceController instance;
	internal AudioSource audiosource;

	public AudioClip hit;
	public AudioClip changeDir;
	public AudioClip getGold;
	public AudioClip speedUp;
	public AudioClip gameOver;

	void Awake()
	{
		instance = this;
		audiosource = GetComponent<AudioSource>();
	}
}
