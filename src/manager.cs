/*
 * Holds one editable map in native memory and turns it to and from line-based map text, which is
 * what the console, file loading and saving, copy and paste all go through. The room, feature and
 * element lists store pointers to each object's selectable part, so every getter steps back 4
 * bytes to reach the object itself. The ten start positions sit in one fixed array and never join
 * a list, so selection removal leaves them in place. command parses and checks a line before it
 * changes anything, run applies lines in order, and mapText writes them back in the order command
 * accepts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// One map: rooms, features, elements, the ten start positions, its background (level) and
/// description (text). The lists hold each object's selectable part, which sits 4 bytes in.
/// </summary>
unsafe struct manager {
	selectableVector rooms;
	selectableVector features;
	selectableVector elements;
	point* starts;
	std.nativeString level;
	std.nativeString text;
	int modified;

	public static manager* create() {
		manager* m = (manager*)Marshal.AllocHGlobal(sizeof(manager));
		*m = default(manager);
		// The start positions get their own block of ten zeroed points, so a new map has every
		// start at 0, 0, 0 with angle 0.
		m->starts = (point*)Marshal.AllocHGlobal(10 * sizeof(point));
		for (int i = 0; i < 10; i++)
			m->starts[i] = default(point);
		return m;
	}

	public int getNumRooms() {
		return rooms.getSize();
	}

	public surface* getRoom(uint i) {
		// The list holds &s->sel, which is 4 bytes past the surface's start, so this subtraction
		// gives back the surface pointer.
		return (surface*)((byte*)rooms.at((int)i) - 4);
	}

	public int getNumSurfaces() {
		return features.getSize();
	}

	public surface* getSurface(uint i) {
		return (surface*)((byte*)features.at((int)i) - 4);
	}

	/// <summary>
	/// Rooms (k 0) or features (k 1), so both can be walked by one loop.
	/// </summary>
	public surface* getShape(int k, uint i) {
		return k == 0 ? getRoom(i) : getSurface(i);
	}

	public int getNumShapes(int k) {
		return k == 0 ? getNumRooms() : getNumSurfaces();
	}

	public int getNumElements() {
		return elements.getSize();
	}

	public point* getElement(uint i) {
		return (point*)((byte*)elements.at((int)i) - 4);
	}

	public point* getEMPIndicator(int i) {
		return starts + i;
	}

	public surface* addSurface(bool room) {
		surface* s = (surface*)Marshal.AllocHGlobal(sizeof(surface));
		*s = default(surface);
		if (room) rooms.addObject(&s->sel);
		else features.addObject(&s->sel);
		return s;
	}

	public point* addElement(int type) {
		point* p = (point*)Marshal.AllocHGlobal(sizeof(point));
		*p = default(point);
		p->type = type;
		elements.addObject(&p->sel);
		return p;
	}

	public float getLowX() { return bound(false, false); }
	public float getHighX() { return bound(false, true); }
	public float getLowY() { return bound(true, false); }
	public float getHighY() { return bound(true, true); }

	/// <summary>
	/// The lowest or highest x (or y) of every corner, element and start position.
	/// </summary>
	float bound(bool y, bool high) {
		// starts[0] seeds the result and all ten starts are always counted, so with starts left at
		// 0 a room spanning x 5 to 20 still gives a low x of 0.
		float r = y ? starts[0].y : starts[0].x;
		for (int i = 0; i < 10; i++)
			r = pick(r, y ? starts[i].y : starts[i].x, high);
		for (uint i = 0; i < getNumElements(); i++)
			r = pick(r, y ? getElement(i)->y : getElement(i)->x, high);
		for (int k = 0; k < 2; k++)
			for (uint i = 0; i < getNumShapes(k); i++)
				for (int j = 0; j < getShape(k, i)->getCount(); j++)
					r = pick(r, y ? getShape(k, i)->getNode(j)->y : getShape(k, i)->getNode(j)->x, high);
		return r;
	}

	static float pick(float r, float v, bool high) {
		return high ? Math.Max(r, v) : Math.Min(r, v);
	}

	static void set(ref std.nativeString s, string value) {
		s.clear();
		foreach (char c in value)
			s.push_back((sbyte)c);
	}

	public void setLevel(sbyte* value) {
		set(ref level, new string(value));
	}

	public void setText(sbyte* value) {
		set(ref text, new string(value));
	}

	public string getLevel() {
		return new string(level.c_str());
	}

	public string getText() {
		return new string(text.c_str());
	}

	public void toggleModified() {
		// XOR with 1 flips the flag between 0 and 1.
		modified ^= 1;
	}

	public void clearModified() {
		modified = 0;
	}

	/// <summary>
	/// Runs one line of the map text; gives null when done, else why it was refused, with nothing
	/// changed.
	/// </summary>
	public string command(string line) {
		string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines are accepted as done and leave the modified flag as it was.
		if (w.Length == 0) return null;
		string word = w[0];
		float[] f = new float[w.Length - 1];
		if (word == "level" || word == "text") {
			// The rest of the line after the keyword is kept whole, spaces included, so "level  a
			// b " stores "a b".
			string rest = line.Trim().Substring(word.Length).Trim();
			if (word == "level") set(ref level, rest);
			else set(ref text, rest);
		} else {
			if (word != "room" && word != "feature" && word != "element" && word != "start")
				return "unknown command '" + word + "'";
			// Every number is parsed before any object is added, so a bad number refuses the line
			// without leaving a half-built room or element.
			for (int i = 0; i < f.Length; i++)
				if (!float.TryParse(w[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out f[i]))
					return "'" + w[i + 1] + "' is not a number";
			if (word == "room" || word == "feature") {
				// "room 0 0 10 0 10 10" gives a room with three corners, while "room 0 0 10" is
				// refused.
				if (f.Length == 0 || f.Length % 2 != 0) return word + " needs pairs of coordinates x y";
				surface* s = addSurface(word == "room");
				for (int i = 0; i < f.Length; i += 2)
					s->addNode(f[i], f[i + 1]);
			} else {
				if (f.Length != 5) return word + " needs 5 numbers: " + (word == "start" ? "n" : "type") + " x y z angle";
				// The start number must be a whole number from 1 to 10; "start 3 1 2 0 90" then
				// writes to starts[2].
				if (word == "start" && (f[0] < 1 || f[0] > 10 || f[0] != (int)f[0])) return "start number must be 1 to 10";
				// An element's type is cut to an int, so "element 2.7 ..." stores type 2.
				point* p = word == "start" ? starts + (int)f[0] - 1 : addElement((int)f[0]);
				p->x = f[1];
				p->y = f[2];
				p->z = f[3];
				p->angle = f[4];
			}
		}
		modified = 1;
		return null;
	}

	/// <summary>
	/// Runs map text line by line; stops at the first refused line and tells which it was.
	/// </summary>
	public string run(string lines) {
		// Lines are split on '\n' and trimmed, so "\r\n" endings also work. Lines before a refused
		// one stay applied.
		string[] l = lines.Split('\n');
		for (int i = 0; i < l.Length; i++) {
			string error = command(l[i].Trim());
			if (error != null) return "line " + (i + 1) + " (" + l[i].Trim() + "): " + error;
		}
		return null;
	}

	public string readmap(sbyte* name) {
		// The file's lines are added to this map as it stands; nothing is cleared first.
		return run(File.ReadAllText(new string(name)));
	}

	public void writemap(sbyte* name) {
		File.WriteAllText(new string(name), mapText(false));
	}

	static string num(float v) {
		// "R" formatting writes enough digits that parsing the text back gives the same float, so
		// saving and reloading keeps every coordinate.
		return v.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The map as map text, or only its selected rooms, features and elements.
	/// </summary>
	public string mapText(bool selectedOnly) {
		StringBuilder b = new StringBuilder();
		// Only the whole-map text carries level, text and the start positions; copied text carries
		// just the selected shapes and elements.
		if (!selectedOnly) b.Append("level " + getLevel() + "\ntext " + getText() + "\n");
		for (int k = 0; k < 2; k++)
			for (uint i = 0; i < getNumShapes(k); i++) {
				surface* s = getShape(k, i);
				if (selectedOnly && !s->sel.isSelected()) continue;
				b.Append(k == 0 ? "room" : "feature");
				for (int j = 0; j < s->getCount(); j++)
					b.Append(" " + num(s->getNode(j)->x) + " " + num(s->getNode(j)->y));
				b.Append("\n");
			}
		for (uint i = 0; i < getNumElements(); i++) {
			point* p = getElement(i);
			if (!selectedOnly || p->sel.isSelected())
				b.Append("element " + p->type + " " + num(p->x) + " " + num(p->y) + " " + num(p->z) + " " + num(p->angle) + "\n");
		}
		for (int i = 0; i < 10 && !selectedOnly; i++)
			b.Append("start " + (i + 1) + " " + num(starts[i].x) + " " + num(starts[i].y) + " " + num(starts[i].z) + " " + num(starts[i].angle) + "\n");
		return b.ToString();
	}

	/// <summary>
	/// Writes the compiled track: level, text, the rooms and features with their corners, the
	/// elements, then the ten start positions.
	/// </summary>
	public void compile(sbyte* name) {
		// BinaryWriter writes each string with a length prefix and each count and coordinate as 4
		// bytes, so rooms and features each show up as a shape count followed by every shape's
		// corner count and its x y pairs.
		using (BinaryWriter w = new BinaryWriter(File.Create(new string(name)))) {
			w.Write(getLevel());
			w.Write(getText());
			for (int k = 0; k < 2; k++) {
				w.Write(getNumShapes(k));
				for (uint i = 0; i < getNumShapes(k); i++) {
					w.Write(getShape(k, i)->getCount());
					for (int j = 0; j < getShape(k, i)->getCount(); j++) {
						w.Write(getShape(k, i)->getNode(j)->x);
						w.Write(getShape(k, i)->getNode(j)->y);
					}
				}
			}
			w.Write(getNumElements());
			for (uint i = 0; i < getNumElements(); i++) {
				w.Write(getElement(i)->type);
				writePlace(w, getElement(i));
			}
			for (int i = 0; i < 10; i++)
				writePlace(w, starts + i);
		}
	}

	static void writePlace(BinaryWriter w, point* p) {
		w.Write(p->x);
		w.Write(p->y);
		w.Write(p->z);
		w.Write(p->angle);
	}

	/// <summary>
	/// Start positions are not in any list, so they are never removed here.
	/// </summary>
	public void removeSelected() {
		rooms.removeSelected();
		features.removeSelected();
		elements.removeSelected();
	}

	/// <summary>
	/// Moves every selected room and feature with all its corners, every selected corner, element
	/// and start position.
	/// </summary>
	public void moveSelected(float dx, float dy) {
		for (int k = 0; k < 2; k++)
			for (uint i = 0; i < getNumShapes(k); i++)
				for (int j = 0; j < getShape(k, i)->getCount(); j++) {
					node* n = getShape(k, i)->getNode(j);
					// A corner moves once if its shape or the corner itself is selected, even when
					// both are.
					if (getShape(k, i)->sel.isSelected() || n->sel.isSelected()) {
						n->x += dx;
						n->y += dy;
					}
				}
		for (uint i = 0; i < getNumElements(); i++)
			move(getElement(i), dx, dy);
		for (int i = 0; i < 10; i++)
			move(starts + i, dx, dy);
	}

	static void move(point* p, float dx, float dy) {
		if (!p->sel.isSelected()) return;
		p->x += dx;
		p->y += dy;
	}
}
