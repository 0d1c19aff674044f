/*
 * Extension methods: SetAlpha changes only a sprite's alpha, and Rotation2D sets a world rotation
 * of angle degrees around z.
 */
using UnityEngine;

public static class UnityMissingFunctions {

	public static void SetAlpha(this SpriteRenderer spriteRenderer, float alpha) {
		spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
	}
	
	public static void Rotation2D(this Transform transform, float angle)
	{
		transform.rotation = Quaternion.Euler (0f, 0f, angle);
	}
}
