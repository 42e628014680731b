/*
 * Keeps bytes in native memory that grows by one byte at each push_back. clear only resets the
 * length and keeps the buffer, and c_str writes a terminating zero just past the length before
 * returning the buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace std {
	/// <summary>
	/// A growable, null-terminated char buffer in native memory.
	/// </summary>
	unsafe struct nativeString {
		sbyte* buffer;
		int length;

		void reserve(int bytes) {
			buffer = (sbyte*)(buffer == null ? Marshal.AllocHGlobal(bytes) : Marshal.ReAllocHGlobal((IntPtr)buffer, (IntPtr)bytes));
		}

		public sbyte* c_str() {
			reserve(length + 1);
			buffer[length] = 0;
			return buffer;
		}

		public void clear() {
			length = 0;
		}

		public void push_back(sbyte c) {
			reserve(length + 1);
			buffer[length++] = c;
		}
	}
}
