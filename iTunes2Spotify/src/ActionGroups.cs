/*
 * Resolves a Gtk action group from a type's full name or from a plain name, and always returns
 * null.
 */
using System;

namespace Stetic {
	internal class ActionGroups {

		public static Gtk.ActionGroup GetActionGroup (Type type)
		{
			return GetActionGroup (type.FullName);
		}

		public static Gtk.ActionGroup GetActionGroup (string name)
		{
			return null;
		}
	}
}
