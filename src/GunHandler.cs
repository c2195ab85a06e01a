/*
 * Keeps the single weapon controller, reachable through GetInstance once Awake has run, and
 * forwards shooting and reloading to the current GunNew. useWeapons and showWeapons are parallel
 * lists: switching activates the entry at one index in both and hides the rest. Support plays a
 * sound, then 0.7 s later starts a 2 s phase in which Update calls GunSupport.Shoot every frame
 * and fades ambient light toward black, fading back to the Start value afterwards. All sounds go
 * through the component's AudioSource.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///   The type GunHandler
/// </summary>
public class GunHandler : MonoBehaviour {
  public List<GunNew> useWeapons = new List<GunNew>();
  public List<GameObject> showWeapons = new List<GameObject>();
  public GunSupport GunSupport;

  public AudioClip SoundSwitchWeapon;
  public AudioClip SoundReload;
  public AudioClip SoundNoBullets;
  public AudioClip SoundSupport;
  public AudioClip SoundGrenadeHint;
  public AudioClip SoundBombHint;

  static GunHandler instance;

  GunNew currentGun;
  int gunIndex;

  bool isSupport;
  Color amLightDef;

  void Awake() {
    instance = this;
  }

  public static GunHandler GetInstance() {
    return instance;
  }

  // Use this for initialization
  void Start() {
    SwitchGun(0);
    // Captured once, after the first SwitchGun, as the colour the light returns to when support
    // ends.
    amLightDef = RenderSettings.ambientLight;
  }
  /// <summary>
  ///   Update is called
  /// </summary>
  void Update() {
    if (isSupport) {
      RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, Color.black, Time.deltaTime);
      GunSupport.Shoot();
    } else {
      RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, amLightDef, Time.deltaTime);
    }
  }

  public GunNew GetCurrentGun() {
    return currentGun;
  }

  public bool IsBulletsFull() {
    return currentGun.IsBulletsFull();
  }

  public void Reload() {
    currentGun.Reload(true);
  }

  public void PlayReloadSound() {
    PlaySound(SoundReload);
  }

  /// <summary>
  ///   탄 없을때의 소리 재생
  /// </summary>
  public void PlayNoBulletsSound() {
    PlaySound(SoundNoBullets);
  }

  /// <summary>
  ///   탄 없을때의 소리 중지
  /// </summary>
  public void StopNoBulletsSound() {
    audio.Stop();
  }

  /// <summary>
  ///   Gun 변경.
  /// </summary>
  /// <param name="index">Index</param>
  public void SwitchGun(int index) {
    // Does nothing while the player's camera is disabled; otherwise index must be valid for
    // useWeapons, and showWeapons needs at least as many entries.
    if (PlayerManager.GetInstance().GetMyCamera().enabled) {
      for (int i = 0; i < useWeapons.Count; i++) {
        useWeapons[i].gameObject.SetActive(i == index);
        showWeapons[i].SetActive(i == index);
      }

      gunIndex = index;
      currentGun = useWeapons[index];
      currentGun.ShowBulletCount();
      currentGun.ReloadContinue();
    }
  }

  public void SwitchGun () {
    currentGun.ReloadOver();

    // Cycles forward with wrap-around: with three guns, index 2 goes to 0.
    int i = gunIndex + 1;
    if (i >= useWeapons.Count) {
      i = 0;
    }
    SwitchGun(i);
    PlaySound(SoundSwitchWeapon);
  }

  public void Shoot() {
    currentGun.Shoot();
  }

  public void StopShoot() {
    currentGun.StopShoot();
  }

  public void Support() {
    PlaySound(SoundSupport);
    Invoke("SupportStart", 0.7f);
  }

  void SupportStart() {
    // A Support call during an active phase doesn't extend it.
    if (!isSupport) {
      isSupport = true;
      Invoke("SupportStop", 2f);
    }
  }

  void SupportStop() {
    isSupport = false;
  }

  public void PlaySound(AudioClip clip) {
    if (clip != null) {
      // The no-bullets clip loops and only starts when the source is idle, so repeated calls don't
      // restart it; other clips play once.
      if (clip == SoundNoBullets) {
        if (!audio.isPlaying) {
          audio.clip = SoundNoBullets;
          audio.loop = true;
          audio.Play();
        }
      } else {
        audio.clip = null;
        audio.loop = false;
        audio.PlayOneShot(clip);
      }
    }
  }

  public void GrenadeHintSound() {
    PlaySound(SoundGrenadeHint);
  }

  public void BombHintSound() {
    PlaySound(SoundBombHint);
  }
}
