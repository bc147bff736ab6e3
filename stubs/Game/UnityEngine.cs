/*
 * Stand-in for the engine's UnityEngine types that the mod uses. Not the engine itself.
 */
namespace UnityEngine;

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);

    public float xMax => x + width;
}

public struct Color
{
    public float r, g, b, a;

    public static Color white => new() { r = 1f, g = 1f, b = 1f, a = 1f };
}

public enum TextAnchor { MiddleCenter }

public class Texture2D { }
