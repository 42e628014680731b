using System;
using System.Runtime.InteropServices;

/// <summary>
/// The names of a map's objects (Room n, Feature n, Element n, Start n) and the objects they name.
/// </summary>
unsafe struct comboBoxList {
	public selectableVector objects;
	sbyte** names;

	public sbyte* at(selectable* s) {
		for (int i = 0; i < objects.getSize(); i++)
			if (objects.at(i) == s) return names[i];
		return null;
	}

	public selectable* at(sbyte* name) {
		string n = new string(name);
		for (int i = 0; i < objects.getSize(); i++)
			if (new string(names[i]) == n) return objects.at(i);
		return null;
	}

	public void addObject(selectable* s, string name) {
		int bytes = (objects.getSize() + 1) * sizeof(sbyte*);
		names = (sbyte**)(names == null ? Marshal.AllocHGlobal(bytes) : Marshal.ReAllocHGlobal((IntPtr)names, (IntPtr)bytes));
		names[objects.getSize()] = (sbyte*)Marshal.StringToHGlobalAnsi(name);
		objects.addObject(s);
	}

	public void clear() {
		for (int i = 0; i < objects.getSize(); i++)
			Marshal.FreeHGlobal((IntPtr)names[i]);
		objects = default(selectableVector);
	}
}
