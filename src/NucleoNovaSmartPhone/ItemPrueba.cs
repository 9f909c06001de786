/*
 * Describes one selectable test item with an id, a name, checked and enabled flags, a free-form
 * Tag object and a store-purchase flag. Every constructor resets the store-purchase flag to false.
 */
using System;
using WS;

namespace NucleoNovaSmartPhone
{
    public class ItemPrueba
    {
        public Int32 Id { get; set; }
        public String Nombre { get; set; }
        public Boolean Checked { get; set; }
        private Boolean _Enabled;
        public Object Tag { get; set; }

        public Boolean Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }
        /// <summary>
        /// True when the item is enabled or its Id is 1. For example, Id 1 with Enabled false still
        /// gives true, while Id 2 with Enabled false gives false.
        /// </summary>
        public Boolean EnabledDemo { get { return (_Enabled || Id==1); } }
        public Boolean CompradaTienda { get; set; }

        public ItemPrueba() { CompradaTienda = false; }
        public ItemPrueba(Int32 Id, String Nombre) { this.Id = Id; this.Nombre = Nombre; this.Checked = false; CompradaTienda = false; }
        public ItemPrueba(Int32 Id, String Nombre, Boolean Enabled) { this.Id = Id; this.Nombre = Nombre; this.Checked = false; this._Enabled = Enabled; CompradaTienda = false; }
        public ItemPrueba(Int32 Id, String Nombre, Boolean Checked, Boolean Enabled) { this.Id = Id; this.Nombre = Nombre; this.Checked = Checked; this._Enabled = Enabled; CompradaTienda = false; }
    }
}
