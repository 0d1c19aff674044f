using UnityEngine;

// An achievement notice that NotifierController shows: its text beside its icon.
public class Notification
{
    public string text;
    public Sprite icon;

    public Notification(string text, Sprite icon)
    {
        this.text = text;
        this.icon = icon;
    }
}
