/*
 * Bound data for a simple weapon shop list. Weapon carries a name, a price and an icon, each
 * stored in an EZData Property. StoreUi holds the weapons in a Collection that a view binds to.
 */
using EZData;
using UnityEngine;

namespace MyUI
{
    public class Weapon : Context
    {
        private readonly Property<string> _privateNameProperty = new Property<string>();
        private readonly Property<int> _privatePriceProperty = new Property<int>();
        private readonly Property<string> _privateIconProperty = new Property<string>();

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        /// <summary>
        /// Name, Price and Icon each read and write through their Property, so setting them through
        /// these accessors updates any view bound to that Property.
        /// </summary>
        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public int Price
        {
            get { return PriceProperty.GetValue(); }
            set { PriceProperty.SetValue(value); }
        }
        public Property<string> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public string Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }
    }
    public class StoreUi : Context
    {
        private readonly Collection<Weapon> _privateInventory = new Collection<Weapon>(false);
        public Collection<Weapon> Inventory
        {
            get { return _privateInventory; }
        }

    }
}
