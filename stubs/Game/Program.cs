/*
 * Stand-in for the game's start: loads a mod folder, opens the bill window of a mech-only bill on a
 * map of the named mechs, prints each draw and takes lines as clicks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using UnityEngine;
using Verse;

namespace Game;

public static class Program
{
    public static string LoadMod(string dir)
    {
        // Only the English Keyed files and the top-level Assemblies folder are read here, while
        // the game also loads defs and the other languages.
        foreach (var file in Directory.GetFiles(Path.Combine(dir, "Languages/English/Keyed"), "*.xml"))
            foreach (var e in XDocument.Load(file).Root.Elements())
                Translator.Keyed[e.Name.LocalName] = e.Value;
        foreach (var dll in Directory.GetFiles(Path.Combine(dir, "Assemblies"), "*.dll"))
            foreach (var type in Assembly.LoadFrom(dll).GetTypes().Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        return XDocument.Load(Path.Combine(dir, "About/About.xml")).Root.Element("name").Value;
    }

    public static List<string> Draw(Dialog_BillConfig dialog, string click = null)
    {
        Widgets.Drawn.Clear();
        Widgets.Click = click;
        dialog.DoWindowContents(new Rect(0f, 0f, 300f, 400f));
        return Widgets.Drawn.ToList();
    }

    public static void Main(string[] args)
    {
        Console.WriteLine("Loaded mod " + LoadMod(args[0]));
        var map = new Map();
        map.mapPawns.SpawnedColonyMechs.AddRange(args.Skip(1).Select(n => new Pawn { LabelShort = n }));
        var dialog = new Dialog_BillConfig(new Bill_Production { MechsOnly = true, Map = map });
        for (var line = ""; line != null; line = Console.ReadLine())
        {
            var menu = Find.WindowStack.Windows.OfType<FloatMenu>().LastOrDefault();
            var option = menu?.options.Find(o => o.Label == line);
            if (option == null)
                Draw(dialog, line);
            else if (option.action != null)
            {
                option.action();
                Find.WindowStack.Windows.Remove(menu);
            }
            Draw(dialog).ForEach(Console.WriteLine);
            foreach (var open in Find.WindowStack.Windows.OfType<FloatMenu>())
                Console.WriteLine($"FloatMenu \"{open.title}\"\n  " + string.Join("\n  ", open.options.Select(o => o.Label)));
        }
    }
}
