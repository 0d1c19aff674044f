using UnityEngine;

// Scene-building shorthands for the host: objects as the inspector would make them, with blank
// placeholder art (a sprite that only has a name) and sound (a clip with a name and a length).
public static class Make
{
    public static GameObject Object(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y, 0);
        }
        else
        {
            go.transform.position = new Vector3(x, y, 0);
        }
        return go;
    }

    public static SpriteRenderer Sprite(GameObject go)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(go.name);
        return renderer;
    }

    public static GameObject SpriteObject(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = Object(name, parent, x, y);
        Sprite(go);
        return go;
    }

    public static TextMesh Text(string name, GameObject parent, float x, float y, string text = "")
    {
        TextMesh mesh = Object(name, parent, x, y).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    public static Sprite Art(string name)
    {
        return new Sprite(name);
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip(name, length);
    }

    public static Rigidbody2D Body(GameObject go)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        return body;
    }

    public static Collider2D Circle(GameObject go, float radius, bool trigger = false)
    {
        Collider2D collider = go.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>Takes the object out of the scene: a prefab for the pools and Instantiate.</summary>
    public static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }
}
