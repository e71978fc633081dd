using UnityEngine;

public class HogBarnController : LivestockBuilding {
    public bool show_load_trigger0, show_load_trigger1;
    public int manure_level;
    public bool is_purchased;
    public Transform purchase_transform;
    public float purchase_price;

    protected override void ClearPrompts() {
        show_load_trigger0 = false;
        show_load_trigger1 = false;
    }
}
