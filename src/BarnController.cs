public class BarnController : LivestockBuilding {
    public bool show_load_trigger0, show_load_trigger1, show_load_trigger2;

    protected override void ClearPrompts() {
        show_load_trigger0 = false;
        show_load_trigger1 = false;
        show_load_trigger2 = false;
    }
}
