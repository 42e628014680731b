using System;
using System.Runtime.InteropServices;

/// <summary>
/// A growable list of selectable pointers in native memory.
/// </summary>
unsafe struct selectableVector {
	selectable** items;
	int size;

	public selectable* at(int i) {
		return i >= 0 && i < size ? items[i] : null;
	}

	public int getSize() {
		return size;
	}

	public void addObject(selectable* s) {
		int bytes = (size + 1) * sizeof(selectable*);
		items = (selectable**)(items == null ? Marshal.AllocHGlobal(bytes) : Marshal.ReAllocHGlobal((IntPtr)items, (IntPtr)bytes));
		items[size++] = s;
	}

	/// <summary>
	/// Clears each object's flag, then empties the list.
	/// </summary>
	public void deselect() {
		for (int i = 0; i < size; i++)
			items[i]->setSelected(false);
		size = 0;
	}

	/// <summary>
	/// Drops the objects whose flag is set, keeping the others in order.
	/// </summary>
	public void removeSelected() {
		int kept = 0;
		for (int i = 0; i < size; i++)
			if (!items[i]->isSelected()) items[kept++] = items[i];
		size = kept;
	}
}
