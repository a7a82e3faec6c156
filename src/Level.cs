/*
 * Fills unset references when enabled: the sprite of the LevelBack child, drawn at sorting order
 * 10, and the first TextMesh found among the children.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public int number;

    public SpriteRenderer bg;
    public TextMesh txt_level;

    private void OnEnable()
    {
        if (bg == null)
        {
            bg = transform.Find("LevelBack").GetComponent<SpriteRenderer>();
            bg.transform.localPosition = Vector3.zero;
            bg.sortingOrder = 10;
        }

        if (txt_level == null)
        {
            txt_level = this.GetComponentInChildren<TextMesh>();
            bg.transform.localPosition = Vector3.down * 12;
        }
    }
}
