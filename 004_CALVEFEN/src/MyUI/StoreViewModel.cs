/*
 * Unity component that, on Awake, creates a StoreUi, binds it to the assigned root context and
 * then fills its inventory with eight sample weapons, alternating two entries.
 */
using EZData;
using UnityEngine;

namespace MyUI
{
    public class StoreViewModel : MonoBehaviour
    {
        public NguiRootContext View;

        public StoreUi Context;
       
        void Awake()
        {
            Context = new StoreUi();
            // The context is bound before the weapons are added, so they reach the view through
            // the collection. View must be set on the component, or this line throws.
            View.SetContext(Context);

            Context.Inventory.Add(new Weapon() { Name = "USP", Price = 1000, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "AKM", Price = 100, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "USP", Price = 1000, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "AKM", Price = 100, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "USP", Price = 1000, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "AKM", Price = 100, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "USP", Price = 1000, Icon = "AKM_Image" });
            Context.Inventory.Add(new Weapon() { Name = "AKM", Price = 100, Icon = "AKM_Image" });
        }
     
    }
}
