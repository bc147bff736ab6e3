/*
 * Stand-in for the game's RimWorld types that the mod uses: a bill and its settings window.
 * Not the game itself.
 */
using UnityEngine;
using Verse;

namespace RimWorld;

public class Bill_Production
{
    public bool MechsOnly;
    public Map Map;
    public Pawn PawnRestriction;

    public void SetPawnRestriction(Pawn pawn) => PawnRestriction = pawn;

    public void SetAnyMechRestriction()
    {
        PawnRestriction = null;
        MechsOnly = true;
    }
}

public class Dialog_BillConfig : Window
{
    private Bill_Production bill;

    public Dialog_BillConfig(Bill_Production bill) => this.bill = bill;

    public void DoWindowContents(Rect inRect)
    {
        // Locals 0-22 stand for the game's own, so the listing is local 23; Optimize false keeps them.
        float l0 = 0, l1 = 0, l2 = 0, l3 = 0, l4 = 0, l5 = 0, l6 = 0, l7 = 0, l8 = 0, l9 = 0, l10 = 0, l11 = 0,
            l12 = 0, l13 = 0, l14 = 0, l15 = 0, l16 = 0, l17 = 0, l18 = 0, l19 = 0, l20 = 0, l21 = 0, l22 = 0;
        var listing = new Listing_Standard();
        listing.Begin(new Rect(inRect.x, inRect.y, 300f, inRect.height));
        Widgets.Dropdown(listing.GetRect(30f, 1f), "Worker");
    }
}
