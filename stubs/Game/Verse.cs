/*
 * Stand-in for the game's Verse types that the mod uses; widgets record each control drawn and
 * answer the click. Not the game itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Verse;

public class StaticConstructorOnStartup : Attribute { }

public static class Translator
{
    public static Dictionary<string, string> Keyed = new();

    public static string Translate(this string key, params object[] args) =>
        Keyed.TryGetValue(key, out var text) ? string.Format(text, args) : key;
}

public class Listing_Standard
{
    private Rect next;

    public void Begin(Rect rect) => next = rect;

    public Rect GetRect(float height, float widthPct = 1f) =>
        new(next.x, (next.y += height) - height, next.width * widthPct, height);
}

/// <summary>
/// Nothing is drawn here: each control only appends a line to Drawn and reports a click when its
/// label equals Click, unlike the game's widgets, which paint and read mouse events.
/// </summary>
public static class Widgets
{
    // Each control drawn, as: Kind "label" (x, y, width, height); and the label clicked.
    public static List<string> Drawn = new();
    public static string Click;

    private static bool Draw(string kind, string label, Rect r)
    {
        Drawn.Add($"{kind} \"{label}\" ({r.x}, {r.y}, {r.width}, {r.height})");
        return label == Click;
    }

    public static void Dropdown(Rect rect, string label) => Draw("Dropdown", label, rect);

    /// <summary>
    /// This returns true on a matching label even when active is false, while the game's button
    /// gives false when inactive.
    /// </summary>
    public static bool ButtonText(Rect rect, string label, bool drawBackground, bool doMouseoverSound, bool active, TextAnchor anchor) =>
        Draw("ButtonText", label, rect);

    public static bool ButtonImage(Rect rect, Texture2D tex, bool doMouseoverSound, string tooltip) =>
        Draw("ButtonImage", tooltip, rect);
}

public static class TexButton
{
    public static Texture2D CloseXSmall = new();
}

public class Window { }

public class WindowStack
{
    public List<Window> Windows = new();

    public void Add(Window window) => Windows.Add(window);
}

public static class Find
{
    public static WindowStack WindowStack = new();
}

public class FloatMenu : Window
{
    public List<FloatMenuOption> options;
    public string title;

    public FloatMenu(List<FloatMenuOption> options, string title, bool needSelection) => (this.options, this.title) = (options, title);
}

public class FloatMenuOption
{
    public string Label;
    public Action action;

    public FloatMenuOption(string label, Action action, Thing iconThing = null, Color iconColor = default) => (Label, this.action) = (label, action);
}

public class Thing
{
    public string LabelShort;

    public string LabelShortCap => char.ToUpper(LabelShort[0]) + LabelShort.Substring(1);
}

public class Pawn : Thing { }

public class MapPawns
{
    public List<Pawn> SpawnedColonyMechs = new();
}

public class Map
{
    public MapPawns mapPawns = new();
}
