/*
 * A BindingList backed by a List it keeps a reference to. Its AddRange pre-sizes that list and
 * raises one reset notification instead of one ListChanged per added item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelroVan
{
    public class CRBindingList<I> : BindingList<I>
    {
        /// <summary>
        /// The same list handed to the base class, kept so AddRange can set its Capacity directly.
        /// </summary>
        private readonly List<I> _baseList;

        public CRBindingList() : this(new List<I>())
        {
        }

        public CRBindingList(List<I> baseList) : base(baseList)
        {
            _baseList = baseList;

            if (baseList == null)
            {
                throw new ArgumentNullException();
            }
        }

        public void AddRange(IEnumerable<I> vals)
        {

            if (vals is ICollection<I> collection)
            {
                // For example, 10 items plus a 5-item collection gives 15. Capacity is only ever
                // raised here.
                int newCapacity = this.Count + collection.Count;
                if (newCapacity > _baseList.Capacity)
                {
                    _baseList.Capacity = newCapacity;
                }
            }

            var oldRaiseListChangedEvents = this.RaiseListChangedEvents;
            try
            {
                this.RaiseListChangedEvents = false;
                foreach (I val in vals)
                {
                    this.Add(val);
                }
            }
            finally
            {
                // Runs even if adding an item throws. Items added so far stay, the saved flag is
                // restored, and a reset is raised only if events were enabled before.
                this.RaiseListChangedEvents = oldRaiseListChangedEvents;
                if (this.RaiseListChangedEvents)
                    this.ResetBindings();

            }

        }
    }

}
