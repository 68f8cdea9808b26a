/*
 * Declares an empty attribute that has no members and adds nothing beyond Attribute.
 */
using System;

namespace NineRays.Decompiler {
	internal class NotDecompile : Attribute {
		public NotDecompile() : base() { }
	}
}
