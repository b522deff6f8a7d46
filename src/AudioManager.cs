/*
 * Plays background music and sound effects through child AudioSources named BGM and SFX. Each
 * effect method plays one clip as a one-shot on the SFX source at its own volume scale, and
 * AudioGenre swaps the music track. Update adds a whistle every 45 seconds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AudioManager : MonoBehaviour
{
  /// <summary>
  /// Assigned in Awake so it is set by the time other scripts' Start methods run.
  /// </summary>
  public static AudioManager instance;

  public AudioClip[] audioTap;
  public AudioClip[] audioGenre;
  public AudioClip audioTapHit;
  public AudioClip audioButtonHit;
  public AudioClip audioBuy;
  public AudioClip audioMoney;
  public AudioClip audioUnlucky;
  public AudioClip audioRing;
  public AudioClip audioWhistle;
  public AudioClip audioCoffee;
  public AudioClip audioOkay;
  public AudioClip audioNo;

  private AudioSource bgmSource;
  private AudioSource sfxSource;
  private bool isAudioTapReady;
  private float time;

  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    Init();
  }

  void Update()
  {
    time += Time.deltaTime;
    // The timer resets to zero instead of subtracting 45, so the last frame's overshoot is
    // dropped.
    if (time >= 45)
    {
      time = 0;
      AudioWhistle();
    }
  }

  void Init()
  {
    bgmSource = transform.FindChild("BGM").GetComponent<AudioSource>();
    sfxSource = transform.FindChild("SFX").GetComponent<AudioSource>();

    AudioGenre(0);
    isAudioTapReady = true;
  }

  IEnumerator TapCoroutine()
  {
    AudioClip ac = audioTap[Random.Range(0, audioTap.Length)];
    sfxSource.PlayOneShot(ac, 0.1f);
    yield return new WaitForSeconds(0.8f);
    isAudioTapReady = true;
  }

  /// <summary>
  /// The hit sound plays on every tap, but a random tap clip plays at most once per 0.8 seconds.
  /// For example, taps at 0, 0.3 and 0.9 seconds give clips at 0 and 0.9 only.
  /// </summary>
  public void AudioTap()
  {
    sfxSource.PlayOneShot(audioTapHit, 3f);
    if (isAudioTapReady)
    {
      isAudioTapReady = false;
      StartCoroutine(TapCoroutine());
    }
  }

  public void AudioButton()
  {
    sfxSource.PlayOneShot(audioButtonHit, 8f);
  }

  public void AudioBuy()
  {
    sfxSource.PlayOneShot(audioBuy, 15f);
  }

  public void AudioMoney()
  {
    sfxSource.PlayOneShot(audioMoney, 3f);
  }

  public void AudioUnlucky()
  {
    sfxSource.PlayOneShot(audioUnlucky, 5f);
  }

  public void AudioRing()
  {
    sfxSource.PlayOneShot(audioRing, 3f);
  }

  public void AudioWhistle()
  {
    sfxSource.PlayOneShot(audioWhistle, 2.5f);
  }

  public void AudioCoffee()
  {
    sfxSource.PlayOneShot(audioCoffee, 1.5f);
  }

  public void AudioOkay()
  {
    sfxSource.PlayOneShot(audioOkay, 1f);
  }

  public void AudioNo()
  {
    sfxSource.PlayOneShot(audioNo, 3f);
    // Every caller of the refusal sound also gets a camera shake.
    CameraManager.instance.InitShake();
  }

  /// <summary>
  /// Index 0 plays at 0.6 volume and indexes 1 to 6 at full volume. Any other index keeps the
  /// current volume, and the clip is taken from audioGenre at that index.
  /// </summary>
  public void AudioGenre(int number)
  {
    if (number == 0)
    {
      bgmSource.volume = 0.6f;
    }
    else if (number == 1)
    {
      bgmSource.volume = 1f;
    }
    else if (number == 2)
    {
      bgmSource.volume = 1f;
    }
    else if (number == 3)
    {
      bgmSource.volume = 1f;
    }
    else if (number == 4)
    {
      bgmSource.volume = 1f;
    }
    else if (number == 5)
    {
      bgmSource.volume = 1f;
    }
    else if (number == 6)
    {
      bgmSource.volume = 1f;
    }

    bgmSource.clip = audioGenre[number];
    bgmSource.Play();
  }
}
