/*
 * Registers every Harmony patch in this assembly under one Harmony ID once, when the game loads.
 */
using System.Reflection;
using HarmonyLib;
using Verse;

namespace MechWork;

[StaticConstructorOnStartup]
public static class MechWorkInit
{
    static MechWorkInit()
    {
        var harmony = new Harmony("MechWork.MechanoidAssignment");
        harmony.PatchAll(Assembly.GetExecutingAssembly());
    }
}
