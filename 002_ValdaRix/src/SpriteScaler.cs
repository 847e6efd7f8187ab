/*
 * When its flag is set, rescales the sprite every frame so it exactly fills the main orthographic
 * camera's view.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteScaler : MonoBehaviour
{
    public bool resizeOnUpdate;

    private SpriteRenderer spriteRenderer;

    SpriteRenderer SpriteRenderer {
        get {
            // Looks up the renderer once and caches it for later frames.
            return spriteRenderer ?? (spriteRenderer = GetComponent<SpriteRenderer>());
        }
    }

    protected void Start()
    {
    }

    protected void Update()
    {
        if (resizeOnUpdate)
        {
            Resize();
        }
    }

    void Resize()
    {
        float cameraHeight = Camera.main.orthographicSize * 2;
        // With orthographic size 5 on 1920x1080 the view is 10 units tall and about 17.78 wide; a
        // 4x2-unit sprite then gets scale (4.44, 5, 1).
        float cameraWidth = cameraHeight / Screen.height * Screen.width;
        transform.localScale = new Vector3(cameraWidth / SpriteRenderer.sprite.bounds.size.x, cameraHeight / SpriteRenderer.sprite.bounds.size.y, 1f);
    }

}
