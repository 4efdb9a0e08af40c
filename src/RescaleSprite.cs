using UnityEngine;

/// <summary>
/// Stretches the sprite to fill the camera view exactly, without rounding, so the sprite's aspect
/// is not kept.
/// </summary>
public class RescaleSprite : MonoBehaviour
{
    private void Start()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer == null) return;

        // Reinitialize scale
        transform.localScale = new Vector3(1, 1, 1);

        // Dimensions de l'apparence actuelle
        float spriteWidth = spriteRenderer.sprite.bounds.size.x;
        float spriteHeight = spriteRenderer.sprite.bounds.size.y;

        // Find the camera's height and width
        float viewHeight = Camera.main.orthographicSize * 2.0f;
        float viewWidth = viewHeight / Screen.height * Screen.width;

        // Rescaling the object with both sprite and camera infos
        Vector3 scale = transform.localScale;
        scale.x = viewWidth / spriteWidth;
        transform.localScale = scale;

        scale = transform.localScale;
        scale.y = viewHeight / spriteHeight;
        transform.localScale = scale;

    }
}
