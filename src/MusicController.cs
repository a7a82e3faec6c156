/*
 * Keeps one persistent music player whose mute state is saved under MUSIC_SETTING, with 1 for
 * muted and 0 for playing. Awake removes any later copy, restores the saved state and matches the
 * button sprite to it. SetMusic flips mute, sprite and the saved value together.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicController : MonoBehaviour {
  public static MusicController instance;
  private AudioSource musicSource;
  [SerializeField]
  private Sprite _musicOn;
  [SerializeField]
  private Sprite _musicOff;
  [SerializeField]
  private Button musicBtn;

  private void Awake() {
    // A copy loaded with a later scene destroys itself, so the first instance keeps playing across
    // loads.
    if (MusicController.instance) {
      Object.DestroyImmediate(this.gameObject);
    } else {
      Object.DontDestroyOnLoad(this.gameObject);
      MusicController.instance = this;
      this.musicSource = this.GetComponent<AudioSource>();
      // On a first run the key is written as 0, so later runs take the saved branch.
      if (!PlayerPrefs.HasKey("MUSIC_SETTING")) {
        this.musicSource.mute = false;
        PlayerPrefs.SetInt("MUSIC_SETTING", 0);
      } else if (PlayerPrefs.GetInt("MUSIC_SETTING") == 1)
        this.musicSource.mute = true;
      else
        this.musicSource.mute = false;
      if (this.musicSource.mute)
        this.musicBtn.image.sprite = this._musicOff;
      else
        this.musicBtn.image.sprite = this._musicOn;
    }
  }

  public void SetMusic() {
    if (!PlayerPrefs.HasKey("MUSIC_SETTING")) {
      int num = PlayerPrefs.GetInt("MUSIC_SETTING");
      if (num == 1) {
        this.musicSource.mute = false;
        this.musicBtn.image.sprite = this._musicOn;
        num = 0;
      } else {
        num = 1;
        this.musicSource.mute = true;
        this.musicBtn.image.sprite = this._musicOff;
      }
      PlayerPrefs.SetInt("MUSIC_SETTING", num);
    } else {
      int num = 1;
      // Toggles from the live mute state rather than the saved value: muted becomes playing and
      // saves 0, playing becomes muted and saves 1.
      if (this.musicSource.mute) {
        this.musicSource.mute = false;
        this.musicBtn.image.sprite = this._musicOn;
        num = 0;
      } else {
        num = 1;
        this.musicSource.mute = true;
        this.musicBtn.image.sprite = this._musicOff;
      }
      PlayerPrefs.SetInt("MUSIC_SETTING", num);
    }
  }
}
