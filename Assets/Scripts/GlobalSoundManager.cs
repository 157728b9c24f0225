using UnityEngine;

/// <summary>
/// The scene's player of sound effects by name, reached through instance; it plays through a
/// SoundManager (its own, unless another is set).
/// </summary>
public class GlobalSoundManager : MonoBehaviour
{
	public static GlobalSoundManager instance;

	public SoundManager soundManager;

	void Awake()
	{
		instance = this;
		if (soundManager == null)
			soundManager = GetComponent<SoundManager>();
	}

	public void playSound(string soundName)
	{
		soundManager.playSound(soundName);
	}
}
