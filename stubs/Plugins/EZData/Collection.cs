// Stands in for EZData's Collection<T>: a list of item contexts with a selection, raising insert/remove/clear/selection events.
using System.Collections.Generic;

namespace EZData
{
	public class Collection<T> where T : Context
	{
		private readonly List<T> m_items = new List<T>();
		private readonly bool m_autoSelect;
		private int m_selectedIndex = -1;

		public event ItemInsertDelegate OnItemInsert;
		public event ItemRemoveDelegate OnItemRemove;
		public event ItemsClearDelegate OnItemsClear;
		public event SelectionChangeDelegate OnSelectionChange;

		public Collection() : this(0, false)
		{
		}

		public Collection(bool autoSelect) : this(0, autoSelect)
		{
		}

		/// <summary>
		/// Starts with count new items in place (callers read them back with GetItem before adding any).
		/// With autoSelect, the first item added to an empty collection becomes the selection.
		/// </summary>
		public Collection(int count, bool autoSelect)
		{
			m_autoSelect = autoSelect;
			for (int i = 0; i < count; i++)
			{
				Add(System.Activator.CreateInstance<T>());
			}
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		public int SelectedIndex
		{
			get { return m_selectedIndex; }
		}

		public T SelectedItem
		{
			get { return GetItem(m_selectedIndex); }
		}

		/// <summary>
		/// The item at index, or null when index is out of range.
		/// </summary>
		public T GetItem(int index)
		{
			return index >= 0 && index < m_items.Count ? m_items[index] : null;
		}

		public void Add(T item)
		{
			m_items.Add(item);
			if (OnItemInsert != null)
				OnItemInsert(m_items.Count - 1, item);
			if (m_autoSelect && m_selectedIndex < 0)
				SelectItem(0);
		}

		public void Remove(T item)
		{
			int index = m_items.IndexOf(item);
			if (index < 0)
				return;
			m_items.RemoveAt(index);
			if (OnItemRemove != null)
				OnItemRemove(index);
			if (index < m_selectedIndex)
				m_selectedIndex--;
			else if (index == m_selectedIndex)
				SelectItem(m_autoSelect ? System.Math.Min(index, m_items.Count - 1) : -1);
		}

		public void Clear()
		{
			bool hadSelection = m_selectedIndex >= 0;
			m_items.Clear();
			m_selectedIndex = -1;
			if (OnItemsClear != null)
				OnItemsClear();
			if (hadSelection && OnSelectionChange != null)
				OnSelectionChange();
		}

		/// <summary>
		/// Selects the item at index (-1 when out of range) and raises OnSelectionChange on every call,
		/// so re-selecting after a refill refreshes whoever shows the selection.
		/// </summary>
		public void SelectItem(int index)
		{
			m_selectedIndex = index >= 0 && index < m_items.Count ? index : -1;
			if (OnSelectionChange != null)
				OnSelectionChange();
		}
	}
}
