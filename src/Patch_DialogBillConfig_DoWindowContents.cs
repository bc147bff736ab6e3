/*
 * Adds a mech picker to the production bill settings window by rewriting its drawing code with a
 * Harmony transpiler. The inserted call runs right after the window's first Widgets.Dropdown call
 * and receives the dialog and a listing. DrawMechanoidSelectionIfNeeded reads the dialog's bill
 * and acts only for mech-only bills on a map. It draws either a select button, or the assigned
 * mech's name with a clear icon. Both buttons open ShowMechSelectionMenu, which lists the map's
 * colony mechs sorted by short label; choosing one sets the bill's pawn restriction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RimWorld;
using UnityEngine;
using Verse;

namespace MechWork;

[HarmonyPatch(typeof(Dialog_BillConfig), "DoWindowContents")]
public static class Patch_DialogBillConfig_DoWindowContents
{
    /// <summary>
    /// The bill is read by field name through Traverse instead of a direct member access, and this
    /// happens again on each redraw.
    /// </summary>
    private static Bill_Production GetBill(Dialog_BillConfig dialog)
    {
        return Traverse.Create(dialog).Field<Bill_Production>("bill").Value;
    }

    // 使用 Transpiler 修改 UI 绘制
    [HarmonyTranspiler]
    public static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase original)
    {
        // The instructions are copied into a list so new ones can be inserted at positions
        // relative to the match.
        var codes = instructions.ToList();

        // 查找 Widgets.Dropdown 调用
        for (int i = 0; i < codes.Count; i++)
        {
            // Only a direct call to the Widgets method counts; if there is no match, the method
            // body is returned unchanged and the button never appears.
            if (codes[i].opcode == OpCodes.Call &&
                codes[i].operand is MethodInfo methodInfo &&
                methodInfo.Name == "Dropdown" &&
                methodInfo.DeclaringType == typeof(Widgets))
            {
                // 在 Dropdown 调用之后插入我们的 UI 绘制代码
                // 插入 Ldarg_0 来加载 dialog 实例
                codes.Insert(i + 1, new CodeInstruction(OpCodes.Ldarg_0));
                
                // 插入 Ldloc_S(23) 来加载 listing
                codes.Insert(i + 2, new CodeInstruction(OpCodes.Ldloc_S, (byte)23));
                
                // 插入方法调用
                codes.Insert(i + 3, CodeInstruction.Call(typeof(Patch_DialogBillConfig_DoWindowContents), 
                    nameof(DrawMechanoidSelectionIfNeeded)));
                
                // Stopping here also keeps the loop from scanning the instructions just inserted.
                break; // 只插入一次
            }
        }

        return codes;
    }

    private static void DrawMechanoidSelectionIfNeeded(Dialog_BillConfig dialog, Listing_Standard listing)
    {
        var bill = GetBill(dialog);
        // Returning here reserves no row, so bills that are not mech-only keep their usual layout.
        if (bill == null || !bill.MechsOnly)
            return;

        var map = bill.Map;
        if (map == null)
            return;

        // 使用标准的 ListingStandard 绘制方法
        var rect = listing.GetRect(30f, 1f);

        if (bill.PawnRestriction != null)
        {
            // 有指定机械体时显示当前指定的名字和清除按钮
            string buttonText = "MechWork.AssignedMech".Translate(bill.PawnRestriction.LabelShortCap);
            // With a row width of 300, the button is 272 wide and the 24-by-24 icon starts 4 past
            // it, moved down 3 so it sits in the middle of the 30-high row.
            var buttonRect = new Rect(rect.x, rect.y, rect.width - 28f, rect.height);
            var clearButtonRect = new Rect(buttonRect.xMax + 4f, rect.y + 3f, 24f, 24f);

            if (Widgets.ButtonText(buttonRect, buttonText, true, true, true, TextAnchor.MiddleCenter))
            {
                ShowMechSelectionMenu(bill, map);
            }

            if (Widgets.ButtonImage(clearButtonRect, TexButton.CloseXSmall, true, "MechWork.ClearMechTooltip".Translate()))
            {
                bill.SetAnyMechRestriction();
            }
        }
        else
        {
            // 没有指定机械体时显示选择按钮
            if (Widgets.ButtonText(rect, "MechWork.SelectMechButton".Translate(), true, true, true, TextAnchor.MiddleCenter))
            {
                ShowMechSelectionMenu(bill, map);
            }
        }
    }

    private static void ShowMechSelectionMenu(Bill_Production bill, Map map)
    {
        var options = new List<FloatMenuOption>();
        
        // 获取地图上所有殖民者机械体（包括未加入小队的）
        var allMechs = map.mapPawns.SpawnedColonyMechs;
        
        if (allMechs != null && allMechs.Count > 0)
        {
            foreach (var mech in allMechs.OrderBy(m => m.LabelShort))
            {
                // The action runs later, when the option is clicked, and restricts the bill to
                // that one mech.
                options.Add(new FloatMenuOption(mech.LabelShortCap, () => {
                    bill.SetPawnRestriction(mech);
                }, mech, Color.white));
            }
        }
        else
        {
            // With a null action this entry only informs and does nothing when clicked.
            options.Add(new FloatMenuOption("MechWork.NoMechsAvailable".Translate(), null));
        }
        
        // The clear entry appears only when there is a restriction to remove.
        if (bill.PawnRestriction != null)
        {
            options.Add(new FloatMenuOption("MechWork.ClearMechSelection".Translate(), () => {
                bill.SetAnyMechRestriction();
            }));
        }
        
        Find.WindowStack.Add(new FloatMenu(options, "MechWork.SelectMechTitle".Translate(), false));
    }
}
