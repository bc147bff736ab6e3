/*
 * Tests of the mod's jobs: the stand-in loads the built mod folder and draws the patched window.
 */
using System;
using System.IO;
using System.Linq;
using Game;
using HarmonyLib;
using RimWorld;
using Verse;
using Xunit;

namespace MechWork.Tests;

public class MechPickerTests
{
    /// <summary>
    /// The dialog stub's own row: GetRect(30) on a listing begun at (0, 0) with width 300 yields
    /// (0, 0, 300, 30), so the next row starts at y 30.
    /// </summary>
    const string Dropdown = "Dropdown \"Worker\" (0, 0, 300, 30)";

    /// <summary>
    /// Windows is a static list shared by every test; Open clears it, so the last window is the
    /// menu this test opened.
    /// </summary>
    static FloatMenu Menu => (FloatMenu)Find.WindowStack.Windows.Last();

    static string[] Labels => Menu.options.Select(o => o.Label).ToArray();

    static Dialog_BillConfig Open(Bill_Production bill)
    {
        // Four levels up from the test binaries must hold Languages/English/Keyed, Assemblies and
        // About/About.xml. A class constructor runs once per process, so later calls mainly refill
        // Keyed.
        Program.LoadMod(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        Find.WindowStack.Windows.Clear();
        return new Dialog_BillConfig(bill);
    }

    static Bill_Production MechBill(params string[] mechs)
    {
        var map = new Map();
        map.mapPawns.SpawnedColonyMechs.AddRange(mechs.Select(n => new Pawn { LabelShort = n }));
        return new Bill_Production { MechsOnly = true, Map = map };
    }

    [Fact]
    public void LoadingRegistersThePatch()
    {
        Open(MechBill());
        // Exactly one owner is expected even though every test calls LoadMod, because the patching
        // class constructor runs only once.
        var info = Harmony.GetPatchInfo(AccessTools.Method(typeof(Dialog_BillConfig), "DoWindowContents"));
        Assert.Equal(new[] { "MechWork.MechanoidAssignment" }, info.Owners);
    }

    [Fact]
    public void PickerRowFollowsTheDropdown()
    {
        var bill = MechBill("alpha");
        var dialog = Open(bill);
        Assert.Equal(new[] { Dropdown, "ButtonText \"Select mech\" (0, 30, 300, 30)" }, Program.Draw(dialog));
        bill.SetPawnRestriction(bill.Map.mapPawns.SpawnedColonyMechs[0]);
        // Worked layout: the icon ends at 276 + 24 = 300, and y 33 centres its 24 height in the
        // row from 30 to 60. The button's width of 272 leaves a 4 gap before the icon.
        Assert.Equal(new[] { Dropdown, "ButtonText \"Assigned: Alpha\" (0, 30, 272, 30)", "ButtonImage \"Clear mech\" (276, 33, 24, 24)" }, Program.Draw(dialog));
    }

    [Fact]
    public void MenuListsSortedMechsAndAssigns()
    {
        // The mechs are given out of order and in lower case, so the expected list shows both
        // sorting and capitalisation.
        var bill = MechBill("zeta", "Alpha");
        var dialog = Open(bill);
        Program.Draw(dialog, "Select mech");
        Assert.Equal("Mechs on this map", Menu.title);
        Assert.Equal(new[] { "Alpha", "Zeta" }, Labels);
        // After sorting, index 1 is Zeta; assigning it relabels the button, and reopening the menu
        // adds a clear entry.
        Menu.options[1].action();
        Program.Draw(dialog, "Assigned: Zeta");
        Assert.Equal(new[] { "Alpha", "Zeta", "Clear selection" }, Labels);
    }

    [Fact]
    public void ClearIconAndEntryRemoveTheAssignment()
    {
        var bill = MechBill("alpha");
        var dialog = Open(bill);
        var mech = bill.Map.mapPawns.SpawnedColonyMechs[0];
        bill.SetPawnRestriction(mech);
        // The stub records the image button's tooltip as its label, so the click is matched by
        // "Clear mech".
        Program.Draw(dialog, "Clear mech");
        Assert.True(bill.PawnRestriction == null && bill.MechsOnly);
        bill.SetPawnRestriction(mech);
        Program.Draw(dialog, "Assigned: Alpha");
        // The clear entry comes last, after the sorted mechs.
        Menu.options.Last().action();
        Assert.Null(bill.PawnRestriction);
    }

    [Fact]
    public void NoPickerWhenNotMechOnlyOrNoMap()
    {
        // The first bill lacks MechsOnly and the second has no Map; both must show only the
        // dropdown.
        Assert.Equal(new[] { Dropdown }, Program.Draw(Open(new Bill_Production { Map = new Map() })));
        Assert.Equal(new[] { Dropdown }, Program.Draw(Open(new Bill_Production { MechsOnly = true })));
    }

    [Fact]
    public void NoMechsMenuOnlyInforms()
    {
        Program.Draw(Open(MechBill()), "Select mech");
        Assert.Equal(new[] { "No mechs available" }, Labels);
        // A null action marks the entry as informational, and Program.Main does nothing when such
        // a line is typed.
        Assert.Null(Menu.options[0].action);
    }
}
