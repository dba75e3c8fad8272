/*
 * On Start, stretches the object's sprite to cover the whole view of the main orthographic camera.
 */
using UnityEngine;

public class fitToScreen : MonoBehaviour
{

    private void Start()
    {

        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        if (sr == null) return;

        // The scale is reset to 1 first so the sprite bounds give its natural size. For example,
        // orthographicSize 5 on a 1080×1920 screen gives a world height of 10 and a width of
        // 5.625, so a 2×4 sprite is scaled by 2.8125 × 2.5.
        transform.localScale = new Vector3(1, 1, 1);

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        float worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;
        Vector3 xWidth = transform.localScale;
        xWidth.x = worldScreenWidth / width;
        transform.localScale = xWidth;
        Vector3 xHeight = transform.localScale;
        xHeight.y = worldScreenHeight / height;
        transform.localScale = xHeight;
    }

    private void Update()
    {
    }
}
