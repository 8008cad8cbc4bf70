using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VisuNetCC4.Infrastructure
{
    /// <summary>
    /// A BindingList that raises BeforeRemove with the item while it is still in the list. The
    /// copy constructor copies the items into a list of its own.
    /// </summary>
    public class BindingListEx<T> : BindingList<T>
    {
        public event Action<T> BeforeRemove;

        public BindingListEx()
        {
        }

        public BindingListEx(IEnumerable<T> items) : base(items.ToList())
        {
        }

        protected override void RemoveItem(int index)
        {
            BeforeRemove?.Invoke(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this.ToList())
            {
                BeforeRemove?.Invoke(item);
            }

            base.ClearItems();
        }
    }
}
