using UnityEngine;

public class DairyFarmController : LivestockBuilding {
    public bool show_load_trigger;
    public bool is_purchased;
    public Transform purchase_transform;
    public float purchase_price;

    protected override void ClearPrompts() {
        show_load_trigger = false;
    }
}
